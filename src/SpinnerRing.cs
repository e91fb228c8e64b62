/*
 * Spins one ring of a prize wheel with physics torque. Initialize labels each slot and starts an
 * idle loop that adds a small torque every frame. Stop ends that loop and zeroes the spin, and
 * Spin adds one random impulse. Once IsSpinning turns false, GetPrizeIndex maps the angle to a
 * slot and Stabilize eases the ring onto it. ValidForTickAudio reports slot-boundary crossings,
 * and SetDim shows or hides the two overlays by ring type.
 */
using System.Collections;
using UnityEngine;

public class SpinnerRing : MonoBehaviour
{
    public enum Type { Top, Bottom }

    public Type m_type;
    public Spinner.State m_afterState;
    public Vector2 m_forceMinMax;
    public float m_idleForce;
    /// <summary>
    /// The angle maths below divides the ring into eight 45-degree slots. Each Initialize overload
    /// needs an input array at least as long as this one.
    /// </summary>
    public SpinnerSlot[] m_slots;
    public GameObject m_dimFull;
    public GameObject m_dimHole;
    
    private Rigidbody m_rb;
    private Coroutine m_idleRoutine;
    /// <summary>
    /// The last slot index seen by ValidForTickAudio, starting at 0.
    /// </summary>
    private int m_lastIndex;

    private void Initialize()
    {
        m_rb = GetComponent<Rigidbody>();
        // Lifts Unity's low default angular speed cap, so large Spin impulses are not clipped.
        m_rb.maxAngularVelocity = 10000f;
        Idle();
    }

    public void Initialize(int[] multipliers)
    {
        Initialize();
        for (int i = 0; i < m_slots.Length; i++)
        {
            // A multiplier of 5 becomes the label "5X".
            m_slots[i].Initialize(multipliers[i].ToString() + "X");
        }
    }

    public void Initialize(Spinner.Prize[] prizes)
    {
        Initialize();
        for (int i = 0; i < m_slots.Length; i++)
        {
            m_slots[i].Initialize(Spinner.FormatNumber(prizes[i].CoinPrize));
        }
    }

    public void RandomizeRotation()
    {
        StartCoroutine(RandomizeRotationDelay());
    }

    private IEnumerator RandomizeRotationDelay()
    {
        yield return new WaitForSeconds(0.1f);

        var euler = transform.eulerAngles;
        // Only the z angle changes; x and y keep their current values.
        transform.rotation = Quaternion.Euler(euler.x, euler.y, Random.Range(0f, 360f));
    }

    public void Idle()
    {
        // Stopping first means at most one idle loop runs, and the idle always starts from rest.
        Stop();
        m_idleRoutine = StartCoroutine(IdleRoutine());
    }

    private IEnumerator IdleRoutine()
    {
        while (true)
        {
            // Applied once per rendered frame, so the force is scaled by that frame's time.
            m_rb.AddTorque(Vector3.forward * m_idleForce * Time.deltaTime, ForceMode.VelocityChange);
            yield return null;
        }
    }

    public void Spin()
    {
        float force = Random.Range(m_forceMinMax.x, m_forceMinMax.y);
        m_rb.AddTorque(Vector3.forward * force, ForceMode.Impulse);
    }

    public void Stop()
    {
        if (m_idleRoutine != null)
        {
            StopCoroutine(m_idleRoutine);
        }

        // Zeroing the velocity also ends any motion from Spin, not just the idle torque.
        m_rb.angularVelocity *= 0f;
    }

    public bool IsSpinning()
    {
        // Below 0.03 rad/s the ring counts as stopped.
        return m_rb.angularVelocity.magnitude > 0.03f;
    }

    /// <summary>
    /// The 22.5-degree offset centres each 45-degree slot on its index. 0° gives 1, 30° gives 2,
    /// and 315° gives 8, so the result runs 1..8, or 0 at an offset angle of exactly 0.
    /// </summary>
    public int GetPrizeIndex()
    {
        // Offset
        float rot = transform.eulerAngles.z + 22.5f;

        // Normalize
        rot %= 360f;

        // Convert
        return Mathf.CeilToInt(rot / 45);
    }

    public bool ValidForTickAudio()
    {
        // Unlike GetPrizeIndex, this floors and wraps, giving 0..7. A z of 20 gives 42.5 / 45,
        // which floors to 0; a z of 25 gives 47.5 / 45, which floors to 1. So crossing 22.5
        // degrees returns true once.
        int currentIndex = Mathf.FloorToInt((transform.eulerAngles.z + 22.5f) / 45f) % 8;
        if (currentIndex != m_lastIndex)
        {
            m_lastIndex = currentIndex;
            return true;
        }
        return false;
    }

    public void Stabilize()
    {
        // Index 1 targets 0 degrees and index 8 targets 315. Index 0 gives -45, which as a
        // rotation equals 315.
        float rotTo = (GetPrizeIndex() * 45) - 45;
        rotTo %= 360f;
        StartCoroutine(RotateTo(rotTo));
    }

    private IEnumerator RotateTo(float targetRot)
    {
        float rotateTime = 1f;
        float timer = 0f;
        while (timer <= 1f)
        {
            var euler = transform.eulerAngles;
            Quaternion targetQt = Quaternion.Euler(euler.x, euler.y, targetRot);

            // Lerping from the current rotation with a growing factor moves a larger share of the
            // remaining angle each frame, easing onto the target over about one second.
            transform.rotation = Quaternion.Lerp(transform.rotation, targetQt, timer); // Assign a new rotation.

            timer += (Time.deltaTime / rotateTime);
            yield return null;
        }
    }

    public void SetDim(Spinner.Dim dim)
    {
        // None clears both overlays. Each Top or Bottom mode dims only the ring of that type and
        // clears both overlays on the other ring.
        switch (dim)
        {
            case Spinner.Dim.None:
                m_dimHole.SetActive(false);
                m_dimFull.SetActive(false);
                break;
            case Spinner.Dim.All_Full:
                m_dimHole.SetActive(false);
                m_dimFull.SetActive(true);
                break;
            case Spinner.Dim.All_Holes:
                m_dimHole.SetActive(true);
                m_dimFull.SetActive(false);
                break;
            case Spinner.Dim.Bottom_Full:
                bool isBot = (m_type == Type.Bottom);
                if (isBot)
                {
                    m_dimHole.SetActive(false);
                    m_dimFull.SetActive(true);
                }
                else
                {
                    m_dimHole.SetActive(false);
                    m_dimFull.SetActive(false);
                }
                break;
            case Spinner.Dim.Bottom_Hole:
                isBot = (m_type == Type.Bottom);
                if (isBot)
                {
                    m_dimHole.SetActive(true);
                    m_dimFull.SetActive(false);
                }
                else
                {
                    m_dimHole.SetActive(false);
                    m_dimFull.SetActive(false);
                }
                break;
            case Spinner.Dim.Top_Full:
                bool isTop = (m_type == Type.Top);
                if (isTop)
                {
                    m_dimHole.SetActive(false);
                    m_dimFull.SetActive(true);
                }
                else
                {
                    m_dimHole.SetActive(false);
                    m_dimFull.SetActive(false);
                }
                break;
            case Spinner.Dim.Top_Hole:
                isTop = (m_type == Type.Top);
                if (isTop)
                {
                    m_dimHole.SetActive(true);
                    m_dimFull.SetActive(false);
                }
                else
                {
                    m_dimHole.SetActive(false);
                    m_dimFull.SetActive(false);
                }
                break;
            default:
                break;
        }
    }
}
