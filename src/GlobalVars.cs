/*
 * Static state shared across scenes: the current scene and portal, the health and stamina carried
 * through a warp, and whether a run is in progress, plus helpers that format numbers with
 * thousands separators and seconds as minutes and seconds.
 */
using UnityEngine;
using System;

public class GlobalVars : MonoBehaviour
{
    // +1 for each to choosing array. (stage 1 ~ 15) in [0, -1] random, last scene index 15.
    public static int[] _warpData = new int[16] { 0, 0, 0, 21, 14, 43, 32, 0, 41, 23, 0, 0, 31, 0, 22, 0 };
    public static int currScene = 1;
    public static int currPortal = 0;    // 0 ~ 30 choose portal that random array warpdata.

    public static int CurrHealth = 0;
    public static float CurrStemina = 0;

    public static bool PlayingGame = false;

    // 새 판: 첫 스테이지, 기본 시작 위치, 이번 판의 기록 초기화
    public static void ClearRunState()
    {
        CurrHealth = 0;
        CurrStemina = 0f;
        PlayingGame = false;
        currScene = 1;
        currPortal = 0;

        // The per-run kill and coin counters kept in PlayerPrefsEx are cleared too, so a new run
        // counts from zero.
        PlayerPrefsEx.KillAnimals = PlayerPrefsEx.KillHumans = PlayerPrefsEx.KillDinos = PlayerPrefsEx.GetCoinCount = 0;
    }

    public static string InsertCommaInNumeric(string numText)
    {
        if (numText.Length < 4)
        {
            return numText;
        }

        string forward = string.Empty;

        int count = 0;
        // Walks the digits from the right, adding a comma after every third one unless it is the
        // leftmost, then reverses the result: "1234567" builds "765,432,1" and returns
        // "1,234,567".
        for (int i = numText.Length - 1; i >= 0; i--)
        {
            forward += numText[i];
            count++;
            if (count >= 3 && i > 0)
            {
                forward += ",";
                count = 0;
            }
        }

        string reverse = string.Empty;
        for (int i = forward.Length - 1; i >= 0; i--)
        {
            reverse += forward[i];
        }

        return reverse;
    }

    public static string InsertCommaInNumeric(int numeric)
    {
        return InsertCommaInNumeric(numeric.ToString());
    }

    public static string TimeString(float seconds)
    {
        TimeSpan timeSpan = TimeSpan.FromSeconds(seconds);

        // Only the minutes and seconds parts are shown, so hours drop out: 3725 seconds gives
        // "02:05".
        string text = string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
        return text;
    }
}
