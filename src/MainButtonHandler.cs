using System.Collections;
using UnityEngine;

/// <summary>
/// Result screen button: a filled gaze gauge fades the result panel out and then calls GoMain.
/// </summary>
public class MainButtonHandler : MonoBehaviour
{
    private UIFader m_resultFader;          // 결과 창의 페이드 정보를 받아옴
    private Collider m_buttonCollider;      // 결과 창의 활성화 여부에 따른 콜라이더 활성화 여부
    private SelectionSlider m_eventSliderLink;  // Slider에 연결된 스크립트로 접근
    private GameManager m_gameManager;      // 스테이지 재시작 시 게임 매니저 스크립트에 접근
    [SerializeField]
    private bool m_isGoMain;                // 스테이지 재시작 부울변수 받아오기

    private void Awake()
    {
        m_resultFader = GetComponentInParent<UIFader>();
        m_buttonCollider = GetComponent<Collider>();
        m_eventSliderLink = GetComponent<SelectionSlider>();
        // Needs an object named exactly "GameManager" in the scene.
        m_gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    private void Update()
    {
        if (!m_resultFader)
            return;

        // The button can only be gazed at while the result panel is fully shown.
        m_buttonCollider.enabled = m_resultFader.Visible;
    }

    private void OnEnable()
    {
        m_eventSliderLink.OnBarFilled += HandleBarFilled;
    }

    private void OnDisable()
    {
        m_eventSliderLink.OnBarFilled -= HandleBarFilled;
    }

    // 게이지가 다 채워졌으면 결과창 비활성화 시키고 마지막 클리어 맵을 제외한 메인씬으로 전환
    private void HandleBarFilled()
    {
        StartCoroutine(m_resultFader.FadeOut());
        StartCoroutine(WaitGoMain());
    }

    private IEnumerator WaitGoMain()
    {
        // GoMain runs only after the fade-out has finished.
        while (m_resultFader.IsFading)
            yield return null;

        m_gameManager.GoMain(m_isGoMain);
    }
}
