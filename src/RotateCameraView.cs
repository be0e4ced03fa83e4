/*
 * Each frame eases this object's yaw toward the main camera's by m_dampRotate times deltaTime of
 * the gap, with pitch and roll zeroed.
 */
using UnityEngine;

public class RotateCameraView : MonoBehaviour
{
    [SerializeField]
    private float m_dampRotate = 5;

    void Update()
    {
        float desirY = Mathf.LerpAngle(transform.eulerAngles.y, Camera.main.transform.eulerAngles.y, m_dampRotate * Time.deltaTime);
        Quaternion rotation = Quaternion.Euler(0, desirY, 0);
        transform.localRotation = rotation;
    }
}
