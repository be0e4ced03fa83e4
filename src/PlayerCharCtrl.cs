/*
 * Drives the player through PlayerState: FixedUpdate moves along the flattened camera view while
 * Normal, a forward raycast that hits starts an attack chain, and Update drains stamina until
 * hunger starts draining health. Damage, healing, death and warps change health, stamina and
 * state, and each change is announced through static events that the UI and effect scripts
 * subscribe to. Health and stamina pass between scenes through GlobalVars: StartWarp stores them
 * and Initialize reads them back while a run is in progress.
 */
using UnityEngine;

// None: 게임 시작 전, 워프 중 (대기 상태)
public enum PlayerState
{
    None,
    Normal,
    Attack,
    CheckMap,
    Dead
}

public class PlayerCharCtrl : CharObject
{
    public delegate void GaugeHandler(float value);
    public delegate void HungryHandler(bool hungry);
    public delegate void ProtectionHandler(bool isProtection);
    public static event GaugeHandler OnUpdateHpGauge;
    public static event GaugeHandler OnUpdateSpGauge;
    public static event System.Action OnShowDamageEffect;
    public static event HungryHandler OnPlayerHungry;
    public static event System.Action OnGameStart;
    public static event System.Action OnPlayerDie;
    public static event System.Action OnCameraUp;
    public static event System.Action OnPlayerOut;
    public static event ProtectionHandler OnProtectionMode;

    [SerializeField]
    private float m_attackFrame;
    [SerializeField]
    private Transform m_cameraTr;
    [SerializeField]
    private GameObject[] m_itemList;
    [SerializeField]
    private ParticleSystem[] m_auraEffects;
    [SerializeField]
    private AudioClip[] m_hitSound;
    [SerializeField]
    private Cardboard m_cardboard;

    /// <summary>
    /// Gates the behaviour: Move runs only in Normal, Hungry runs in every state but None and Dead,
    /// and an attack chain stops at its next check once the state leaves Attack.
    /// </summary>
    public PlayerState m_playerState;
    private EnemyCharCtrl m_currentEnemy = null;
    private AudioSource m_source = null;
    private bool m_isHungry;
    private bool m_bProtection;
    private Coroutine m_hungryCoroutine;
    internal GameManager m_gameManager;

    public Cardboard GetCardBoard()
    {
        return m_cardboard;
    }

    /// <summary>
    /// Ray from m_rayStartPos along the camera's forward with the vertical part removed, so looking
    /// up or down does not tilt it.
    /// </summary>
    public Ray Gaze
    {
        get
        {
            Vector3 direction = new Vector3(Camera.main.transform.forward.x, 0, Camera.main.transform.forward.z);
            return new Ray(m_rayStartPos.position, direction);
        }
    }

    public override void Initialize()
    {
        // Runs before the maxima are read so equipment bonuses raise them; with m_health 100 and
        // item 1 the maximum becomes 150.
        SetItemStats();
        m_avatar.Rebind();
        if (m_source == null)
        {
            m_source = GetComponent<AudioSource>();
        }

        m_maxHealth = m_charInfo.m_health;
        m_maxStemina = m_charInfo.m_stemina;
        // While a run is in progress the values stored by StartWarp are resumed; otherwise the
        // character starts full.
        m_nowHealth = GlobalVars.PlayingGame ? GlobalVars.CurrHealth : m_maxHealth;
        m_nowStemina = GlobalVars.PlayingGame ? GlobalVars.CurrStemina : m_maxStemina;
        if (OnUpdateHpGauge != null)
        {
            OnUpdateHpGauge((float)m_nowHealth / m_maxHealth);
        }
        if (OnUpdateSpGauge != null)
        {
            OnUpdateSpGauge(m_nowStemina / m_maxStemina);
        }

        // -1 means nothing is equipped; otherwise the same index picks the shown model in
        // m_itemList, so the array must cover it.
        if (PlayerPrefsEx.EquipmentItem != -1)
        {
            m_itemList[PlayerPrefsEx.EquipmentItem].SetActive(true);
        }

        // Marks the run as started so the next scene's Initialize resumes the stored values.
        if (!GlobalVars.PlayingGame)
        {
            GlobalVars.PlayingGame = true;
        }
    }

    // 인벤토리에서 사용중인 아이템 적용, 우선 스텟만
    private void SetItemStats()
    {
        // Only items 0, 1, 2 and 7 change stats here; items 3, 4 and 5 act in OnDamage and
        // AttackEvent. Bonuses are truncated to int: stamina 75 with item 0 gains 37, giving 112.
        switch (PlayerPrefsEx.EquipmentItem)
        {
            case 0: // 반창고 인형 : 스태미너 50% 증가
                m_charInfo.m_stemina += (int)(m_charInfo.m_stemina * 0.5f);
                break;
            case 1: // 모자 : 체력 50% 증가
                m_charInfo.m_health += (int)(m_charInfo.m_health * 0.5f);
                break;
            case 2: // 머리띠 : 공격력 20% 증가
                m_charInfo.m_attackVal += (int)(m_charInfo.m_attackVal * 0.2f);
                break;
            case 7: // 뿔모자 : 체력30, 지구력30, 공격력20 증가
                m_charInfo.m_health += (int)(m_charInfo.m_health * 0.3f);
                m_charInfo.m_stemina += (int)(m_charInfo.m_stemina * 0.3f);
                m_charInfo.m_attackVal += (int)(m_charInfo.m_attackVal * 0.2f);
                break;
        }
    }

    public override void Move()
    {
        Vector3 forward = Camera.main.transform.forward;
        Vector3 direction = new Vector3(forward.x, 0, forward.z);  // z축 회전해도 진행방향은 그대로, x축 화면 왼쪽은 -방향 오른쪽은 +
        m_moveController.RigidbodyMove(direction, m_charInfo.m_moveSpeed);

        RaycastHit hit;
        // The attack test uses the unflattened camera forward, unlike the move direction, and
        // draws the debug ray; a hit switches to Attack, which stops FixedUpdate from moving.
        if (CheckRayCastHit(Camera.main.transform.forward, out hit, true))
        {
            Attack(hit);
        }
    }

    public override void OnDamage(int damage)
    {
        // No damage is taken while protected, while the state is None (before start or during a
        // warp) or after death.
        if (m_bProtection || m_playerState == PlayerState.None || m_playerState == PlayerState.Dead) return;

        // 폭포 들어가보기 장착시 20% 회피
        if (PlayerPrefsEx.EquipmentItem == 3)
        {
            bool isEvasion = Utility.AppliedProbability(20);
            if (isEvasion) return;
        }

        // Item 4 rolls for 10 seconds of protection only after the guard and the evasion check, so
        // the hit that triggers it still lands in full.
        if (PlayerPrefsEx.EquipmentItem == 4)
        {
            bool isApplying = Utility.AppliedProbability(20);
            if (isApplying)
                StartCoroutine(ProtectionMode(10f));
        }

        m_nowHealth -= damage;
        // The hit sound changes only for damage of at least 2% of max health (2 of 100); smaller
        // hits replay whatever clip is already set.
        if (damage >= (int)(m_maxHealth * 0.02f))
        {
            int index = Utility.GetRandomNumeric(0, 3);
            m_source.clip = m_hitSound[index];
        }
        m_source.Play();

        if (OnShowDamageEffect != null)
        {
            OnShowDamageEffect();
        }
        // Death clamps health at 0 and stops every coroutine, hunger and attack chains included,
        // before starting the camera rise so StopAllCoroutines does not cancel it.
        if (m_nowHealth <= 0)
        {
            m_nowHealth = 0;
            m_playerState = PlayerState.Dead;
            StopAllCoroutines();
            StartCoroutine(MoveCamera());
            if (OnPlayerDie != null)
            {
                OnPlayerDie();
            }
        }
        if (OnUpdateHpGauge != null)
        {
            OnUpdateHpGauge((float)m_nowHealth / m_maxHealth);
        }
    }

    public override void Attack(RaycastHit hit)
    {
        m_playerState = PlayerState.Attack;
        EnemyCharCtrl enemy = hit.collider.GetComponent<EnemyCharCtrl>();
        // If the collider has no EnemyCharCtrl, the previous target is kept and still takes the
        // damage.
        if (enemy != null)
        {
            if (enemy != m_currentEnemy)
            {
                m_currentEnemy = enemy;
            }
        }

        if (Utility.CheckCurrentAnimation(m_avatar, "Base Layer." + "Attack"))
        {
            m_avatar.SetTrigger("Attack");
        }

        // Both coroutines run side by side: one applies damage partway into the swing, the other
        // decides after the full delay whether to attack again.
        StartCoroutine(WaitForAttackDelay());
        StartCoroutine(AttackEvent());
    }

    private System.Collections.IEnumerator WaitForAttackDelay()
    {
        float length;
        Utility.GetLengthInAnimator(m_charInfo.m_charName + "_Attack", m_avatar, out length);
        // Waits the attack clip length, looked up by the character's name, plus m_attackDelay
        // before checking again.
        yield return new WaitForSeconds(length + m_charInfo.m_attackDelay);

        // Opening the map ends the attack chain; closing it lets Move start a new one.
        if (m_playerState != PlayerState.Attack) yield break;

        RaycastHit hit;
        // No target ahead ends the chain: state returns to Normal, the target is cleared and the
        // run animation resumes; a hit calls Attack again, starting a new pair of coroutines.
        if (!CheckRayCastHit(Camera.main.transform.forward, out hit, true))
        {
            m_playerState = PlayerState.Normal;
            m_currentEnemy = null;
            if (Utility.CheckCurrentAnimation(m_avatar, "Base Layer." + "Run"))
            {
                m_avatar.SetTrigger("Run");
            }
        }
        else
        {
            Attack(hit);
        }
    }

    private System.Collections.IEnumerator AttackEvent()
    {
        // m_attackFrame counts frames at 30 per second, so 15 gives a 0.5 second wait.
        yield return new WaitForSeconds(m_attackFrame / 30.0f);

        bool twiceDamage = false;
        // Item 5 doubles this hit's damage when Utility.AppliedProbability(20) succeeds.
        if (PlayerPrefsEx.EquipmentItem == 5)
        {
            bool isApplying = Utility.AppliedProbability(20);
            if (isApplying)
                twiceDamage = true;
        }

        if (m_currentEnemy != null)
        {
            m_currentEnemy.OnDamage(twiceDamage ? (2 * m_charInfo.m_attackVal) : m_charInfo.m_attackVal);
            int index = Utility.GetRandomNumeric(0, 3);
            m_source.clip = m_hitSound[index];
            m_source.Play();
        }
    }

    private System.Collections.IEnumerator AngryAndHungry()
    {
        // Loss per second is 2% of max health, truncated: with max 100 it is 2 each second, so 50
        // health lasts 25 seconds; below 50 max health the loss is 0.
        int damage = (int)(m_maxHealth * 0.02f);
        // The loop ends only when the coroutine is stopped, by Healing, by StartWarp or by
        // StopAllCoroutines at death.
        while (true)
        {
            yield return new WaitForSeconds(1.0f);

            m_nowHealth -= damage;
            if (m_nowHealth <= 0)
            {
                m_nowHealth = 0;
                m_playerState = PlayerState.Dead;
                StopAllCoroutines();
                StartCoroutine(MoveCamera());
                if (OnPlayerDie != null)
                {
                    OnPlayerDie();
                }
            }
            if (OnUpdateHpGauge != null)
            {
                OnUpdateHpGauge((float)m_nowHealth / m_maxHealth);
            }
        }
    }

    void Update()
    {
        if (m_playerState != PlayerState.None && m_playerState != PlayerState.Dead)
        {
            Hungry();
        }
    }

    void FixedUpdate()
    {
        if (m_playerState == PlayerState.Normal)
        {
            Move();
        }
    }

    /// <summary>
    /// Public so other code can start it; the flag blocks damage and pauses stamina drain for time
    /// seconds, with OnProtectionMode raised at the start and at the end.
    /// </summary>
    public System.Collections.IEnumerator ProtectionMode(float time)
    {
        m_bProtection = true;
        if (OnProtectionMode != null) OnProtectionMode(m_bProtection);
        yield return new WaitForSeconds(time);
        m_bProtection = false;
        if (OnProtectionMode != null) OnProtectionMode(m_bProtection);
    }

    private void Hungry()
    {
        // Once hungry, both the drain and the stamina gauge updates stop until Healing clears the
        // flag.
        if (m_isHungry || m_bProtection) return;

        // Stamina falls by 1 per second of play, so a maximum of 60 runs out after 60 seconds.
        m_nowStemina -= Time.deltaTime;
        if (m_nowStemina < 0)
        {
            m_nowStemina = 0;
            m_isHungry = true;
            m_hungryCoroutine = StartCoroutine(AngryAndHungry());
            if (OnPlayerHungry != null)
            {
                OnPlayerHungry(m_isHungry);
            }
        }
        if (OnUpdateSpGauge != null)
        {
            OnUpdateSpGauge(m_nowStemina / m_maxStemina);
        }
    }

    /// <summary>
    /// Opening the map sets CheckMap, which halts movement and makes a pending attack chain stop at
    /// its next check; closing returns to Normal.
    /// </summary>
    public void SetMinimap(bool mapOpen)
    {
        if (mapOpen)
        {
            m_playerState = PlayerState.CheckMap;
            if (Utility.CheckCurrentAnimation(m_avatar, "Base Layer." + "Idle"))
            {
                m_avatar.SetTrigger("Idle");
            }
        }
        else
        {
            m_playerState = PlayerState.Normal;
            if (Utility.CheckCurrentAnimation(m_avatar, "Base Layer." + "Run"))
            {
                m_avatar.SetTrigger("Run");
            }
        }
    }

    /// <summary>
    /// Called when the start slider fills; leaving None lets movement and stamina drain begin.
    /// </summary>
    public void GameStart()
    {
        m_playerState = PlayerState.Normal;
        if (Utility.CheckCurrentAnimation(m_avatar, "Base Layer." + "Run"))
        {
            m_avatar.SetTrigger("Run");
        }
        if (OnGameStart != null)
        {
            OnGameStart();
        }
    }

    // btn_heal에서 연결
    public void Healing(int health, float stemina)
    {
        // Health is capped at max: 90 of 100 healed by 30 gives 100.
        int tempHP = m_nowHealth + health;
        if (tempHP > m_maxHealth)
        {
            m_nowHealth = m_maxHealth;
        }
        else
        {
            m_nowHealth = tempHP;
        }
        if (OnUpdateHpGauge != null)
        {
            OnUpdateHpGauge((float)m_nowHealth / m_maxHealth);
        }

        float tempSP = m_nowStemina + stemina;
        // Any positive resulting stamina ends hunger and stops the health drain coroutine, raising
        // OnPlayerHungry(false) each time.
        if (tempSP > 0)
        {
            m_isHungry = false;
            if (OnPlayerHungry != null)
            {
                OnPlayerHungry(m_isHungry);
            }
            if (m_hungryCoroutine != null)
            {
                StopCoroutine(m_hungryCoroutine);
                m_hungryCoroutine = null;
            }
        }
        if (tempSP > m_maxStemina)
        {
            m_nowStemina = m_maxStemina;
        }
        else
        {
            m_nowStemina = tempSP;
        }
        if (OnUpdateSpGauge != null)
        {
            OnUpdateSpGauge(m_nowStemina / m_maxStemina);
        }
    }

    public void Healing(float healRatio, float steminaRatio)
    {
        int hp = (int)(m_maxHealth * healRatio);
        // The stamina share is truncated to a whole number before being stored as float: ratio 0.5
        // of 75 gives 37.
        float sp = (int)(m_maxStemina * steminaRatio);

        m_nowHealth += hp;
        if (m_nowHealth > m_maxHealth)
        {
            m_nowHealth = m_maxHealth;
        }
        if (OnUpdateHpGauge != null)
        {
            OnUpdateHpGauge((float)m_nowHealth / m_maxHealth);
        }

        m_nowStemina += sp;
        if (m_nowStemina > 0)
        {
            m_isHungry = false;
            if (OnPlayerHungry != null)
            {
                OnPlayerHungry(m_isHungry);
            }
            if (m_hungryCoroutine != null)
            {
                StopCoroutine(m_hungryCoroutine);
                m_hungryCoroutine = null;
            }
        }
        if (m_nowStemina > m_maxStemina)
        {
            m_nowStemina = m_maxStemina;
        }
        if (OnUpdateSpGauge != null)
        {
            OnUpdateSpGauge(m_nowStemina / m_maxStemina);
        }
    }

    private System.Collections.IEnumerator MoveCamera()
    {
        Vector3 originPos = m_cameraTr.position;
        // Raises the camera to height 5.3 at 1 unit per second: from 1.3 the distance is 4, so the
        // rise takes about 4 seconds.
        Vector3 targetPos = new Vector3(originPos.x, 5.3f, originPos.z);

        float speed = 1f;
        float journeyLength = Vector3.Distance(originPos, targetPos);
        float timer = 0;
        float distCovered = 0;
        float fracJourney = 0;

        while (fracJourney < 1)
        {
            distCovered = timer * speed;
            fracJourney = distCovered / journeyLength;
            timer += Time.deltaTime;

            // Lerp clamps the fraction at 1, and after the loop the position is set exactly to the
            // target before OnCameraUp is raised.
            m_cameraTr.position = Vector3.Lerp(originPos, targetPos, fracJourney);
            yield return new WaitForEndOfFrame();
        }

        m_cameraTr.position = targetPos;
        if (OnCameraUp != null)
        {
            OnCameraUp();
        }
    }

    public void StartWarp(string sceneName, bool isWarp)
    {
        // None makes OnDamage and Update ignore the player while the scene fades;
        // StopAllCoroutines ends hunger, attack and protection coroutines.
        m_playerState = PlayerState.None;
        StopAllCoroutines();

        if (isWarp)
        {
            if (Utility.CheckCurrentAnimation(m_avatar, "Base Layer." + "Idle"))
            {
                m_avatar.SetTrigger("Idle");
            }
            if (OnPlayerOut != null)
            {
                OnPlayerOut();
            }
            // Stored so Initialize in the next scene resumes them, since PlayingGame is already
            // true.
            GlobalVars.CurrHealth = m_nowHealth;
            GlobalVars.CurrStemina = m_nowStemina;
        }
        else
        {
            // Without a warp the run's coins are added to the saved total and written out.
            PlayerPrefsEx.UserCoin += PlayerPrefsEx.GetCoinCount;
            PlayerPrefsEx.SaveData();
        }

        m_gameManager.FadeForWarp(sceneName);
    }
}
