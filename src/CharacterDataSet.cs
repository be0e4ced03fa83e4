/*
 * Builds the character list from three parallel arrays, pairing each name with the use count and
 * price at the same index, and empties the list when the object is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterDataSet : MonoBehaviour
{
    public List<CharacterInfo> m_charInfoList;
    private int[] m_characterPrice = { 0, 1000, 5000, 12000, 30000 };
    private int[] m_characterUseCount = { 0, 10, 8, 6, 5 };
    private string[] m_characterName = { "Raptor", "Zombie", "T-Rex", "Goat", "Mutation T-Rex" };

    public void CharacterInit()
    {
        m_charInfoList = new List<CharacterInfo>();
        // The loop is bounded by the name array, so the price and use-count arrays must be at
        // least as long.
        for (int i = 0; i < m_characterName.Length; i++)
        {
            CharacterInfo charInfo = new CharacterInfo(m_characterName[i], m_characterUseCount[i], m_characterPrice[i]);
            m_charInfoList.Add(charInfo);
        }
    }

    void OnDestroy()
    {
        m_charInfoList.Clear();
        m_charInfoList = null;
        System.GC.Collect();
    }
}
