/*
 * Runs a parachute descent: an initial push downward, a constant upward force each physics step, a
 * looping sway, and a shadow on the ground. It copies the rocket's current top model as the
 * capsule. On landing, either near the planet after the rocket reached the Mars parachute position
 * or below height 3, it freezes the body and drops the capsule as its own physics object. Three
 * seconds later it unloads the main page and starts spawning people from the capsule.
 */
using System.Collections;
using UnityEngine;

public class Parachute : MonoBehaviour {

    Rigidbody m_rb;
    public AnimationCurve m_rotateCurve;
    public float m_rotateMultiplier;
    public float m_rotateTime;

    public Animation m_animator;
    public Transform m_enginePos;

    public float m_floatForce = 8.5f;

    float m_wind;
    bool m_landed;

    AudioSource m_audioSource;

    GameObject m_capsule;
    PeopleSpawner m_spawner;

    public GameObject m_shadowPrefab;
    GameObject m_shadow;

    public ParticleSystem m_landParticle;

    public float m_distanceToPlanetForLanding = 66f;

    // Use this for initialization
    void Start () {
        m_audioSource = GetComponent<AudioSource>();

        m_rb = GetComponent<Rigidbody>();

        // This is a single impulse; after it, FixedUpdate pushes up with m_floatForce every step.
        // m_wind is set to 0 here and nowhere else in this class.
        m_rb.AddForce(Vector3.down * 5f, ForceMode.Impulse);
        m_wind = 0;

        StartCoroutine(RotateSequence());

        // A copy of the rocket's current top model serves as the capsule, and the PeopleSpawner is
        // added to that copy.
        m_capsule = Instantiate(Rocket.Instance.EngineTop.m_topModel.gameObject, Vector3.zero, Quaternion.identity);
        m_capsule.transform.parent = m_enginePos;
        m_capsule.transform.localEulerAngles = new Vector3(-90, 0, 0);
        m_capsule.transform.localPosition = Vector3.zero;
        m_capsule.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        m_spawner = m_capsule.AddComponent<PeopleSpawner>();

        // The shadow is not parented, so Update moves it to follow the parachute.
        m_shadow = Instantiate(m_shadowPrefab, transform.position, Quaternion.identity);
    }

    IEnumerator RotateSequence() {
        float timer = 0;
        while (true) {
            // timer goes from 0 to 1 over m_rotateTime seconds and sets the z angle to the curve
            // value times m_rotateMultiplier. It then goes back to 0, so the sway repeats forever.
            while (timer < 1) {
                Vector3 rot = transform.localEulerAngles;
                rot.z = m_rotateCurve.Evaluate(timer) * m_rotateMultiplier;
                transform.localEulerAngles = rot;
                timer += Time.deltaTime / m_rotateTime;
                yield return null;
            }
            timer = 0;
        }
    }

    void Update () {
        if (m_landed) {
            return;
        }

        // The shadow stays at y 0.03, directly under the parachute.
        m_shadow.transform.position = new Vector3(transform.position.x, 0.03f, transform.position.z);

        if (Rocket.Instance.HasReachedMarsParachutePosition) {

            float distance = (transform.position - IngamePlanet.Instance.transform.position).magnitude;
            // A landing on the target planet leaves LandedOnEarth false, so Land shows the planet
            // buttons.
            if (distance < m_distanceToPlanetForLanding) {
                GameManager.Instance.SetEndReason(GameManager.EndSituation.LandedOnPlanet);
                Land();
                return;
            }
        }

        // LandedOnEarth is set before Land, which reads it to choose whether to show buttons.
        if (transform.position.y < 3) {
            IngamePlanet.Instance.LandedOnEarth = true;
            Land();
        }
    }
    
    void Land() {
        // Kinematic stops any further forces, and m_landed makes Update and FixedUpdate return
        // early, so Land takes effect only once.
        m_rb.isKinematic = true;
        m_landed = true;
        m_animator.Play();
        m_audioSource.Stop();
        // The capsule is unparented and given its own Rigidbody and a box collider offset 0.29
        // along z, so it falls and settles by itself.
        m_capsule.transform.parent = null;
        m_capsule.AddComponent<Rigidbody>();
        BoxCollider bc = m_capsule.AddComponent<BoxCollider>();
        bc.center = new Vector3(0, 0, 0.29f);
        bc.size = new Vector3(0.6f, 0.6f, 1);

        AchievementManager.Instance.OnParachuteLand();
        if (!IngamePlanet.Instance.LandedOnEarth) {
            IngameUIManager.Instance.ShowButtonsOnPlanetAfterLanding();
        }

        if (m_landParticle != null) {
            m_landParticle.Stop();
        }

        StartCoroutine(Spawn());
    }

    IEnumerator Spawn() {
        // The unload comes 2 s after landing and the spawning 1 s later, 3 s in total.
        yield return new WaitForSeconds(2f);

        IngameUIManager.Instance.MainPage.DoUnload();

        yield return new WaitForSeconds(1f);

        m_spawner.StartSpawn();
    }

    void FixedUpdate () {
        if (m_landed) {
            return;
        }

        Vector3 force = Vector3.up * m_floatForce;
        // The x part is replaced by m_wind, which stays 0, so the force points straight up.
        force.x = m_wind;
        m_rb.AddForce(force);
    }
}
