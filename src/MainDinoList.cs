using UnityEngine;

/// <summary>
/// Shows exactly one dino model, the one stored as the equipped character.
/// </summary>
public class MainDinoList : MonoBehaviour {

    [SerializeField]
    public GameObject[] m_dinoList;

    private int m_selectedIndex;
	private void Awake() {
        for (int i = 0; i < m_dinoList.Length; i++) {
            m_dinoList[i].SetActive(false);
        }

        // EquipmentChar must be a valid index into m_dinoList, or this throws.
        m_selectedIndex = PlayerPrefsEx.EquipmentChar;
        m_dinoList[m_selectedIndex].SetActive(true);
    }

    public void SetEquipDino() {
        BuffItemList item = null;

        // The old dino's item is turned off before it is hidden; the new dino's is set after the swap.
        item = m_dinoList[m_selectedIndex].GetComponentInChildren<BuffItemList>();
        item.DisableItem();

        m_dinoList[m_selectedIndex].SetActive(false);
        m_selectedIndex = PlayerPrefsEx.EquipmentChar;
        m_dinoList[m_selectedIndex].SetActive(true);

        item = m_dinoList[m_selectedIndex].GetComponentInChildren<BuffItemList>();
        item.SetItem(PlayerPrefsEx.EquipmentItem);
    }
}
