using UnityEngine;
using UnityEngine.UI;

public enum ShopType
{
    UNIT,
    ITEM
}

/// <summary>
/// Shop canvas: lists the units of CharacterDataSet or the items of ItemDataSet beside it; entry i
/// is shown in m_nameTexts[i] and m_infoTexts[i], and its button calls SelectItem(i).
/// </summary>
public class ShopList : MonoBehaviour {

    [SerializeField]
    public ShopType m_shopType;

    [SerializeField]
    public Text[] m_nameTexts;

    [SerializeField]
    public Text[] m_infoTexts;

    private CharacterDataSet m_charDataSet;

    private ItemDataSet m_itemDataSet;

    void Awake() {
        m_charDataSet = GetComponent<CharacterDataSet>();
        m_itemDataSet = GetComponent<ItemDataSet>();

        if(m_shopType == ShopType.UNIT) {
            m_charDataSet.CharacterInit();
        }
        else {
            m_itemDataSet.ItemInit();
        }
    }

    public void Initialize() {
        this.gameObject.SetActive(true);

        if(m_shopType == ShopType.UNIT) {
            for(int i = 0; i < m_charDataSet.m_charInfoList.Count; i++) {
                CharacterInfo info = m_charDataSet.m_charInfoList[i];
                m_nameTexts[i].text = info.CharName;

                if(PlayerPrefsEx.EquipmentChar == i) {
                    m_infoTexts[i].text = "Equipped";
                }
                else if(PlayerPrefsEx.IsOwnedChar(i)) {
                    m_infoTexts[i].text = "Owned";
                }
                else {
                    m_infoTexts[i].text = GlobalVars.InsertCommaInNumeric(info.CharPrice);
                }
            }
        }
        else {
            for(int i = 0; i < m_itemDataSet.m_itemInfoList.Count; i++) {
                ItemInfo info = m_itemDataSet.m_itemInfoList[i];
                m_nameTexts[i].text = info.ItemName;

                if(PlayerPrefsEx.EquipmentItem == i) {
                    m_infoTexts[i].text = "Equipped";
                }
                else {
                    m_infoTexts[i].text = info.ItemDesc + "\n" + info.GetTimeString();
                }
            }
        }
    }

    public void SelectItem(int index) {
        if(m_shopType == ShopType.UNIT) {
            // 보유하지 않은 캐릭터는 코인이 충분할 때만 구매 후 장착
            if(!PlayerPrefsEx.IsOwnedChar(index)) {
                int price = m_charDataSet.m_charInfoList[index].CharPrice;
                if(PlayerPrefsEx.UserCoin < price) {
                    return;
                }

                PlayerPrefsEx.UserCoin -= price;
                PlayerPrefsEx.SetOwnedChar(index);
            }
            PlayerPrefsEx.EquipmentChar = index;
        }
        else {
            PlayerPrefsEx.EquipmentItem = index;
        }

        Initialize();
    }

    public void DisableObject() {
        this.gameObject.SetActive(false);
    }
}
