using UnityEngine;

// 캐릭터 정보 클래스
// 캐릭터 가격, 이름 등 스크립트에서 사용할 변수들을 여기에 정의해주세요
public class CharacterInfo
{
    private string m_charName;  // 캐릭터 이름
    private int m_useCount;// 캐릭터마다 가지고 있으면 사용하는 미사일 갯수
    private int m_charPrice;    // 캐릭터의 가격

    /// <summary>
    /// Leaves name null, count and price zero until SetCharInfo runs.
    /// </summary>
    public CharacterInfo()
    {
    }

    public string CharName
    {
        get
        {
            return m_charName;
        }
    }

    public int UseCount
    {
        get
        {
            return m_useCount;
        }
    }

    public int CharPrice
    {
        get
        {
            return m_charPrice;
        }   
    }


    public CharacterInfo(string name, int count, int price)
    {
        m_charName = name;
        m_useCount = count;
        m_charPrice = price;       
    }

    ~CharacterInfo()
    {
    }


    /// <summary>
    /// Overwrites all three values at once; with read-only properties this is the only
    /// post-construction update.
    /// </summary>
    public void SetCharInfo(string name , int count , int price)
    {
        m_charName = name;
        m_useCount = count;
        m_charPrice = price;
    }

   
}
