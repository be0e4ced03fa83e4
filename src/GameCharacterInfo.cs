/*
 * Serializable set of per-character stats that Unity can show and save in the inspector; it holds
 * values only and has no behavior.
 */
using UnityEngine;

[System.Serializable]
public class GameCharacterInfo {
    [SerializeField]
    public string m_charName = string.Empty;

    [SerializeField]
    public int m_health;
    [SerializeField]
    public float m_stemina;
    [SerializeField]
    public int m_attackVal;
    [SerializeField]
    public float m_attackDelay;
    [SerializeField]
    public float m_attackRange;
    [SerializeField]
    public float m_moveSpeed;
}
