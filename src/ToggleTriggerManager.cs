/*
 * Turns on a chosen subset of the m_respawnSet objects according to which child trigger the player
 * stands in. Awake collects the child TogglePlayerInCheck components, and
 * PlayerCharCtrl.OnGameStart hands each of them this manager; after that they report enter and
 * exit with their trigger number. m_nowTriggerNumber and m_lastTriggerNumber track up to two
 * overlapping triggers, with -1 meaning none recorded, and leaving one trigger falls back to the
 * other trigger's set.
 */
using UnityEngine;

public class ToggleTriggerManager : MonoBehaviour
{
    public int NowTriggerNumber{
        get { return m_nowTriggerNumber; }
    }

    public int LastTriggerNumber
    {
        get { return m_lastTriggerNumber; }
    }

    [SerializeField]
    private GameObject[] m_respawnSet;              // 트리거 체크 시 활성화 할 오브젝트

    private TogglePlayerInCheck[] m_checkTriggers;  // 자식 오브젝트에서 트리거 스크립트를 받고 접근하기 위한 배열
    private int m_nowTriggerNumber;                 // 현재 스캔된 트리거 번호
    private int m_lastTriggerNumber = -1;           // 마지막에 스캔된 트리거 번호

    // 자식 오브젝트에서 트리거 스크립트를 받아옴
    private void Awake()
    {
        m_checkTriggers = GetComponentsInChildren<TogglePlayerInCheck>();
    }

    private void OnEnable()
    {
        PlayerCharCtrl.OnGameStart += HandleGameStart;
    }

    private void OnDisable()
    {
        PlayerCharCtrl.OnGameStart -= HandleGameStart;
    }

    // 모든 트리거를 초기화
    private void HandleGameStart()
    {
        for( int i = 0; i < m_checkTriggers.Length; i++)
        {
            m_checkTriggers[i].InitializeTrigger(this);
        }
    }

    // 인자값으로 받은 인덱스들 만큼을 활성화 시킴
    public void PlayerEnterInTrigger(int triggerIndex, params int[] indexArray)
    {
        // With a trigger already recorded, only the current number moves, so last keeps the
        // earlier trigger; with -1, both take the new number.
        if(m_lastTriggerNumber != -1)
        {
            m_nowTriggerNumber = triggerIndex;
        }
        else
        {
            m_nowTriggerNumber = m_lastTriggerNumber = triggerIndex;
        }

        // 인덱스가 들어온 값들은 SetActive(true) 나머지는 SetActive(false)
        int count = 0;
        for(int i = 0; i < m_respawnSet.Length; i++)
        {
            // count walks indexArray alongside i, so indexArray must be ascending: {1,3} activates
            // objects 1 and 3, but {3,1} activates only 3.
            if (count < indexArray.Length && i == indexArray[count])
            {
                m_respawnSet[i].SetActive(true);
                count++;
            }
            else
            {
                m_respawnSet[i].SetActive(false);
            }
        }
    }

    // 플레이어가 나갈 때 나머지 리스폰 세트 설정
    public void PlayerExitInTrigger(int triggerIndex)
    {
        // Example: enter 2 (now=last=2), then 5 (now=5, last=2); leaving 2 makes last 5, while
        // leaving 5 restores now to 2 and re-applies trigger 2's set.
        if (m_nowTriggerNumber != m_lastTriggerNumber && m_lastTriggerNumber == triggerIndex)
        {
            m_lastTriggerNumber = m_nowTriggerNumber;
        }
        else if (m_nowTriggerNumber == m_lastTriggerNumber)
        {
            m_lastTriggerNumber = -1;
        }
        else if(m_nowTriggerNumber != m_lastTriggerNumber && m_lastTriggerNumber != triggerIndex)
        {
            m_nowTriggerNumber = m_lastTriggerNumber;

            // No earlier trigger is recorded, so now becomes -1 and the active objects stay as
            // they are.
            if (m_nowTriggerNumber == -1)
                return;

            // 인덱스가 들어온 값들은 SetActive(true) 나머지는 SetActive(false)
            int count = 0;
            // The trigger number is used as an index here, so each child's number must match its
            // position in m_checkTriggers.
            int[] indexArray = m_checkTriggers[m_nowTriggerNumber].ToggleObjectNumbers;
            for (int i = 0; i < m_respawnSet.Length; i++)
            {
                if (count < indexArray.Length && i == indexArray[count])
                {
                    m_respawnSet[i].SetActive(true);
                    count++;
                }
                else
                {
                    m_respawnSet[i].SetActive(false);
                }
            }
        }
    }
}
