using UnityEngine;

/// <summary>
/// Buff item display: the child objects are the items, and at most one is active; -1 means none.
/// </summary>
public class BuffItemList : MonoBehaviour
{
    private GameObject[] m_itemList;        // 버프 아이템의 리스트를 저장할 자료구조
    public int m_equipItemIndex;            // 버프 아이템의 인덱스

    // 버프 아이템의 리스트를 활성화 될 때 초기화시키고 버프 아이템을 셋팅
    private void OnEnable()
    {
        // The child list is built only once, on the first enable.
        if( m_itemList == null)
        {
            int count = 0;
            m_itemList = new GameObject[transform.childCount];

            foreach (Transform child in transform)
            {
                m_itemList[count++] = child.gameObject;
            }
        }

        m_equipItemIndex = PlayerPrefsEx.EquipmentItem;
        if( m_equipItemIndex != -1 )
        {
            // The saved index must be within the number of children.
            m_itemList[m_equipItemIndex].SetActive(true);
        }
    }

    // 넘겨받은 인덱스 번호의 버프 아이템을 활성화 시킴
    public void SetItem(int number)
    {
        if (m_equipItemIndex != -1)
        {
            m_itemList[m_equipItemIndex].SetActive(false);
        }

        m_equipItemIndex = number;

        if (m_equipItemIndex != -1)
        {
            m_itemList[m_equipItemIndex].SetActive(true);
        }
    }

    // 버프 아이템이 아무 것도 선택(-1)이 아닐 경우 버프 아이템을 비활성화 시키고 초기화
    public void DisableItem()
    {
        if (m_equipItemIndex == -1)
            return;

        m_itemList[m_equipItemIndex].SetActive(false);
        // Goes back to the saved item without turning it on again.
        m_equipItemIndex = PlayerPrefsEx.EquipmentItem;
    }
}
