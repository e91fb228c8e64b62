using UnityEngine;

public class LookAtMainCamera : MonoBehaviour
{
    private Transform m_target;

    // Start is called before the first frame update
    private void Start()
    {
        // Read once at Start, so a later change of main camera is not followed.
        m_target = Camera.main.transform;
    }

    // Update is called once per frame
    private void Update()
    {
        transform.LookAt(m_target);
    }
}
