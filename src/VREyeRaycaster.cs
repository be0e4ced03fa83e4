using UnityEngine;

/// <summary>
/// Casts a ray from the camera each frame and sends Over and Out to the VRInteractive it hits.
/// </summary>
public class VREyeRaycaster : MonoBehaviour
{
    [SerializeField]
    private Transform m_mainCamera;                 // 레이캐스트의 기준이 될 메인카메라 오브젝트
    [SerializeField]
    private LayerMask m_inclusionLayer;             // 사용할 레이어가 포함될 레이어마스크
    [SerializeField]
    private VRReticle m_Reticle;                    // 상호작용 시 레티클 사이즈를 조정할 스크립트
    [SerializeField]
    private bool m_showDebugRay;                    // 디버그 광선을 출력할 것인지의 여부
    [SerializeField]
    private float m_debugRayLength = 5f;            // 디버그 광선의 길이
    [SerializeField]
    private float m_debugRayDuration = 1f;          // 디버그 광선의 지속 시간
    [SerializeField]
    private float m_rayLength = 500f;               // 레이캐스트의 길이

    private VRInteractive m_currentInteractive;     // 마지막에 Enter한 VRInteractive 정보
    /// <summary>
    /// The object that last received Over; it is sent Out when the gaze moves on.
    /// </summary>
    private VRInteractive m_lastInteractive;    // 최근에 Enter한 VRInteractive 정보

    private void Update()
    {
        EyeRaycast();
    }

    // 카메라 기준 앞 방향으로 레이캐스트 판단
    // 상호작용할 수 있는 오브젝트가 부딪쳤는지만을 판단
    private void EyeRaycast()
    {
        // 디버그 모드일 때 디버그 광선 출력
        if(m_showDebugRay)
        {
            Debug.DrawRay(m_mainCamera.position, m_mainCamera.forward * m_debugRayLength, Color.blue, m_debugRayDuration);
        }

        Ray ray = new Ray(m_mainCamera.position, m_mainCamera.forward);
        RaycastHit hit;

        // 레이캐스트 충돌 판단
        if (Physics.Raycast(ray, out hit, m_rayLength, m_inclusionLayer))
        {
            VRInteractive interactible = hit.collider.GetComponent<VRInteractive>();
            m_currentInteractive = interactible;

            // 레이캐스트에 부딪친 오브젝트가 VRInteractive를 가져왔는지, 가져온 VRInteractive가 마지막 정보와 같지 않을 경우
            // VRInteractive의 Over를 실행하고 이전 정보 초기화
            if (interactible != null && interactible != m_lastInteractive)
            {
                m_currentInteractive.Over();
                // Over goes to the new target before Out goes to the old one.
                DeactiveLastInteractible();
            }

            // A hit without VRInteractive sends Out to the last target before clearing it.
            if (interactible == null)
                DeactiveLastInteractible();
            m_lastInteractive = interactible;

            if (m_Reticle)
                m_Reticle.DisableReticle();
        }
        else
        {
            DeactiveLastInteractible();
            m_currentInteractive = null;

            if (m_Reticle)
                m_Reticle.SetPosition();
        }
    }

    // 마지막 정보가 있을 때 마지막 정보의 Out을 실행 후 초기화
    private void DeactiveLastInteractible()
    {
        if (m_lastInteractive == null)
            return;

        m_lastInteractive.Out();
        m_lastInteractive = null;
    }
}
