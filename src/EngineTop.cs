/*
 * Manages the detachable top section of a rocket engine: it swaps the displayed model, speeds up
 * its animations after launch, and turns it into a falling physics object when it explodes. Start
 * creates a hidden trail at the bottom of the renderer bounds. Explode shows that trail, unparents
 * the engine and starts ExplodeSequence, which adds a Rigidbody, pushes the engine, aims it along
 * its velocity each frame and destroys it once it drops below ground level. The renderers are
 * collected in Awake, so the bounds helpers already work in Start.
 */
using System.Collections;
using UnityEngine;

public class EngineTop : MonoBehaviour {

    public Transform m_topModelParent;
    public GameObject m_topModel;

    Animation m_animator;
    /// <summary>
    /// Filled once in Awake, so renderers of models added later by ChangeModel are not counted by
    /// the bounds helpers.
    /// </summary>
    MeshRenderer[] MeshRenderers;

    public GameObject m_blownOutTrailPrefab;
    GameObject m_blownOutTrail;

    private void Awake() {
        MeshRenderers = GetComponentsInChildren<MeshRenderer>();
    }

    void Start() {
        m_animator = GetComponentInChildren<Animation>();
        // Placed at the bottom of the combined bounds and parented to the engine, so the trail
        // moves with it until Explode shows it.
        m_blownOutTrail = Instantiate(m_blownOutTrailPrefab, GetBoundsBottomPosition(), Quaternion.identity);
        m_blownOutTrail.transform.parent = transform;
        m_blownOutTrail.SetActive(false);
    }

    public void ChangeModel(GameObject newObj) {
        if (m_topModel) {
            Destroy(m_topModel);
        }

        // The prefab's own rotation is kept, but the local position is set to zero so the new
        // model sits at m_topModelParent's origin.
        GameObject obj = Instantiate(newObj, Vector3.zero, newObj.transform.rotation);
        obj.transform.parent = m_topModelParent;
        obj.transform.localPosition = Vector3.zero;
        m_topModel = obj;
    }

    public void OnLaunch() {
        // UpdateSpeed reads m_animator, which is set in Start, so this call only works after Start
        // has run.
        StartCoroutine(UpdateSpeed());
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void Explode() {
        // Unparenting happens before ExplodeSequence adds the Rigidbody, so the engine falls on
        // its own instead of following the rocket.
        transform.parent = null;
        m_blownOutTrail.SetActive(true);

        StartCoroutine(ExplodeSequence());
        RocketEffects.Instance.GenerateEngineExplosion(transform.position);

        // Orients along the rocket's forward axis at the moment of the blast. ExplodeSequence has
        // already run up to its first yield, so this replaces the rotation it set.
        transform.rotation = Quaternion.LookRotation(Rocket.Instance.transform.forward, Vector3.up);
    }

    IEnumerator ExplodeSequence() {
        Rigidbody RB = gameObject.AddComponent<Rigidbody>();
        float randForceForward = Random.Range(30f, 80f);

        // A 90 degree turn about y makes transform.forward point sideways from the engine, and the
        // push is applied along that axis. ForceMode.Acceleration ignores mass, so a roll of 50
        // asks for 500 units/s² for one physics step.
        Vector3 rot = transform.localEulerAngles;
        rot.y += 90;
        transform.localEulerAngles = rot;
        Vector3 force = transform.forward * randForceForward;

        RB.AddForce(force * 10f, ForceMode.Acceleration);
        while (true) {

            if (transform.position.y < -0.1f) {
                RocketEffects.Instance.GenerateGenericExplosion(transform.position);
                // The trail is unparented first so it survives when this object is destroyed.
                m_blownOutTrail.transform.parent = null;

                Destroy(gameObject);
            }

            // LookRotation points forward along the velocity, and the 90 degree turn about the
            // local x axis then swings the model's up axis onto that direction.
            transform.rotation = Quaternion.LookRotation(RB.velocity);
            transform.Rotate(Vector3.right, 90f);

            yield return null;
        }


    }

    IEnumerator UpdateSpeed() {
        float fadeTime = 3.0f;
        float timer = 0;

        // timer goes from 0 to 1 over about fadeTime seconds, and every animation state's speed
        // follows it linearly, so 1.5 s after launch the speed is 0.5.
        while (timer < 1) {
            timer += Time.deltaTime / fadeTime;
            foreach (AnimationState state in m_animator) {
                state.speed = Mathf.Lerp(0, 1, timer);
            }
            yield return null;
        }
    }

    public Vector3 GetBoundsTopPosition() {
        // The box starts with zero size at the pivot, so the pivot is always inside it; with no
        // renderers the top is the pivot itself. The top is the center plus half the height.
        Bounds bounds = new Bounds(transform.position, Vector3.zero);
        for (int i = 0; i < MeshRenderers.Length; i++) {
            bounds.Encapsulate(MeshRenderers[i].bounds);
        }

        Vector3 top = bounds.center;
        top.y += bounds.extents.y;
        return top;
    }

    public Vector3 GetBoundsBottomPosition() {
        // The box is seeded with the top point instead of the pivot, then the bottom is the center
        // minus half the height; with no renderers both helpers return the pivot.
        Bounds bounds = new Bounds(GetBoundsTopPosition(), Vector3.zero);
        for (int i = 0; i < MeshRenderers.Length; i++) {
            bounds.Encapsulate(MeshRenderers[i].bounds);
        }
        Vector3 bottom = bounds.center;
        bottom.y -= bounds.extents.y;
        return bottom;
    }
}
