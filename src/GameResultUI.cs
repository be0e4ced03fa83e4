/*
 * Shows the stored kill counts and coins gained, each formatted by
 * GlobalVars.InsertCommaInNumeric, then adds the gained coins to the stored coin total.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameResultUI : MonoBehaviour
{
    [SerializeField]
    private Text m_killDinoText;
    [SerializeField]
    private Text m_killHumanText;
    [SerializeField]
    private Text m_killAnimalText;
    [SerializeField]
    private Text m_getCoinText;

    // UI 활성화 시 전송된 PlayerPrefsEx 값들을 출력
    public void SetText()
    {
        m_killDinoText.text = GlobalVars.InsertCommaInNumeric(PlayerPrefsEx.KillDinos);
        m_killHumanText.text = GlobalVars.InsertCommaInNumeric(PlayerPrefsEx.KillHumans);
        m_killAnimalText.text = GlobalVars.InsertCommaInNumeric(PlayerPrefsEx.KillAnimals);
        m_getCoinText.text = GlobalVars.InsertCommaInNumeric(PlayerPrefsEx.GetCoinCount);

        // The addition is not guarded, so each call to SetText credits GetCoinCount to UserCoin
        // once more.
        PlayerPrefsEx.UserCoin += PlayerPrefsEx.GetCoinCount;
    }
}
