/*
 * Plays the rewarded video ad if that placement is ready and does nothing otherwise; the result
 * callback only logs whether the ad finished, was skipped or failed.
 */
using UnityEngine; 
using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour {
    public void ShowRewardedAd() {
        if (Advertisement.IsReady("rewardedVideo")) {
            // The ads library calls HandleShowResult when playback ends.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result) {
        switch (result) {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
