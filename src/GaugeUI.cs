using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Health or stamina bar; the health bar also cycles colours while the player is protected.
/// </summary>
public class GaugeUI : MonoBehaviour
{
    [SerializeField]
    private Slider m_slider;            // Slider 정보
    [SerializeField]
    private bool m_isHealthBar;         // 생명 게이지, 기력 게이지 구분
    [SerializeField]
    private Image m_fillImage;          // 생명 게이지의 색을 변화시킬 이미지
    [SerializeField]
    private float m_changeColorTime;    // 시간에 따라 변화할 색 비율
    private Color m_originColor;        // 원래 색상
    private bool m_isProtectionMode;    // 무적 상태일 때 레인보우 컬러 처리
    private int m_nowColorIndex;        // 변화할 색상의 수를 지정
    private float m_timer;              // 순서를 체크할 변수
    /// <summary>
    /// Red, orange and yellow, stepped through in order and wrapping around.
    /// </summary>
    private Color[] m_rainbowColors = new Color[3]; // 레인보우에서 변할 색을 대입할 Color 구조체 설정

    private void Awake()
    {
        if (m_isHealthBar)
            m_originColor = m_fillImage.color;

        m_rainbowColors[0] = Color.red;
        m_rainbowColors[1] = new Color(1f, 0.5f, 0f);
        m_rainbowColors[2] = Color.yellow;
    }

    private void Update()
    {
        if (m_isProtectionMode)
            RainbowColor();
    }

    // 보호 모드일 때 색 변화
    private void RainbowColor()
    {
        m_timer += Time.deltaTime;

        if (m_timer < m_changeColorTime)
        {
            // Lerps from the current colour each frame, so the change eases in rather than running
            // at a steady rate.
            m_fillImage.color = Color.Lerp(m_fillImage.color, m_rainbowColors[m_nowColorIndex],
                                                                            Mathf.Clamp01(m_timer / m_changeColorTime));
        }
        else
        {
            m_timer = 0;
            m_fillImage.color = m_rainbowColors[m_nowColorIndex];
            // With 3 colours the index goes 0, 1, 2, 0 and so on.
            m_nowColorIndex = (m_nowColorIndex + 1) % m_rainbowColors.Length;
        }
    }
    private void OnEnable()
    {
        if (m_isHealthBar)
        {
            PlayerCharCtrl.OnUpdateHpGauge += HandleUpdateGauge;
            PlayerCharCtrl.OnProtectionMode += HandleProtectionMode;
        }
        else
        {
            PlayerCharCtrl.OnUpdateSpGauge += HandleUpdateGauge;
        }
    }

    private void OnDisable()
    {
        if (m_isHealthBar)
        {
            PlayerCharCtrl.OnUpdateHpGauge -= HandleUpdateGauge;
            PlayerCharCtrl.OnProtectionMode -= HandleProtectionMode;
        }
        else
        {
            PlayerCharCtrl.OnUpdateSpGauge -= HandleUpdateGauge;
        }
    }

    // 슬라이더의 value 값을 변경
    private void HandleUpdateGauge(float value)
    {
        m_slider.value = value;
    }

    // 보호 모드를 변경하고 이전에 정보 초기화
    private void HandleProtectionMode(bool isProtection)
    {
        m_isProtectionMode = isProtection;
        m_timer = 0;
        m_nowColorIndex = 0;
        // Restores the original colour both on entering and on leaving protection mode.
        m_fillImage.color = m_originColor;

        Debug.Log(m_isProtectionMode);
    }
}
