/*
 * Draws full-screen overlays after the camera renders: a damage image that fades out on each hit,
 * and a hunger image shown while the player is hungry. Player events drive both through handlers
 * subscribed while the component is enabled, and the two flags plus the fade coroutine are the
 * state OnPostRender reads.
 */
using UnityEngine;
using System.Collections;

public class PlayerDamageEffect : MonoBehaviour
{
    [SerializeField]
    private Material m_fadeMaterial;
    [SerializeField]
    private Sprite m_damageSprite;
    [SerializeField]
    private Sprite m_hungrySprite;
    [SerializeField]
    private float m_fadeTime;

    private Coroutine m_effectFading = null;
    private Texture2D m_damageTx;
    private Texture2D m_hungryTx;
    private bool m_isFading = false;
    private bool m_isHungry = false;

    void Awake()
    {
        m_fadeMaterial.color = Color.white;
        m_damageTx = Utility.TextureFromSprite(m_damageSprite);
        m_hungryTx = Utility.TextureFromSprite(m_hungrySprite);
    }

    void OnEnable()
    {
        PlayerCharCtrl.OnShowDamageEffect += HandleShowDamageEffect;
        PlayerCharCtrl.OnPlayerHungry += HandleHungry;
        PlayerCharCtrl.OnPlayerDie += HandleGameOver;
    }
    void OnDisable()
    {
        PlayerCharCtrl.OnShowDamageEffect -= HandleShowDamageEffect;
        PlayerCharCtrl.OnPlayerHungry -= HandleHungry;
        PlayerCharCtrl.OnPlayerDie -= HandleGameOver;
    }

    private void HandleShowDamageEffect()
    {
        // A new hit restarts the fade from full opacity rather than leaving two fades to set the
        // material colour.
        if (m_effectFading != null)
        {
            StopCoroutine(m_effectFading);
            m_effectFading = null;
        }
        m_isFading = true;
        m_fadeMaterial.color = Color.white;
        m_effectFading = StartCoroutine(EffectFading());
    }
    private void HandleHungry(bool hungry)
    {
        m_isHungry = hungry;
        return;
    }
    private void HandleGameOver()
    {
        // Death hides the hunger overlay even though no hunger-ended event arrives.
        m_isHungry = false;
        return;
    }

    private IEnumerator EffectFading()
    {
        float elapsedTime = 0.0f;
        Color nowFadeColor = Color.white;
        // Alpha falls linearly from 1 to 0: with m_fadeTime 0.5, after 0.25 seconds alpha is 0.5.
        while (elapsedTime < m_fadeTime)
        {
            yield return new WaitForEndOfFrame();
            elapsedTime += Time.deltaTime;

            nowFadeColor.a = 1.0f - Mathf.Clamp01(elapsedTime / m_fadeTime);
            m_fadeMaterial.color = nowFadeColor;
        }

        nowFadeColor.a = 0;
        m_fadeMaterial.color = nowFadeColor;
        m_isFading = false;
    }

    void OnPostRender()
    {
        if (m_isFading)
        {
            m_fadeMaterial.SetPass(0);
            GL.PushMatrix();
            GL.LoadOrtho();
            // The rect spans 0 to 1 because GL.LoadOrtho maps the screen to that range, so the
            // texture covers the whole view, tinted by the fading material.
            Graphics.DrawTexture(new Rect(0, 0, 1, 1), m_damageTx, m_fadeMaterial);
            GL.End();
            GL.PopMatrix();
        }

        if (m_isHungry)
        {
            m_fadeMaterial.SetPass(0);
            GL.PushMatrix();
            GL.LoadOrtho();
            // No material is passed here, so the hunger image is not faded.
            Graphics.DrawTexture(new Rect(0, 0, 1, 1), m_hungryTx);
            GL.End();
            GL.PopMatrix();
        }
    }
}
