/*
 * Wraps a Rigidbody: it moves it by a per-step offset and swaps its constraint flags, and the
 * flags read in Awake are what unfreezing restores.
 */
using UnityEngine;

public class MoveController : MonoBehaviour
{
    [SerializeField]
    private Rigidbody m_rigidbody;

    private RigidbodyConstraints m_originConstraints;
    void Awake()
    {
        m_originConstraints = m_rigidbody.constraints;
    }

    public void RigidbodyMove(Vector3 direction, float speed)
    {
        // Scaled by Time.deltaTime, so speed is in units per second; when called from FixedUpdate
        // this is the fixed step.
        Vector3 move = direction * speed * Time.deltaTime;
        m_rigidbody.MovePosition(m_rigidbody.position + move);
    }
    public void SetFreezing(bool isFreezing)
    {
        if (isFreezing)
        {
            // Holds position and tilt but leaves yaw free, so the body can still turn while
            // frozen.
            m_rigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        }
        else
        {
            m_rigidbody.constraints = m_originConstraints;
        }
    }
    public void SetAllFreezing()
    {
        // Y position stays free, so the body can fall while X, Z and all rotation are held.
        m_rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
    }

    public void SetDown(bool isDown)
    {
        m_rigidbody.constraints &= isDown ? ~RigidbodyConstraints.FreezePositionY : RigidbodyConstraints.FreezePositionY;
    }
}
