/*
 * Pages through a set of help panels one at a time and returns to the main panel on exit.
 * Initialize must run each time the board is opened, so that it starts again on the first page.
 * The next and previous buttons are shown or hidden at the ends, so navigation keeps the page
 * index inside the array.
 */
using UnityEngine;

public class HelpBoard : MonoBehaviour {

    [SerializeField]
    public GameObject[] m_helpPages;

    [SerializeField]
    public GameObject m_nextButton;

    [SerializeField]
    public GameObject m_prevButton;

    [SerializeField]
    public GameObject m_mainPanel;

    [SerializeField]
    public MainManager m_manager = null;

    [SerializeField]
    public AudioClip m_btnSound;

    private int m_nowPageIndex;

    public void Initialize() {
        m_nowPageIndex = 0;

        for(int i = 0; i < m_helpPages.Length; i++) {
            if(i == m_nowPageIndex) {
                m_helpPages[i].SetActive(true);
            }
            else {
                m_helpPages[i].SetActive(false);
            }
        }

        m_prevButton.SetActive(false);
        m_nextButton.SetActive(true);
    }

    /// <summary>
    /// The previous button appears when leaving page 0, and next is hidden on reaching the last
    /// page; with 3 pages, moving from index 1 to 2 hides next.
    /// </summary>
    public void MoveNextPage() {
        if(m_nowPageIndex == 0) {
            m_prevButton.SetActive(true);
        }

        m_helpPages[m_nowPageIndex].SetActive(false);
        m_nowPageIndex++;
        m_helpPages[m_nowPageIndex].SetActive(true);

        if(m_nowPageIndex == m_helpPages.Length - 1) {
            m_nextButton.SetActive(false);
        }
    }

    public void MovePrevPage() {
        if(m_nowPageIndex == m_helpPages.Length - 1) {
            m_nextButton.SetActive(true);
        }

        m_helpPages[m_nowPageIndex].SetActive(false);
        m_nowPageIndex--;
        m_helpPages[m_nowPageIndex].SetActive(true);

        if(m_nowPageIndex == 0) {
            m_prevButton.SetActive(false);
        }
    }

    public void ExitBoard() {
        m_mainPanel.SetActive(true);
        m_manager.PlaySound(m_btnSound);

        // DisableObject
        this.gameObject.SetActive(false);
    }
}
