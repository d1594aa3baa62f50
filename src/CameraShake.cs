using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public float Amount = 0.1f;

    private float m_timeLeft;
    private float m_side = 1;
    private Vector3 m_origin;

    public void ShakeCamera(float duration)
    {
        if (m_timeLeft <= 0)
        {
            m_origin = transform.localPosition;
        }
        m_timeLeft = duration;
    }

    // Moves from side to side each frame while the shake lasts, then goes back to where it was.
    void Update()
    {
        if (m_timeLeft <= 0)
        {
            return;
        }
        m_timeLeft -= Time.deltaTime;
        m_side = -m_side;
        transform.localPosition = m_timeLeft > 0 ? new Vector3(m_origin.x + m_side * Amount, m_origin.y, m_origin.z) : m_origin;
    }
}
