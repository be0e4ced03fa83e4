/*
 * Slides the title camera sideways between three x stops at constant speed, then tells the main
 * manager which menu to show. SetMoveTargetPos picks the stop and starts the move, and Update
 * advances it each frame until the camera arrives.
 */
using UnityEngine;

public class MainMoveCamera : MonoBehaviour {

    [SerializeField]
    public float m_moveSpeed;

    [SerializeField]
    public MainManager m_mainManager = null;

    [SerializeField]
    public ScreenFadeManager m_fadeManager = null;

    /// <summary>
    /// Indices 0, 1 and 2 are the unit shop, main menu and item shop stops; y and z stay at the
    /// camera's current values.
    /// </summary>
    private float[] m_targetPosX = new float[] { -32f, 0f, 32f };

    private bool m_isMoveCamera;

    private Vector3 m_targetPos;
    private Vector3 m_originPos;

    private int m_nowPosIndex;

    private float m_journeyLength;
    private float m_moveTime;

    // Use this for initialization
    void Start () {
        m_isMoveCamera = false;
        m_nowPosIndex = 1;
        m_moveTime = m_journeyLength = 0f;

        m_originPos = transform.position;
        m_targetPos = Vector3.zero;
	}

	// Update is called once per frame
	void Update () {
	    if(m_isMoveCamera) {
            MoveCamera();
        }
	}

    public void SetMoveTargetPos(MAIN_BUTTON_TYPE type) {
        if(type == MAIN_BUTTON_TYPE.Unit) {
            m_nowPosIndex = 0;
        }
        else if(type == MAIN_BUTTON_TYPE.Item) {
            m_nowPosIndex = 2;
        }
        else if(type == MAIN_BUTTON_TYPE.Close) {
            m_nowPosIndex = 1;
        }
        else {
            return;
        }

        m_targetPos = new Vector3(m_targetPosX[m_nowPosIndex], m_originPos.y, m_originPos.z);

        m_journeyLength = Vector3.Distance(m_originPos, m_targetPos);
        m_moveTime = 0f;

        m_isMoveCamera = true;
    }

    private void MoveCamera() {
        m_moveTime += Time.deltaTime;

        float distCovered = m_moveTime * m_moveSpeed;
        // Fraction of the trip done: at speed 64 from x 0 to x -32 the length is 32, so the move
        // ends after 0.5 seconds.
        float fracJourney = distCovered / m_journeyLength;

        if(fracJourney >= 1f) {
            m_isMoveCamera = false;
            m_moveTime = 0f;
            transform.position = m_targetPos;

            // The arrival point becomes the origin, so the next move starts from here.
            m_originPos = transform.position;

            m_mainManager.SetMenu(m_nowPosIndex);
        }
        else {
            transform.position = Vector3.Lerp(m_originPos, m_targetPos, fracJourney);
        }
    }
}
