using UnityEngine;

/// <summary>
/// Start button: filling it hides the button and fades in the target panels; it appears once
/// loading is done.
/// </summary>
public class StartSliderHandler : MonoBehaviour
{
    private UIFader m_startSliderUIFader;       // Start Slider의 페이드를 판단할 변수
    private SelectionSlider m_eventSliderLink;  // Start Slider에 연결된 스크립트

    [SerializeField]
    private UIFader m_targetUIFader;         // Start Slider 후에 실행할 페이드 정보 연결
    [SerializeField]
    private Collider m_collider;            // Slider의 콜라이더 활성화 여부

    private AudioSource m_source;           // 미니맵 정보 출력에 대비

    private void Awake()
    {
        m_source = GetComponent<AudioSource>();
        m_eventSliderLink = GetComponent<SelectionSlider>();
        m_startSliderUIFader = GetComponentInParent<UIFader>();
    }

    private void Update()
    {
        if (!m_startSliderUIFader)
            return;

        m_collider.enabled = m_startSliderUIFader.Visible;
    }

    private void OnEnable()
    {
        m_eventSliderLink.OnBarFilled += HandleBarFilled;
        GameManager.OnCompleteLoading += HandleCompleteLoading;
    }

    private void OnDisable()
    {
        m_eventSliderLink.OnBarFilled -= HandleBarFilled;
        GameManager.OnCompleteLoading -= HandleCompleteLoading;
    }

    // Slider의 게이지가 다 채워질 경우 Slider 페이드 아웃 + 그룹 페이드 인
    private void HandleBarFilled()
    {
        // The button fades out only if its fader is idle, while the target fades in regardless.
        StartCoroutine(m_startSliderUIFader.CheckAndFadeOut());
        StartCoroutine(m_targetUIFader.FadeIn());
        m_source.Play();
    }

    // 씬 로딩이 완료되면 Start Slider 페이드 인
    private void HandleCompleteLoading()
    {
        StartCoroutine(m_startSliderUIFader.FadeIn());
    }
}
