/*
 * Links the player to the UI: filling the start slider begins the game and the coin counter is
 * refreshed every frame. On death it shows results, plays the game-over sound, fades the unit UI
 * and then hides the dummy; once the death camera has risen, it places the result panel and fades
 * it in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PlayerUIController : MonoBehaviour
{
    [SerializeField]
    private PlayerCharCtrl m_player;
    [SerializeField]
    private SelectionSlider m_startSlider;
    [SerializeField]
    private GameObject m_playerDummy;
    [SerializeField]
    private UIFader m_unitUIFader;
    [SerializeField]
    private UIFader m_gameOverResultFader;
    [SerializeField]
    private GameResultUI m_gameResultUI;
    [SerializeField]
    private AudioClip m_gameOverSound;
    [SerializeField]
    private Text m_coinText;

    private AudioSource m_source;

    void Awake()
    {
        m_source = GetComponent<AudioSource>();
    }

    void Update()
    {
        m_coinText.text = GlobalVars.InsertCommaInNumeric(PlayerPrefsEx.GetCoinCount);
    }

    void OnEnable()
    {
        m_startSlider.OnBarFilled += HandleGameStart;
        PlayerCharCtrl.OnPlayerDie += HandleGameOver;
        PlayerCharCtrl.OnCameraUp += HandleArriveCamera;
    }
    void OnDisable()
    {
        m_startSlider.OnBarFilled -= HandleGameStart;
        PlayerCharCtrl.OnPlayerDie -= HandleGameOver;
        PlayerCharCtrl.OnCameraUp -= HandleArriveCamera;
    }

    #region Event Handler

    private void HandleGameStart()
    {
        m_player.GameStart();
    }
    private void HandleGameOver()
    {
        m_gameResultUI.SetText();
        m_source.clip = m_gameOverSound;
        m_source.Play();

        StartCoroutine(m_unitUIFader.InteruptAndFadeOut());
        StartCoroutine(DisableDummyObject());
    }

    private IEnumerator DisableDummyObject()
    {
        yield return new WaitForEndOfFrame();
        // After one frame end, polls each frame until the unit UI fader stops fading, and only
        // then hides the dummy.
        while (m_unitUIFader.IsFading)
        {
            yield return null;
        }
        m_playerDummy.SetActive(false);
    }

    private void HandleArriveCamera()
    {
        Vector3 lookAtDirection = Camera.main.transform.forward;
        // x comes from the camera's forward, z is snapped to +1 or -1 and y is dropped: forward
        // (0.6, -0.8, -0.2) gives (0.6, 0, -1). The vector is not normalized, so the panel sits
        // slightly more than 1 unit away when x is non-zero.
        Vector3 direction = new Vector3(lookAtDirection.x, 0, lookAtDirection.z >= 0 ? 1 : -1);
        Vector3 fadePos = transform.position + direction * 1f;
        // The panel keeps its own height; only x and z follow the camera.
        m_gameOverResultFader.transform.position = new Vector3(fadePos.x, m_gameOverResultFader.transform.position.y, fadePos.z);
        m_gameOverResultFader.transform.rotation = Quaternion.LookRotation(direction);

        StartCoroutine(m_gameOverResultFader.WaitForFadeIn());
    }
    #endregion
}
