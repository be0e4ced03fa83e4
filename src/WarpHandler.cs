using UnityEngine;

// 스테이지의 시작 위치와 포탈 위치 (LocatePlayer에서 사용)
public class WarpHandler : MonoBehaviour
{
    public Transform spawnPos;
    public Transform[] warpPortal;      // 1번 포탈이 0번 인덱스
}
