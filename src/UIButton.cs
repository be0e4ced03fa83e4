/*
 * Generic menu button that shows a pressed sprite while held and, on a completed click, passes its
 * configured button type to MainManager.OnMenuButtonClick. Main menu buttons also slide to x 0 on
 * their anchor while pressed and return to their stored position on release.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButton : MonoBehaviour {

    [SerializeField]
    public MainManager m_mainManager = null;

    [SerializeField]
    public MAIN_BUTTON_TYPE m_buttonType;

    [SerializeField]
    public Sprite m_normalSprite = null;

    [SerializeField]
    public Sprite m_pressedSprite = null;

    [SerializeField]
    public bool m_isMainMenuButton = false;

    private Image m_imgButton;

    private RectTransform m_imageRect;

    private Vector2 m_originPos;

	// Use this for initialization
	void Awake () {
        m_imgButton = GetComponent<Image>();
        m_imageRect = GetComponent<RectTransform>();

        // Saved once so that every release can restore the resting position after the press shift.
        m_originPos = m_imageRect.anchoredPosition;
	}
	
	private void OnMouseDown() {
        if(m_isMainMenuButton) {
            m_imageRect.anchoredPosition = new Vector2(0f, m_imageRect.anchoredPosition.y);
        }
        m_imgButton.overrideSprite = m_pressedSprite;
	}

    private void OnMouseUp() {
        if(m_isMainMenuButton) {
            m_imageRect.anchoredPosition = m_originPos;
        }
        m_imgButton.overrideSprite = m_normalSprite;
    }

    private void OnMouseUpAsButton() {
        if(m_isMainMenuButton) {
            m_imageRect.anchoredPosition = m_originPos;
        }
        m_imgButton.overrideSprite = m_normalSprite;

        m_mainManager.OnMenuButtonClick(m_buttonType);
    }
}
