/*
 * Base for characters that move, take damage and attack through a forward raycast; subclasses
 * supply the four abstract behaviours, and the shared helper turns a direction into a hit test.
 */
using UnityEngine;

public abstract class CharObject : MonoBehaviour
{
    [SerializeField]
    protected GameCharacterInfo m_charInfo;
    [SerializeField]
    protected MoveController m_moveController;
    [SerializeField]
    protected Animator m_avatar;
    [SerializeField]
    protected Transform m_rayStartPos;
    [SerializeField]
    protected LayerMask m_inclusionLayer;

    protected int m_nowHealth;
    protected int m_maxHealth;
    protected float m_nowStemina;
    protected float m_maxStemina;

    public abstract void Initialize();
    public abstract void Move();
    public abstract void OnDamage(int damage);
    public abstract void Attack(RaycastHit hit);

    /// <summary>
    /// Casts from m_rayStartPos along direction, up to m_charInfo.m_attackRange and against
    /// m_inclusionLayer only; the optional debug line is drawn with the same length.
    /// </summary>
    protected bool CheckRayCastHit(Vector3 direction, out RaycastHit hit, bool isShowRay = false)
    {
        Ray ray = new Ray(m_rayStartPos.position, direction);
        if (isShowRay)
        {
            Debug.DrawRay(m_rayStartPos.position, direction * m_charInfo.m_attackRange, Color.red);
        }

        return Physics.Raycast(ray, out hit, m_charInfo.m_attackRange, m_inclusionLayer);
    }
}
