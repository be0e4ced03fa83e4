using UnityEngine;

// 저장되는 값(코인, 장착 캐릭터, 장착 아이템, 보유 캐릭터)과 이번 판의 기록
public static class PlayerPrefsEx
{
    public static int UserCoin = PlayerPrefs.GetInt("UserCoin", 0);
    public static int EquipmentChar = PlayerPrefs.GetInt("EquipmentChar", 0);
    public static int EquipmentItem = PlayerPrefs.GetInt("EquipmentItem", -1);     // -1: 장착 없음

    // 보유 캐릭터 비트 (0번 캐릭터는 처음부터 보유)
    private static int m_ownedChars = PlayerPrefs.GetInt("OwnedChars", 1);

    // 이번 판의 기록, 저장하지 않음
    public static int KillDinos;
    public static int KillHumans;
    public static int KillAnimals;
    public static int GetCoinCount;

    public static bool IsOwnedChar(int index)
    {
        return (m_ownedChars & (1 << index)) != 0;
    }

    public static void SetOwnedChar(int index)
    {
        m_ownedChars |= 1 << index;
    }

    public static void SaveData()
    {
        PlayerPrefs.SetInt("UserCoin", UserCoin);
        PlayerPrefs.SetInt("EquipmentChar", EquipmentChar);
        PlayerPrefs.SetInt("EquipmentItem", EquipmentItem);
        PlayerPrefs.SetInt("OwnedChars", m_ownedChars);
        PlayerPrefs.Save();
    }
}
