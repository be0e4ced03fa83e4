using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Starts a stage: places and initializes the player, has every RespawnController spawn its enemies
/// and raises OnCompleteLoading when all of them are done.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static int _CreateCompleteCount;             // 생성을 마친 RespawnController의 수
    public static event Action OnCompleteLoading;       // 모든 몬스터 생성 완료 이벤트

    [SerializeField]
    private PlayerCharCtrl m_player;
    [SerializeField]
    private RespawnController[] m_respawnControllers;
    [SerializeField]
    private ScreenFadeManager m_fadeManager;

    private void Start()
    {
        _CreateCompleteCount = 0;

        m_player.m_gameManager = this;
        for (int i = 0; i < m_respawnControllers.Length; i++)
        {
            m_respawnControllers[i].m_gameManager = this;
        }

        m_player.GetComponent<LocatePlayer>().SetStartingPosition(m_player);
        m_player.Initialize();

        for (int i = 0; i < m_respawnControllers.Length; i++)
        {
            m_respawnControllers[i].StartCreation();
        }
        StartCoroutine(WaitForCreation());
    }

    private IEnumerator WaitForCreation()
    {
        while (_CreateCompleteCount < m_respawnControllers.Length)
            yield return null;

        if (OnCompleteLoading != null)
        {
            OnCompleteLoading();
        }
    }

    public PlayerCharCtrl GetPlayerInstance()
    {
        return m_player;
    }

    public void FadeForWarp(string sceneName)
    {
        m_fadeManager.FadeOut(sceneName);
    }

    // true: 메인으로, false: 새 게임으로 첫 스테이지부터 다시 시작
    public void GoMain(bool isGoMain)
    {
        PlayerPrefsEx.SaveData();

        if (isGoMain)
        {
            m_fadeManager.FadeOut("Main");
            return;
        }

        // MainManager.Awake와 같이 이번 판의 상태를 초기화
        GlobalVars.ClearRunState();
        m_fadeManager.FadeOut("Scene01");
    }
}
