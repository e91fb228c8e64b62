/*
 * Pushes a detached rocket fragment forward along the rocket's heading with random spread. Each
 * frame it turns to face its velocity, until it drops below the ground and explodes.
 */
using UnityEngine;

public class BlownOutRocketPiece : MonoBehaviour {

    private Rigidbody RB;

    public Transform m_trailParent;

    public void Initialize() {
        RB = GetComponent<Rigidbody>();

        transform.rotation = Quaternion.LookRotation(Rocket.Instance.transform.forward, Vector3.up);
        float randForceUp = Random.Range(-5f, 5f);
        float randForceForward = Random.Range(30f, 80f);
        float randRotX = Random.Range(-20f, 20f);

        Vector3 rot = this.transform.localEulerAngles;
        // Adds 55 degrees plus up to ±20, so the pitch lands between 35 and 75 degrees.
        rot.x += randRotX + 55f;
        this.transform.localEulerAngles = rot;

        Vector3 force = transform.forward * randForceForward;
        force.y += randForceUp;
        RB.AddForce(force * 10f, ForceMode.Acceleration);
    }

    void Update() {
        if (transform.position.y < -0.1f) {
            RocketEffects.Instance.GenerateGenericExplosion(transform.position);
            // Detaching the trail keeps it alive after this object is destroyed.
            m_trailParent.parent = null;
            Destroy(gameObject);
        }

        this.transform.rotation = Quaternion.LookRotation(RB.velocity);
    }
}
