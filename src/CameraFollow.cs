/*
 * Eases the camera toward look and move targets taken from the rocket's middle point, with offsets
 * chosen by game state and origin planet. Start picks the Earth or Mars offset sets, and each
 * FixedUpdate refreshes the targets before UpdateRotation and UpdatePosition move the transform.
 * At game over the targets are set once from the score and replaced once when the parachute opens.
 * Reaching the Mars parachute position hands the transform to MoveToMars, which halts the follow
 * updates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraFollow : SingletonBehaviour<CameraFollow> {

    public float m_moveDampingX;
    public float m_moveDampingY;
    public float m_moveDampingZ;
    public float m_rotateDamping;

    private Vector3 m_moveTarget;
    private Vector3 m_lookAtTarget;

    private bool m_launched;
    private bool m_ended;
    private bool m_parachuted;
    private bool m_goingToMars;

    [System.Serializable]
    public class PlanetAdjustments {
        public float LookYOffset;
        public float MoveYOffset;
        public float MoveZOffset;
        public float MoveZMultiplier;
    }

    [Header("Ignition variables")]
    public PlanetAdjustments m_earthAdjust;
    public PlanetAdjustments m_marsAdjust;

    [Header("Flying variables")]
    public PlanetAdjustments m_earthFlyingAdjust;
    public PlanetAdjustments m_marsFlyingAdjust;

    private PlanetAdjustments m_adjustments;
    private PlanetAdjustments m_adjustmentsFlying;

    void Start() {

        // Origin must be Earth or Mars, otherwise both adjustment sets stay null.
        if (GameManager.CurrentPlanet.Origin == Planet.Type.Earth) {
            m_adjustments = m_earthAdjust;
            m_adjustmentsFlying = m_earthFlyingAdjust;
        }
        else if(GameManager.CurrentPlanet.Origin == Planet.Type.Mars) {
            m_adjustments = m_marsAdjust;
            m_adjustmentsFlying = m_marsFlyingAdjust;
        }
    }

    void FixedUpdate() {
        if (GameManager.State == GameState.Ignition) {
            Vector3 mPoint = Rocket.Instance.GetMiddlePosition();
            m_lookAtTarget = mPoint;
            m_lookAtTarget.y += m_adjustments.LookYOffset;

            m_moveTarget = mPoint;
            m_moveTarget.y += m_adjustments.MoveYOffset;

            // More engines pull the camera farther back: with MoveZOffset -20, multiplier 2 and 3
            // engines, z is -26.
            m_moveTarget.z = m_adjustments.MoveZOffset - Rocket.Instance.Engines.Count * m_adjustments.MoveZMultiplier;
        } 
        else if(GameManager.State == GameState.Flying) {
            if (!m_launched) {
                m_launched = true;
            }

            Vector3 mPoint = Rocket.Instance.GetMiddlePosition();
            m_lookAtTarget = mPoint;
            m_lookAtTarget.y += m_adjustmentsFlying.LookYOffset;

            m_moveTarget = mPoint;
            m_moveTarget.y += m_adjustmentsFlying.MoveYOffset;

            m_moveTarget.z = m_adjustmentsFlying.MoveZOffset - Rocket.Instance.Engines.Count * m_adjustmentsFlying.MoveZMultiplier;
            // While flying, the camera never comes closer than z = -10, whatever the offsets give.
            m_moveTarget.z = Mathf.Clamp(m_moveTarget.z, Mathf.NegativeInfinity, -10f);
        }
        else if (GameManager.State == GameState.GameOver) {
            HandleGameOver();
        }

        // Skipped during the Mars move, so the coroutine's interpolation is not overridden.
        if (!m_goingToMars) {
            UpdateRotation();
            UpdatePosition();
        }
    }

    IEnumerator MoveToMars() {
        m_goingToMars = true;
        RocketEffects.Instance.StartTrailReverseScale();

        Vector3 endPos = IngamePlanet.Instance.CameraNode.position;
        Vector3 startPos = transform.position;

        Quaternion endRot = IngamePlanet.Instance.CameraNode.rotation;
        Quaternion startRot = transform.rotation;

        float time = 0f;
        // time advances by deltaTime / 4, so the move takes about four seconds, eased at both ends
        // by SmoothStep.
        float moveTime = 4f;

        while (time <= 1f) {

            float smoothTime = Mathf.SmoothStep(0f, 1f, time);

            transform.position = Vector3.Lerp(startPos, endPos, smoothTime);

            transform.rotation = Quaternion.Lerp(startRot, endRot, smoothTime);

            time += Time.deltaTime / moveTime;
            yield return null;
        }
    }

    void HandleGameOver() {
        // Runs once, so the parachute override below is not overwritten on the next tick. With
        // score over ScoreModifier at 100, the look target becomes x 22, y 85 and the move target
        // y 30, z -320, while move x keeps its last value.
        if (!m_ended) {
            m_lookAtTarget.x = Mathf.Clamp(GameManager.Instance.Score * 0.22f / Constants.ScoreModifier, 0f, 65f);
            m_lookAtTarget.y = GameManager.Instance.Score / Constants.ScoreModifier * 0.8f + 5f;
            m_lookAtTarget.z = 7f;

            m_moveTarget.y = GameManager.Instance.Score * 0.3f / Constants.ScoreModifier;
            m_moveTarget.y = Mathf.Clamp(m_moveTarget.y, 3f, float.PositiveInfinity);
            m_moveTarget.z = -(GameManager.Instance.Score * 3f / Constants.ScoreModifier) - 20;
            m_moveTarget.z = Mathf.Clamp(m_moveTarget.z, float.NegativeInfinity, 65f);

            m_ended = true;
        }

        // Checked on every game-over tick; m_goingToMars, set as the coroutine starts, keeps it
        // from starting twice.
        if(Rocket.Instance.HasReachedMarsParachutePosition && !m_goingToMars) {
            StartCoroutine(MoveToMars());
        }

        if(Rocket.Instance.HasParachuteOpened && !m_parachuted) {
            m_lookAtTarget = Rocket.Instance.transform.position;
            m_lookAtTarget.y = 32f;
            m_moveTarget.x = Rocket.Instance.transform.position.x;
            m_moveTarget.y = 40f;
            m_moveTarget.z = -150f;

            m_parachuted = true;
        }
    }

    private void UpdateRotation() {
        Quaternion rotation = Quaternion.LookRotation(m_lookAtTarget - transform.position);
        Vector3 rotEulers = new Vector3(rotation.eulerAngles.x, rotation.eulerAngles.y, m_lookAtTarget.z);
        Quaternion newRotation = Quaternion.Euler(rotEulers);
        // Slerp by damping times deltaTime eases toward the target: damping 5 at a 0.02 s step
        // covers 10% of the remaining angle per tick.
        transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, m_rotateDamping * Time.deltaTime);
    }

    private void UpdatePosition() {
        Vector3 newPos = transform.position;
        
        // Each axis closes its own share of the gap per tick. Mathf.Lerp clamps t, so damping
        // times deltaTime of 1 or more snaps straight to the target.
        newPos.x = Mathf.Lerp(transform.position.x, m_moveTarget.x, m_moveDampingX * Time.deltaTime);
        newPos.y = Mathf.Lerp(transform.position.y, m_moveTarget.y, m_moveDampingY * Time.deltaTime);
        newPos.z = Mathf.Lerp(transform.position.z, m_moveTarget.z, m_moveDampingZ * Time.deltaTime);

        transform.position = newPos;
    }

    public void Shake(float power, float damper, float time) {
        StartCoroutine(ShakeCamera(power, damper, time));
    }

    private IEnumerator ShakeCamera(float power, float damper, float time) {

        float timer = 0;
        float damp = 1f;

        while(timer < time) {
            timer += Time.deltaTime;

            // damp shrinks geometrically: with damper 0.9, 0.35 of the power is left after ten
            // frames.
            damp *= damper;

            var x = Random.Range(-power, power) * damp;
            var y = Random.Range(-power, power) * damp;
            var z = Random.Range(-power, power) * damp;

            transform.localPosition = new Vector3(transform.localPosition.x + x, transform.localPosition.y + y, transform.localPosition.z + z);

            yield return null;
        }
    }
}
