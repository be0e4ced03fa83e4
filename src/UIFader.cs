using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Fades a list of canvas groups together; a range fade finishes only when every group in it has
/// reached the target alpha.
/// </summary>
public class UIFader : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup[] m_groupToFade;    // 페이드 인 아웃할 오브젝트들
    [SerializeField]
    private float m_fadeSpeed = 1f;         // 알파 값이 조정될 속력
    private bool m_fading;                  // 페이드중인지를 판단하는 변수

    // 알파 값이 1이되면 FadeInComplete
    public event Action OnFadeInComplete;

    // 알파 값이 0이되면 FadeOutComplete
    public event Action OnFadeOutComplete;

    // 페이드가 진행중인지 외부판단 프로퍼티
    public bool IsFading{
        get { return m_fading; }
    }

    // 시각적으로 보이는지 아닌지 외부판단 프로퍼티
    public bool Visible { get; private set; }

    // 페이드가 진행중이면 기다렸다가 페이드 수행
    public IEnumerator WaitForFadeIn()
    {
        // Waits for any running fade to end instead of interrupting it.
        while (m_fading)
            yield return null;

        yield return StartCoroutine(FadeIn());
    }

    // 중복방지와 페이드 수행
    public IEnumerator InteruptAndFadeIn()
    {
        // Stops every coroutine on this fader, including other fades and any wait loops started
        // from it.
        StopAllCoroutines();
        yield return StartCoroutine(FadeIn());
    }

    // 페이드가 없을 때 페이드 수행
    public IEnumerator CheckAndFadeIn()
    {
        // Does nothing at all if a fade is already running.
        if (!m_fading)
            yield return StartCoroutine(FadeIn());
    }

    // 인덱스 번호에 해당하는 그룹 페이드 수행
    public IEnumerator SelectFadeIn(int num)
    {
        StopAllCoroutines();

        yield return StartCoroutine(FadeIn(num));
    }

    // startIndex와 endIndex 사이에 포함된 인덱스의 그룹들 페이드 수행
    public IEnumerator RangeSelectAndFadeIn(int startIndex, int endIndex)
    {
        StopAllCoroutines();

        yield return StartCoroutine(FadeIn(startIndex, endIndex));
    }

    // 전체 그룹에 페이드 수행
    public IEnumerator FadeIn()
    {
        yield return StartCoroutine(FadeIn(0, m_groupToFade.Length));
    }

    // 인덱스 번호에 해당하는 그룹 페이드 수행
    public IEnumerator FadeIn(int num)
    {
        // An index past the end waits one frame and fades nothing; negative indices are not
        // checked.
        if (num < m_groupToFade.Length)
        {
            yield return StartCoroutine(FadeIn(num, num + 1));
        }
        else
        {
            yield return null;
        }
    }

    // startIndex와 endIndex 사이에 포함된 인덱스의 그룹들 페이드 수행
    public IEnumerator FadeIn(int startIndex, int endIndex)
    {
        // m_fading is only cleared at the end, so a fade stopped by StopAllCoroutines leaves it
        // true until another fade completes.
        m_fading = true;

        float lowestAlpha;
        
        // lowestAlpha가 1보다 작을 때 까지 (lowestAlpha가 1보다 크거나  1일때)까지
        // 순회하면서 그룹의 수만큼 페이드 인
        do
        {
            lowestAlpha = 1f;

            // An empty range yields one frame and then completes, because lowestAlpha stays 1.
            for (int i = startIndex; i < endIndex; i++)
            {
                m_groupToFade[i].alpha += m_fadeSpeed * Time.deltaTime;

                if (m_groupToFade[i].alpha < lowestAlpha)
                    lowestAlpha = m_groupToFade[i].alpha;
            }

            yield return null;
        }
        while (lowestAlpha < 1f);

        // The event fires before Visible is set, so handlers still see the old value.
        if( OnFadeInComplete != null )
        {
            OnFadeInComplete();
        }

        m_fading = false;
        Visible = true;
    }

    // 페이드가 진행중이면 기다렸다가 페이드 아웃 수행
    public IEnumerator WaitForFadeOut()
    {
        while (m_fading)
            yield return null;

        yield return StartCoroutine(FadeOut());
    }

    // 중복방지와 페이드 아웃 수행
    public IEnumerator InteruptAndFadeOut()
    {
        StopAllCoroutines();
        yield return StartCoroutine(FadeOut());
    }

    // 페이드가 없을 때 페이드 아웃 수행
    public IEnumerator CheckAndFadeOut()
    {
        if (!m_fading)
            yield return StartCoroutine(FadeOut());
    }

    // 인덱스 번호에 해당하는 그룹 페이드 아웃 수행
    public IEnumerator SelectFadeOut(int num)
    {
        StopAllCoroutines();

        yield return StartCoroutine(FadeOut(num));
    }

    // startIndex와 endIndex 사이에 포함된 인덱스의 그룹들 페이드 아웃 수행
    public IEnumerator RangeSelectAndFadeOut(int startIndex, int endIndex)
    {
        StopAllCoroutines();

        yield return StartCoroutine(FadeOut(startIndex, endIndex));
    }

    // 전체 그룹에 페이드 아웃 수행
    public IEnumerator FadeOut()
    {
        yield return StartCoroutine(FadeOut(0, m_groupToFade.Length));
    }

    // 인덱스 번호에 해당하는 그룹 페이드 아웃 수행
    public IEnumerator FadeOut(int num)
    {
        if (num < m_groupToFade.Length)
        {
            yield return StartCoroutine(FadeOut(num, num + 1));
        }
        else
        {
            yield return null;
        }
    }

    // startIndex와 endIndex 사이에 포함된 인덱스의 그룹들 페이드 아웃 수행
    public IEnumerator FadeOut(int startIndex, int endIndex)
    {
        m_fading = true;

        float highestAlpha;

        // highestAlpha가 0보다 클 때 까지 (highestAlpha가 0보다 작거나 0일 때) 까지
        // 순회하면서 그룹의 수만큼 페이드 아웃
        do
        {
            highestAlpha = 0f;

            for (int i = startIndex; i < endIndex; i++)
            {
                m_groupToFade[i].alpha -= m_fadeSpeed * Time.deltaTime;

                if (m_groupToFade[i].alpha > highestAlpha)
                    highestAlpha = m_groupToFade[i].alpha;
            }

            yield return null;
        }
        while (highestAlpha > 0f);

        if (OnFadeOutComplete != null)
        {
            OnFadeOutComplete();
        }

        m_fading = false;
        Visible = false;
    }

    // 모든 그룹을 페이드 인 완료 상태로 설정
    public void SetVisible()
    {
        for (int i = 0; i < m_groupToFade.Length; i++)
        {
            m_groupToFade[i].alpha = 1f;
        }

        Visible = true;
    }

    // 모든 그룹을 페이드 아웃 완료 상태로 설정
    public void SetInvisible()
    {
        for(int i = 0; i < m_groupToFade.Length; i++)
        {
            m_groupToFade[i].alpha = 0f;
        }

        Visible = false;
    }

    // 외부에서 페이드 인, 아웃을 시키는 그룹들의 수를 반환
    public int GetGroupLength()
    {
        return m_groupToFade.Length;
    }
}
