/*
 * Stores an item's name, description and duration, set only by the three-argument constructor and
 * read through getters. The duration is also kept as a TimeSpan so GetTimeString can show it as
 * minutes and seconds.
 */
using UnityEngine;
using System;

// 아이템정보 클래스
// 아이템 이름, 설명, 지속 시간 등 정보관리
public class ItemInfo
{
    private string m_itemName;    // 아이템 이름
    private string m_itemDesc;     //아이템 설명
    private float m_useTime;     //지속시간
    private TimeSpan m_timeSet;

    /// <summary>
    /// Leaves the name and description null, so GetTimeString returns "00:00".
    /// </summary>
    public ItemInfo()
    {
    }
    public ItemInfo(string name, string desc, float second)
    {
        m_itemName = name;
        m_itemDesc = desc;
        m_useTime = second;
        m_timeSet = TimeSpan.FromSeconds(second);
    }

    public string ItemName
    {
        get
        {
            return m_itemName;
        }
    }
    public string ItemDesc
    {
        get
        {
            return m_itemDesc;
        }
    }

    public float UseTime
    {
        get
        {
            return m_useTime;
        }
    }

    public string GetTimeString()
    {
        // Uses only the minutes and seconds components, dropping hours: 75 seconds gives "01:15",
        // and 3700 seconds gives "01:40".
        return string.Format("{0:00}:{1:00}", m_timeSet.Minutes, m_timeSet.Seconds);
    }

    ~ItemInfo()
    {
    }

}
