/*
 * Opens the help board when clicked. It shows the pressed sprite while held; on a completed click
 * it plays the sound through the main manager, shows and resets the board, and hides the main
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class HelpButton : MonoBehaviour {

    [SerializeField]
    public Sprite m_normalSprite = null;

    [SerializeField]
    public Sprite m_pressedSprite = null;

    [SerializeField]
    public HelpBoard m_helpBoard = null;

    [SerializeField]
    public GameObject m_mainPanel = null;

    [SerializeField]
    public MainManager m_manager = null;

    [SerializeField]
    public AudioClip m_btnSound;

    private Image m_imgButton;

    private AudioSource m_audio;

    private void Awake() {
        m_imgButton = GetComponent<Image>();
        m_audio = GetComponent<AudioSource>();
    }

    private void OnMouseDown() {
        m_imgButton.overrideSprite = m_pressedSprite;
    }

    /// <summary>
    /// Unity raises OnMouseUp even when the release lands off the button, so the normal sprite is
    /// restored here as well as on a real click.
    /// </summary>
    private void OnMouseUp() {
        m_imgButton.overrideSprite = m_normalSprite;
    }

    private void OnMouseUpAsButton() {
        m_imgButton.overrideSprite = m_normalSprite;
        m_manager.PlaySound(m_btnSound);

        m_helpBoard.gameObject.SetActive(true);
        m_helpBoard.Initialize();
        m_mainPanel.SetActive(false);
    }
}
