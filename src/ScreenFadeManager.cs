using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades the whole view to black (m_screenFader over a black CanvasGroup) and then loads a scene.
/// </summary>
public class ScreenFadeManager : MonoBehaviour
{
    [SerializeField]
    private UIFader m_screenFader;      // 검은 화면의 페이드
    private bool m_isFading;            // 페이드 시작부터 씬 로드까지 true

    public bool GetIsFading()
    {
        return m_isFading;
    }

    public void FadeOut(string sceneName)
    {
        m_isFading = true;
        StartCoroutine(FadeAndLoad(sceneName));
    }

    private IEnumerator FadeAndLoad(string sceneName)
    {
        // 검은 화면의 알파가 1이 되면 씬 전환
        yield return StartCoroutine(m_screenFader.FadeIn());
        SceneManager.LoadScene(sceneName);
    }
}
