using System;
using UnityEngine;

/// <summary>
/// Gaze button that opens and closes the minimap, which is the last group of the target fader.
/// </summary>
public class MiniMapSliderHandler : MonoBehaviour
{
    [SerializeField]
    private UIFader m_targetUIFader;                // 미니맵의 페이드 정보를 받아옴
    [SerializeField]
    private Collider m_collider;                    // 콜라이더 활성화 여부
    [SerializeField]
    private PlayerCharCtrl m_player;                // 플레이어의 상태에 따른 콜라이더 활성화 여부를 체크

    private SelectionSlider m_eventSliderLink;      // Slider에 연결된 스크립트 정보

    private bool m_mapOpened;                       // 열렸는가 닫혔는가 구분하는 부울 변수
    public static event Action OnOpenMinimap;       // 미니맵이 열렸을 때 발생할 이벤트
    public static event Action OnCloseMinimap;      // 미니맵이 닫혔을 때 발생할 이벤트

    private void Awake()
    {
        m_eventSliderLink = GetComponent<SelectionSlider>();
    }

    // 플레이어의 상태가 체크됬을 경우 및 죽었을 경우 콜라이더 비활성화
    private void Update()
    {
        // The button is not gazeable while the player is in the None or Dead state.
        if (m_player.m_playerState == PlayerState.None || m_player.m_playerState == PlayerState.Dead)
            m_collider.enabled = false;
        else
            m_collider.enabled = true;
    }

    private void OnEnable()
    {
        m_eventSliderLink.OnBarFilled += HandleBarFilled;
    }

    private void OnDisable()
    {
        m_eventSliderLink.OnBarFilled -= HandleBarFilled;
    }

    // 미니맵의 페이드 인 또는 페이드 아웃 그룹을 선택
    private void HandleBarFilled()
    {
        m_mapOpened = !m_mapOpened;
        m_player.SetMinimap(m_mapOpened);

        if (m_mapOpened)
        {
            StartCoroutine(m_targetUIFader.SelectFadeIn(m_targetUIFader.GetGroupLength() - 1));
            m_eventSliderLink.SetText("Map Close");

            if (OnOpenMinimap != null)
                OnOpenMinimap();
        }
        else
        {
            StartCoroutine(m_targetUIFader.SelectFadeOut(m_targetUIFader.GetGroupLength() - 1));
            m_eventSliderLink.SetText("Map Open");

            if (OnCloseMinimap != null)
                OnCloseMinimap();
        }

        // Lets the same gauge be filled again to toggle the map back.
        m_eventSliderLink.ReFill();
    }
}
