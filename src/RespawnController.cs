using System.Collections;
using UnityEngine;

// Create가 첫 값: 씬 로딩 시 OnEnable은 StartCreation이 배열을 만들기 전에 반환
public enum RespawnState
{
    Create,
    Wait,
    Respawn,
    End
}

// 생성할 몬스터의 프리팹과 수
[System.Serializable]
public class CreateEnemyInfo
{
    public GameObject m_enemyPrefab;
    public int m_count;
}

/// <summary>
/// Owns one group of enemies: spawns them once, then after the player has left the area and
/// StartRespawn has been called, waits m_respawnTime and revives only the dead ones.
/// </summary>
public class RespawnController : MonoBehaviour
{
    [SerializeField]
    private RespawnArea m_respawnArea;          // 몬스터가 리스폰 될 위치
    [SerializeField]
    private float m_respawnTime;                // 영역 밖으로 나가고 리스폰까지의 대기 시간
    [SerializeField]
    private CreateEnemyInfo[] m_enemysOfScene;  // 생성할 몬스터의 정보
    public RespawnState m_respawnState;         // 판단을 위한 Respawn 상태
    public float m_timer;                       // 리스폰 카운트를 진행할 시간
    public bool m_isStartRespawn;               // 리스폰 시작을 알릴 부울 변수
    private bool m_isPlayerIn;                  // 플레이어가 영역 안에 있는지를 확인할 변수
    private EnemyCharCtrl[] m_createEnemys;     // 생성된 몬스터들의 정보
    internal GameManager m_gameManager;         // 게임 매니저 스크립트에 접근할 변수

    // 생성할 몬스터와 각종 값을 세팅하고 몬스터 생성 코루틴 시작
    public void StartCreation()
    {
        // Total across all enemy kinds, e.g. counts 3 and 2 give an array of 5 slots; a kind with
        // count 0 adds nothing.
        int createCount = 0;

        m_respawnState = RespawnState.Create;

        // 생성할 몬스터의 숫자를 반복문으로 합산
        for (int i = 0; i < m_enemysOfScene.Length; i++)
        {
            createCount += m_enemysOfScene[i].m_count;
        }

        // EnemyCharCtrl의 배열을 생성된 몬스터의 수만큼 크기를 정함
        m_createEnemys = new EnemyCharCtrl[createCount];
        // The area must be initialised before the coroutine asks it for random positions.
        m_respawnArea.InitializeArea();
        StartCoroutine(CreateEnemy());
    }

    // 몬스터를 생성하는 코루틴 함수
    private IEnumerator CreateEnemy()
    {
        GameObject createdEnemy = null;
        Vector3 location = Vector3.zero;
        Quaternion rotation = Quaternion.identity;
        int index = 0;
        int count = 0;

        // If the state has changed before the coroutine first runs, nothing is spawned but the
        // completion count is still raised.
        if (m_respawnState == RespawnState.Create)
        {
            // 몬스터의 종류만큼 반복
            for (int i = 0; i < m_enemysOfScene.Length; i++)
            {
                // 해당 몬스터의 수만큼 반복
                for (int j = 0; j < m_enemysOfScene[i].m_count; j++)
                {
                    // Spawns one enemy per frame, so a large group is spread over several frames.
                    yield return null;

                    // 위치와 회전값을 정하고 몬스터 생성
                    location = m_respawnArea.GetRandomTargetPos();
                    rotation = Quaternion.Euler(0f, Random.Range(0f, 360f), 0f);
                    // Y comes from the prefab's own local height, so only X and Z are randomised.
                    createdEnemy = Instantiate(m_enemysOfScene[i].m_enemyPrefab,
                                                            Vector3.zero, rotation);
                    createdEnemy.transform.localPosition =
                                        new Vector3(location.x,
                                        m_enemysOfScene[i].m_enemyPrefab.transform.localPosition.y, location.z);

                    // 부모를 자기 자신으로 설정
                    createdEnemy.transform.parent = transform;

                    // 프리팹에서 필요한 정보를 가져옴
                    EnemyCharCtrl tempEnemy = createdEnemy.GetComponent<EnemyCharCtrl>();
                    // index fills m_createEnemys in order; count numbers the enemies across all
                    // kinds, not per kind.
                    m_createEnemys[index++] = tempEnemy.EnemyInit(m_gameManager.GetPlayerInstance(), count++, location);
                    tempEnemy.m_controller = this;
                }
            }
        }

        // 생성 완료 수를 카운트하고 상태 변경
        GameManager._CreateCompleteCount++;
        m_respawnState = RespawnState.Wait;
    }

    // 스크립트 활성화 시 실행할 기능들 [보류]
    private void OnEnable()
    {
        // While spawning is still running the array is incomplete, so enemies are not reset to
        // idle.
        if (m_respawnState == RespawnState.Create)
            return;

        SetIdleEnemy();
    }

    private void Update()
    {
        // 리스폰 시작
        if (m_respawnState == RespawnState.Respawn)
        {
            Respawn();
        }

        // 플레이어가 영역 밖에 있을 때 외부판단을 받고 현재 리스폰 상태가 아닐 경우 리스폰 시작
        if (m_isStartRespawn && !m_isPlayerIn && m_respawnState != RespawnState.Respawn && m_respawnState != RespawnState.End)
        {
            m_respawnState = RespawnState.Respawn;
        }
    }

    // 일정 시간 후 몬스터들을 다시 생성
    private void Respawn()
    {
        // The timer only runs while the state is Respawn; OnPlayerEnter sets Wait and pauses it
        // without resetting it.
        m_timer += Time.deltaTime;

        if (m_timer >= m_respawnTime)
        {
            // Respawning is one-shot: StartRespawn must be called again before the next cycle.
            m_respawnState = RespawnState.Wait;
            m_isStartRespawn = false;
            m_timer = 0;

            Vector3 location = Vector3.zero;
            Quaternion rotation = Quaternion.identity;

            // 죽은 몬스터만 리스폰
            for (int i = 0; i < m_createEnemys.Length; i++)
            {
                // Living enemies keep their place; only dead ones are moved and revived.
                if (m_createEnemys[i].IsDead())
                {
                    location = m_respawnArea.GetRandomTargetPos();
                    rotation = Quaternion.Euler(0f, Random.Range(0f, 360f), 0f);

                    m_createEnemys[i].transform.position = location;
                    m_createEnemys[i].transform.rotation = rotation;
                    m_createEnemys[i].Respawn();
                }
            }
        }
    }

    // 모든 몬스터를 IDLE 상태로 변경
    public void SetIdleEnemy()
    {
        for (int i = 0; i < m_createEnemys.Length; i++)
        {
            m_createEnemys[i].ChangeState(EnemyState.ES_IDLE);
        }
    }

    // 모든 몬스터를 지워주는 함수 -> 보류
    public void ReleaseEnemys()
    {
        // Setting End stops Update from starting another respawn on destroyed enemies.
        m_respawnState = RespawnState.End;

        for (int i = 0; i < m_createEnemys.Length; i++)
        {
            Destroy(m_createEnemys[i].gameObject);
        }
    }

    // 플레이어가 Exit 되었을 때 외부판단에 의해 Respawn이 시작되게 함
    public void StartRespawn()
    {
        if (!m_isStartRespawn)
            m_isStartRespawn = true;
    }

    // RespawnArea 스크립트에서 랜덤한 목표 지점을 반환
    public Vector3 GetTargetPos()
    {
        return m_respawnArea.GetRandomTargetPos();
    }
    
    // 생성된 몬스터들의 수를 반환
    public int GetEnemyCountInArea()
    {
        return m_createEnemys.Length;
    }

    // SampleStandardEnemy에서 RespawnController에 접근을 해서 실행할 기능들
    public void OnPlayerEnter()
    {
        m_respawnState = RespawnState.Wait;
        m_isPlayerIn = true;
    }

    public void OnPlayerExit()
    {
        // The player leaving after a respawn was requested resumes the countdown at once.
        if (m_isStartRespawn)
            m_respawnState = RespawnState.Respawn;

        m_isPlayerIn = false;
    }
}
