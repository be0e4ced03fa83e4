using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gaze gauge: looking at the item fills the bar over m_duration seconds and raises OnBarFilled
/// once, until ReFill is called.
/// </summary>
public class SelectionSlider : MonoBehaviour
{
    [SerializeField]
    private Slider m_slider;                    // 게이지 바
    [SerializeField]
    private VRInteractive m_interactible;       // 상호작용 기능을 담당할 스크립트 연결
    [SerializeField]
    private Image m_fillImage;                  // 게이지 색을 담당
    [SerializeField]
    private Text m_sliderText;                  // 게이지 Text 정보

    [SerializeField]
    private float m_duration = 1.5f;            // 게이지를 모두 채우는데 걸리는 시간
    [SerializeField]
    private Color m_firstColor = new Color(1f, 1f, 1f, 1f);     // 게이지 시작할 때 색상
    [SerializeField]
    private Color m_lastColor = new Color(1f, 1f, 1f, 1f);      // 게이지 완료 시 색상
    private bool m_barFilled;                   // 게이지가 모두 충전되었는지의 여부
    private bool m_gazeOver;                    // 시선이 포인터와 일치하는지의 여부
    private float m_timer;                      // 채울때 이전 시간을 체크하기 위한 변수
    private Coroutine m_fillBarRoutine;         // 게이지 코루틴 변수

    // 게이지 충전 완료 이벤트
    public event Action OnBarFilled;

    // 시선과 부딪치면 Over, 시선을 때면 Out
    private void OnEnable()
    {
        m_interactible.OnOver += HandleOver;
        m_interactible.OnOut += HandleOut;
    }

    private void OnDisable()
    {
        m_interactible.OnOver -= HandleOver;
        m_interactible.OnOut -= HandleOut;
    }

    // 게이지를 채우는 코루틴
    private IEnumerator FillBar()
    {
        m_timer = 0f;
        float fillTime = m_duration;

        // At 1.5 s and 60 fps the bar fills in about 90 frames; the value can exceed 1 on the last
        // frame.
        while( m_timer < fillTime )
        {
            m_timer += Time.deltaTime;
            SetSliderValue(m_timer / fillTime);

            yield return null;

            // 포인터가 오브젝트에 올라와 있는지 체크
            // 오브젝트에 올라가 있지 않으면 순서 초기화
            if (m_gazeOver)
                continue;

            m_timer = 0f;
            SetSliderValue(0f);
            yield break;
        }

        // Set before the event so handlers that call ReFill leave the gauge ready again.
        m_barFilled = true;
        
        // 이벤트 처리
        if( OnBarFilled != null )
        {
            OnBarFilled();
        }
    }

    // 게이지 값 설정
    private void SetSliderValue(float sliderValue)
    {
        if( m_slider )
        {
            m_slider.value = sliderValue;
            m_fillImage.color = Color.Lerp(m_firstColor, m_lastColor, sliderValue);
        }
    }

    // 과정을 맞고 시선이 부딪쳤을 경우 코루틴 실행
    private void HandleOver()
    {
        // A filled bar ignores gaze until ReFill.
        if (m_barFilled)
            return;

        m_gazeOver = true;
        m_fillBarRoutine = StartCoroutine(FillBar());
    }

    // 시선을 땠을 경우 코루틴 종료 후 순서 초기화
    private void HandleOut()
    {
        m_gazeOver = false;

        if (m_fillBarRoutine != null)
        {
            // Stopping the stored routine keeps a late fill from finishing after the gaze has
            // left.
            StopCoroutine(m_fillBarRoutine);
            m_fillBarRoutine = null;
        }

        m_timer = 0f;
        SetSliderValue(0f);
    }

    // 외부에서 Slider의 텍스트 값을 변경
    public void SetText(string text)
    {
        m_sliderText.text = text;
    }

    // Slider의 게이지 순서를 변경
    public void ReFill()
    {
        m_barFilled = false;
    }
}
