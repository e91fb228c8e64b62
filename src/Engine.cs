/*
 * Runs one rocket engine. Setup builds a hidden highlight copy of the burn mesh and a trail. The
 * scale sequence shrinks the burn mesh while reporting boost and raises OnEngineBurntOut at its
 * end. A spent engine is dropped with Use or blown off with Explode, both of which detach it and
 * hand it to physics, and two bounds helpers find its top and bottom points.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Engine : MonoBehaviour {

    /// <summary>
    /// Raised once per engine when its scale sequence runs to the end; not raised if StopScale cuts
    /// it short.
    /// </summary>
    public static System.Action OnEngineBurntOut;

    public Transform m_scaleable;
    public Renderer m_scaleRenderer;

    public GameObject m_attachPiece;

    public GameObject[] m_panelPieces;
    public Material m_perfectMaterial;

    public float m_scaleTime;

    private MeshRenderer[] MeshRenderers;

    private bool m_used;

    /// <summary>
    /// Updated each frame by ScaleSequence and left at their last values after it ends.
    /// </summary>
    public float BoostAmount { get; private set; }
    public float Scale { get; private set; }

    private Coroutine m_scaleRoutine;
    public float ThrusterScale = 1f;

    public float m_height;

    private Material m_engineMaterial;

    public float m_boost = 150f;
    private GameObject m_perfectObj;

    public GameObject m_blownOutTrailPrefab;
    private GameObject m_blownOutTrail;

    private Animation m_animator;
    public Animation m_panelAnimator;

    private void Awake() {
        MeshRenderers = GetComponentsInChildren<MeshRenderer>();
    }

    public void Initialize(int engineIndex) {
        Scale = 1.0f;
        // Full renderer height in world units, twice the bounds half-height.
        m_height = m_scaleRenderer.bounds.extents.y * 2f;

        // This copy is shown only during ScaleSequence. It is 1.5% wider on x and y, and its z is
        // 10% of the original, or 20% from engine index 10 onward.
        m_perfectObj = Instantiate(m_scaleRenderer.gameObject, m_scaleRenderer.transform.position, m_scaleRenderer.transform.rotation);
        m_perfectObj.transform.parent = transform;

        Vector3 scale = m_perfectObj.transform.localScale;
        scale.x *= 1.015f;
        scale.y *= 1.015f;

        float factor = 1f;
        if (engineIndex >= 10) {
            factor = 2f;
        }

        scale.z *= 0.1f;
        scale.z *= factor;

        m_perfectObj.transform.localScale = scale;

        m_perfectObj.GetComponent<Renderer>().material = m_perfectMaterial;
        m_perfectObj.SetActive(false);

        //Instatiates the blown out trail
        m_blownOutTrail = Instantiate(m_blownOutTrailPrefab, GetBoundsBottomPosition(), Quaternion.identity);
        m_blownOutTrail.transform.parent = transform;
        m_blownOutTrail.SetActive(false);

        //Gets the engine's animator
        m_animator = GetComponentInChildren<Animation>();

        //If there is a panel animator, it means that the engine has panels and will open
        //that's why on first time we must scale it  to cero
        if (m_panelAnimator != null) { 
            m_panelAnimator.transform.localScale = new Vector3(0f, 1f, 1f);
        }
    }

    public void OnLaunch() {
        // Engines with no Animation in their children skip both the speed ramp and the panel
        // opening.
        if (m_animator == null)
            return;

        //We update the speed of the animation
        StartCoroutine(UpdateSpeed());

        if(m_panelAnimator != null) {
            StartCoroutine(OpenPanels());
        }
    }
    
    public void SetMaterial(CustomizationItem item, Color eColor) {

        //Sets the material
        Renderer RD = m_scaleRenderer;
        RD.material = item.Material;
        RD.material.color = eColor;


        if(m_attachPiece != null) {
            RD = m_attachPiece.GetComponent<Renderer>();
            RD.material = item.Material;
            RD.material.color = item.AttachColor;
        }

        if(m_panelPieces != null) { 
            for (int i = 0; i < m_panelPieces.Length; i++) {
                RD = m_panelPieces[i].GetComponent<Renderer>();
                Material[] mats = RD.materials;
                // Each panel piece needs at least four materials; slot 3 takes the item's material
                // tinted with the engine color.
                mats[3] = item.Material;
                mats[3].color = eColor;
                RD.materials = mats;
            }
        }
    }

    public void StartSequence(float pauseTime = 0f) {
        m_scaleRoutine = StartCoroutine(ScaleSequence(pauseTime));
    }

    IEnumerator ScaleSequence(float pauseTime = 0f) {
        m_perfectObj.SetActive(true);

        yield return new WaitForSeconds(pauseTime);

        RocketEffects.Instance.StartBasicFlameScale(m_scaleTime);

        float time = 0f;
        while (time < 1f) {
            Vector3 scale = m_scaleable.localScale;
            // time runs from 0 to 1 over m_scaleTime seconds. The burn mesh z follows 1 minus
            // ScaleCurve, and boost is BoostCurve times m_boost, so a curve value of 0.5 with the
            // default 150 gives 75.
            Scale = 1f - Rocket.Instance.ScaleCurve.Evaluate(time);
            scale.z = Scale;
            m_scaleable.localScale = scale;

            BoostAmount = Rocket.Instance.BoostCurve.Evaluate(time) * m_boost;

            time += Time.deltaTime / m_scaleTime;
            yield return null;
        }

        if (OnEngineBurntOut != null) {
            OnEngineBurntOut();
        }

        m_scaleable.gameObject.SetActive(false);
        yield break;
    }

    IEnumerator UpdateSpeed() {
        float fadeTime = 3f;

        float timer = 0f;
        // Ramps every clip's speed from 0 to 0.5 over three seconds, since timer advances by
        // deltaTime / 3.
        while (timer < 1f) {

            foreach (AnimationState anim in m_animator) {
                anim.speed = Mathf.Lerp(0, .5f, timer);
            }

            timer += Time.deltaTime / fadeTime;
            yield return null;
        }
    }

    IEnumerator OpenPanels() {
        foreach (AnimationState anim in m_panelAnimator) {
            anim.speed = .2f;
        }

        // Panels start at zero x-scale from Initialize, then play at 0.2 speed after a
        // three-second wait.
        yield return new WaitForSeconds(3f);

        m_panelAnimator.Play();
    }

    public void Explode() {
        RocketEffects.Instance.GenerateEngineExplosion(transform.position);
        // Unparented so the rocket's movement no longer carries it.
        transform.parent = null;

        StopScale();
        if (m_perfectObj) {
            m_perfectObj.SetActive(false);
        }

        m_blownOutTrail.SetActive(true);

        StartCoroutine(ExplodeSequence());
        this.transform.rotation = Quaternion.LookRotation(Rocket.Instance.transform.forward, Vector3.up);
    }

    private IEnumerator ExplodeSequence() {
        Rigidbody RB = this.gameObject.AddComponent<Rigidbody>();

        float randForceForward = UnityEngine.Random.Range(-100f, 100f);

        Vector3 rot = transform.localEulerAngles;
        // A quarter turn in yaw sends the random push of -100 to 100, scaled by 10, sideways to
        // the rocket's heading.
        rot.y += 90f;
        transform.localEulerAngles = rot;

        Vector3 force = transform.forward * randForceForward;
        RB.AddForce(force * 10f, ForceMode.Acceleration);

        while (true) {
            if (transform.position.y < -0.1f) {
                RocketEffects.Instance.GenerateGenericExplosion(transform.position);
                m_blownOutTrail.transform.parent = null;
                Destroy(gameObject);
            }

            // Kept facing its velocity, then pitched 90 degrees about its local x axis.
            this.transform.rotation = Quaternion.LookRotation(RB.velocity);
            transform.Rotate(Vector3.right, 90f);

            yield return null;
        }
    }

    public void StopScale() {
        if (m_scaleRoutine != null) {
            StopCoroutine(m_scaleRoutine);
        }
    }

    public void Use() {
        // Only the first call detaches; later calls return at once.
        if (m_used) { return; }
        m_used = true;
        Rigidbody RB = transform.gameObject.AddComponent<Rigidbody>();
        RB.mass = 1f;
        RB.interpolation = RigidbodyInterpolation.Interpolate;
        float rand = 2f;
        float randRot = 2f;
        // Inherits the rocket's velocity plus up to ±2 on x and z, with random spin up to ±2 rad/s
        // per axis.
        RB.velocity = new Vector3(UnityEngine.Random.Range(-rand, rand), 0f, UnityEngine.Random.Range(-rand, rand));
        RB.velocity += Rocket.Instance.RB.velocity;
        RB.angularVelocity = new Vector3(UnityEngine.Random.Range(-randRot, randRot), UnityEngine.Random.Range(-randRot, randRot), UnityEngine.Random.Range(-randRot, randRot));
        transform.SetParent(null);
    }

    public Vector3 GetBoundsTopPosition() {
        // Starting from a zero-size box at the pivot keeps the pivot inside the result. Renderers
        // carrying ExcludeFromMeshRenderers are left out.
        Bounds bounds = new Bounds(transform.position, Vector3.zero);

        for (int i = 0; i < MeshRenderers.Length; i++) {
            ExcludeFromMeshRenderers ignore = MeshRenderers[i].GetComponent<ExcludeFromMeshRenderers>();
            if (ignore == null) {
                bounds.Encapsulate(MeshRenderers[i].bounds);
            }
        }

        Vector3 pos = bounds.center;
        pos.y += bounds.extents.y;

        return pos;
    }

    public Vector3 GetBoundsBottomPosition() {
        // Seeded with the top point, then grown by every renderer, excluded ones included, before
        // taking the lowest y.
        Bounds bounds = new Bounds(GetBoundsTopPosition(), Vector3.zero);

        for (int i = 0; i < MeshRenderers.Length; i++) {
            bounds.Encapsulate(MeshRenderers[i].bounds);
        }

        Vector3 pos = bounds.center;
        pos.y -= bounds.extents.y;

        return pos;
    }

    void Update() {
        // Same ground check as ExplodeSequence, so an engine dropped by Use also explodes once it
        // falls below -0.1.
        if (transform.position.y < -0.1f) {
            RocketEffects.Instance.GenerateGenericExplosion(transform.position);
            Destroy(gameObject);
            // ExplodeSequence would otherwise spawn a second explosion later this frame.
            StopAllCoroutines();
        }
    }
}
