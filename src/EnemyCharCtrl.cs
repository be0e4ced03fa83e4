using System.Collections;
using UnityEngine;

public enum EnemyState
{
    ES_IDLE,
    ES_TRACE,
    ES_ATTACK,
    ES_DEAD
}

// 처치 시 기록할 몬스터의 종류
public enum EnemyKind
{
    Dino,
    Human,
    Animal
}

/// <summary>
/// Enemy: traces the player within m_traceRange, attacks when its ray reaches the player, and on
/// death counts the kill, drops its coins and hides until its RespawnController revives it.
/// </summary>
public class EnemyCharCtrl : CharObject
{
    [SerializeField]
    private EnemyKind m_enemyKind;          // 몬스터의 종류
    [SerializeField]
    private int m_coin;                     // 처치 시 얻는 코인
    [SerializeField]
    private float m_traceRange;             // 플레이어를 추적할 거리

    public EnemyState m_enemyState;
    internal RespawnController m_controller;
    private PlayerCharCtrl m_player;

    public EnemyCharCtrl EnemyInit(PlayerCharCtrl player, int index, Vector3 location)
    {
        m_player = player;
        Initialize();
        return this;
    }

    public override void Initialize()
    {
        m_maxHealth = m_nowHealth = m_charInfo.m_health;
        ChangeState(EnemyState.ES_IDLE);
    }

    private void Update()
    {
        if (m_enemyState == EnemyState.ES_DEAD || m_enemyState == EnemyState.ES_ATTACK)
            return;

        bool isPlaying = m_player.m_playerState != PlayerState.None && m_player.m_playerState != PlayerState.Dead;
        bool isInRange = Vector3.Distance(transform.position, m_player.transform.position) <= m_traceRange;

        if (isPlaying && isInRange && m_enemyState == EnemyState.ES_IDLE)
        {
            ChangeState(EnemyState.ES_TRACE);
            m_controller.OnPlayerEnter();
        }
        else if (!(isPlaying && isInRange) && m_enemyState == EnemyState.ES_TRACE)
        {
            ChangeState(EnemyState.ES_IDLE);
            m_controller.OnPlayerExit();
        }
    }

    private void FixedUpdate()
    {
        if (m_enemyState == EnemyState.ES_TRACE)
        {
            Move();
        }
    }

    // 플레이어를 향해 돌아서 달려가고, 공격 범위에 닿으면 공격
    public override void Move()
    {
        Vector3 toPlayer = m_player.transform.position - transform.position;
        Vector3 direction = new Vector3(toPlayer.x, 0, toPlayer.z).normalized;
        transform.rotation = Quaternion.LookRotation(direction);
        m_moveController.RigidbodyMove(direction, m_charInfo.m_moveSpeed);

        RaycastHit hit;
        if (CheckRayCastHit(m_player.transform.position - m_rayStartPos.position, out hit))
        {
            Attack(hit);
        }
    }

    public override void Attack(RaycastHit hit)
    {
        ChangeState(EnemyState.ES_ATTACK);
        StartCoroutine(WaitForAttackDelay());
    }

    private IEnumerator WaitForAttackDelay()
    {
        yield return new WaitForSeconds(m_charInfo.m_attackDelay);

        m_player.OnDamage(m_charInfo.m_attackVal);
        ChangeState(EnemyState.ES_TRACE);
    }

    public override void OnDamage(int damage)
    {
        if (m_enemyState == EnemyState.ES_DEAD)
            return;

        m_nowHealth -= damage;
        if (m_nowHealth > 0)
            return;

        m_nowHealth = 0;
        m_enemyState = EnemyState.ES_DEAD;

        switch (m_enemyKind)
        {
            case EnemyKind.Dino:
                PlayerPrefsEx.KillDinos++;
                break;
            case EnemyKind.Human:
                PlayerPrefsEx.KillHumans++;
                break;
            case EnemyKind.Animal:
                PlayerPrefsEx.KillAnimals++;
                break;
        }

        // 왕관(6번 아이템) 장착 시 코인 두 배
        PlayerPrefsEx.GetCoinCount += (PlayerPrefsEx.EquipmentItem == 6) ? m_coin * 2 : m_coin;

        m_controller.StartRespawn();
        m_controller.OnPlayerExit();
        gameObject.SetActive(false);
    }

    public bool IsDead()
    {
        return m_enemyState == EnemyState.ES_DEAD;
    }

    // 죽은 몬스터는 그대로 둠
    public void ChangeState(EnemyState state)
    {
        if (m_enemyState == EnemyState.ES_DEAD && state != EnemyState.ES_DEAD)
            return;

        m_enemyState = state;

        string trigger = (state == EnemyState.ES_TRACE) ? "Run" : (state == EnemyState.ES_ATTACK) ? "Attack" : "Idle";
        if (Utility.CheckCurrentAnimation(m_avatar, "Base Layer." + trigger))
        {
            m_avatar.SetTrigger(trigger);
        }
    }

    public void Respawn()
    {
        m_enemyState = EnemyState.ES_IDLE;
        Initialize();
        gameObject.SetActive(true);
    }
}
