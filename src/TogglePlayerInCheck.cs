using UnityEngine;

/// <summary>
/// Trigger zone whose number is taken from the last two characters of its object name, e.g.
/// "Trigger03" gives 3.
/// </summary>
public class TogglePlayerInCheck : MonoBehaviour
{
    public int[] ToggleObjectNumbers
    {
        get { return m_toggleObjectNumbers; }
    }

    [SerializeField]
    private int[] m_toggleObjectNumbers;

    private int m_myTriggerNumber;              // 자신의 트리거 번호
    private ToggleTriggerManager m_triggerManager;   // 매니저 스크립트에 접근할 변수
    private bool m_enteredPlayer;               // 플레이어의 Enter 값이 들어왔는지
    private Collider m_collider;                // 콜라이더를 비활성화 시키기 위한 변수

    // 이름에서 마지막 숫자를 가져와서 m_myTriggerNumber에 값을 넣음
    private void Awake()
    {
        // Throws if the name is shorter than two characters or does not end in two digits.
        m_myTriggerNumber = System.Convert.ToInt32(gameObject.name.Substring(gameObject.name.Length - 2, 2));
        m_collider = GetComponent<Collider>();
    }

    // 매니저의 정보를 받아와 트리거를 초기화
    public void InitializeTrigger(ToggleTriggerManager manager)
    {
        m_triggerManager = manager;
        m_collider.enabled = true;

        // 만약 안에 플레이어가 들어왔으면 매니저로 판단을 넘김
        if( m_enteredPlayer )
        {
            m_triggerManager.PlayerEnterInTrigger(m_myTriggerNumber, m_toggleObjectNumbers);
        }
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (!coll.tag.Equals("Player"))
            return;

        m_enteredPlayer = true;

        // Before game start the entry is only recorded, to be replayed by InitializeTrigger.
        if (m_triggerManager != null)
        {
            m_triggerManager.PlayerEnterInTrigger(m_myTriggerNumber, m_toggleObjectNumbers);
        }
    }

    private void OnTriggerExit(Collider coll)
    {
        if (!coll.tag.Equals("Player"))
            return;

        m_enteredPlayer = false;

        if (m_triggerManager != null)
        {
            m_triggerManager.PlayerExitInTrigger(m_myTriggerNumber);
        }
    }
}
