/*
 * Drives the title scene's menus. Button presses arrive in OnMenuButtonClick, which hides the
 * current canvas and then either starts the scene fade or sends the camera toward a shop. The
 * camera calls SetMenu on arrival to show the canvas for its new position. Menu indices 0, 1 and 2
 * match the camera's left, middle and right stops, with 1 as the main menu. Data is saved when a
 * shop closes and when the app quits.
 */
using UnityEngine;
using UnityEngine.UI;

public enum MAIN_BUTTON_TYPE
{
    Start,
    Unit,
    Item,
    Close,
    Exit
}

public class MainManager : MonoBehaviour {

    [SerializeField]
    public MainMoveCamera m_cardboardCamera = null;

    [SerializeField]
    public ScreenFadeManager m_fadeManager = null;

    [SerializeField]
    public GameObject[] m_canvasMenus;

    [SerializeField]
    public ShopList m_unitShop = null;

    [SerializeField]
    public ShopList m_itemShop = null;

    [SerializeField]
    public MainDinoList m_mainDino = null;

    [SerializeField]
    public Text m_coinText = null;

    private int m_nowMenuIndex;

    private ShopType m_nowShopList;

    [SerializeField]
    private AudioClip m_buttonSound;

    private AudioSource m_audio;

    void Awake() {
        m_audio = GetComponent<AudioSource>();
		// Starts on the middle menu, the same index the camera starts at.
		m_nowMenuIndex = 1;

        GlobalVars.ClearRunState();
    }

    private void OnApplicationQuit() {
        PlayerPrefsEx.SaveData();
    }

    void Update() {
        if(Input.GetKeyDown(KeyCode.Escape)) {
            // Escape acts as Close from either shop and does nothing on the main menu.
            if(m_nowMenuIndex != 1) {
                OnMenuButtonClick(MAIN_BUTTON_TYPE.Close);
            }
        }

        if(m_nowMenuIndex == 1) {
            m_coinText.text = GlobalVars.InsertCommaInNumeric(PlayerPrefsEx.UserCoin);
        }
    }

    public void OnMenuButtonClick(MAIN_BUTTON_TYPE buttonType) {
        // Input during a fade is dropped before any sound or menu change.
        if(m_fadeManager.GetIsFading()) {
            return;
        }

        m_audio.clip = m_buttonSound;
        m_audio.Play();

        // The old canvas is hidden right away, but the next one appears only when SetMenu runs
        // after the camera stops, so no menu shows while it moves.
        m_canvasMenus[m_nowMenuIndex].SetActive(false);

        switch(buttonType) {
            case MAIN_BUTTON_TYPE.Start :
                m_cardboardCamera.m_fadeManager.FadeOut("Scene01");
                break;
            case MAIN_BUTTON_TYPE.Unit :
            case MAIN_BUTTON_TYPE.Item:
                m_cardboardCamera.SetMoveTargetPos(buttonType);

                if(buttonType == MAIN_BUTTON_TYPE.Unit) {
                    m_unitShop.Initialize();
                    
                }
                else {
                    m_itemShop.Initialize();
                }

                m_nowShopList = (buttonType == MAIN_BUTTON_TYPE.Unit) ? ShopType.UNIT : ShopType.ITEM;
                break;
            case MAIN_BUTTON_TYPE.Close :
                m_cardboardCamera.SetMoveTargetPos(buttonType);

                m_mainDino.SetEquipDino();

                // Only the shop last opened is disabled, as recorded in m_nowShopList.
                if(m_nowShopList == ShopType.UNIT) {
                    m_unitShop.DisableObject();
                }
                else {
                    m_itemShop.DisableObject();
                }
                PlayerPrefsEx.SaveData();
                break;
            case MAIN_BUTTON_TYPE.Exit:
                Application.Quit();
                break;
        }
    }

    public void SetMenu(int num) {
        m_nowMenuIndex = num;
        m_canvasMenus[m_nowMenuIndex].SetActive(true);
    }

    public void PlaySound(AudioClip clip) {
        // A null clip falls back to the default button sound.
        if(clip != null) {
            m_audio.clip = clip;
        }
        else {
            m_audio.clip = m_buttonSound;
        }

        m_audio.Play();
    }
}
