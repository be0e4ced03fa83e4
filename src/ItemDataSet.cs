/*
 * Builds the item list from three parallel arrays of names, descriptions and durations, one entry
 * per index, and empties it on destroy; the descriptions line up with the bonuses PlayerCharCtrl
 * applies for the same equipment index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDataSet : MonoBehaviour
{
    public List<ItemInfo> m_itemInfoList;
    private string[] m_itemNames = {
        "Frankenstein", //반창고 인형
        "Hat",          //모자
        "Dot Headband", //머리띠
        "Sunflower",    //비옷
        "Angel Ring",   //빛고리
        "Lightbulb",    //전구 모자
        "Crown",        //왕관
        "Horn"          //뿔 모자
    };

    private string[] m_itemDescriptions = {
        "Stamina 50% up\nfor 30 min",
        "Health 50% up\nfor 30 min",
        "Attack 20% up\nfor 20 min",
        "Evasion 20% up\nfor 15 min",
        "10 sec. invincible mode\nfor 15 min. with 20% chance.",
        "20% critical damage\nfor 15 min",
        "Obtain double gold\nfor 10 min",
        "Health 30%, Stamina 30%,\n Attack 20% Up for 10 min"
    };

    /// <summary>
    /// Durations are in seconds, in step with the descriptions: 1800 is 30 minutes and 600 is 10
    /// minutes.
    /// </summary>
    private float[] m_itemTimes = {
        1800, 1800, 1200, 900,  900,  900,  600,  600
        //반창고,모자,머리띠,비옷, 빛고리,전구,왕관, 뿔모자
    };

    public void ItemInit()
    {
        m_itemInfoList = new List<ItemInfo>();
        // The loop is bounded by the name array, so descriptions and times need at least as many
        // entries.
        for (int i = 0; i < m_itemNames.Length; i++)
        {
            ItemInfo itemInfo = new ItemInfo(m_itemNames[i], m_itemDescriptions[i], m_itemTimes[i]);
            m_itemInfoList.Add(itemInfo);
        }
    }

    void OnDestroy()
    {
        m_itemInfoList.Clear();
        m_itemInfoList = null;
        System.GC.Collect();
    }
}
