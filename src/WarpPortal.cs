using UnityEngine;

// 플레이어가 들어오면 다음 스테이지로 워프, 목표 스테이지가 0이면 메인으로
public class WarpPortal : MonoBehaviour
{
    [SerializeField]
    private int m_targetScene;          // 목표 스테이지 번호, 0: 메인
    [SerializeField]
    private int m_targetPortal;         // 도착할 포탈 번호 (1부터), 0: 시작 위치

    private void OnTriggerEnter(Collider coll)
    {
        if (!coll.tag.Equals("Player"))
            return;

        PlayerCharCtrl player = coll.GetComponent<PlayerCharCtrl>();
        // 이미 워프 중이거나 죽은 플레이어는 무시
        if (player == null || player.m_playerState == PlayerState.None || player.m_playerState == PlayerState.Dead)
            return;

        if (m_targetScene == 0)
        {
            player.StartWarp("Main", false);
            return;
        }

        GlobalVars.currScene = m_targetScene;
        GlobalVars.currPortal = m_targetPortal;
        player.StartWarp("Scene" + m_targetScene.ToString("00"), true);
    }
}
