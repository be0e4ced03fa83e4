using UnityEngine;

// 몬스터가 생성될 영역 (오브젝트 위치가 중심인 박스)
public class RespawnArea : MonoBehaviour
{
    [SerializeField]
    private Vector3 m_areaSize;         // 영역의 크기
    private Vector3 m_center;

    public void InitializeArea()
    {
        m_center = transform.position;
    }

    // 영역 안의 임의의 위치, 높이는 영역의 높이
    public Vector3 GetRandomTargetPos()
    {
        float x = Random.Range(-m_areaSize.x, m_areaSize.x) * 0.5f;
        float z = Random.Range(-m_areaSize.z, m_areaSize.z) * 0.5f;
        return new Vector3(m_center.x + x, m_center.y, m_center.z + z);
    }
}
