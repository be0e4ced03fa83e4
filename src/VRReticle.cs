using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reticle drawn at a fixed distance in front of the camera while nothing is hit.
/// </summary>
public class VRReticle : MonoBehaviour
{
    [SerializeField]
    private Image m_reticleImage;                   // 레티클 이미지
    [SerializeField]
    private Transform m_reticleTransform;           // 레티클 이미지의 Transform
    [SerializeField]
    private Transform m_mainCamera;                 // 메인카메라 Transform

    private Vector3 m_originScale;                  // 레티클의 원래 스케일 비율
    private Quaternion m_originRotation;            // 레티클의 회전 비율
    [SerializeField]
    private float m_defaultDistance = 5f;           // 기본 거리 길이

    private void Awake()
    {
        m_originScale = m_reticleTransform.localScale;
        m_originRotation = m_reticleTransform.localRotation;
    }

    // 레티클의 위치 설정
    public void SetPosition()
    {
        if (!m_reticleImage.enabled)
            m_reticleImage.enabled = true;

        m_reticleTransform.position = m_mainCamera.position + m_mainCamera.forward * m_defaultDistance;
        // Scaled by distance so it keeps the same apparent size; 5 units gives five times the
        // original scale.
        m_reticleTransform.localScale = m_originScale * m_defaultDistance;
        m_reticleTransform.localRotation = m_originRotation;
    }

    // 레티클 이미지 비활성화
    public void DisableReticle()
    {
        m_reticleImage.enabled = false;
    }
}
