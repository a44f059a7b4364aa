/*
 * Wraps Unity Ads calls and a connectivity probe. Each result is sent as a SendMessage to a tagged
 * object instead of being returned. Rewarded videos and the readiness check report to the object
 * tagged ControllerLivello. The probe coroutine reports to the object tagged Controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class GestoreAds : MonoBehaviour
{
    public string idRewardedAd;

    public void Start()
    {
        // Start overwrites any value set in the inspector, so the rewarded placement is always
        // this zone.
        idRewardedAd = "rewardedVideoZone";
    }

    public void ShowAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady(idRewardedAd))
        {
            // The callback is needed so that a completed video can grant the reward.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(idRewardedAd, options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a fully watched video grants the extra life; skipped and failed views do
            // nothing.
            case (ShowResult.Finished):
                GameObject.FindGameObjectWithTag("ControllerLivello").SendMessage("OneMoreLife");
                break;
            case (ShowResult.Skipped):
                break;
            case (ShowResult.Failed):
                break;
        }
    }

    public void ControllaSeRewardedPronto()
    {
        if (Advertisement.IsReady(idRewardedAd))
        {
            // Nothing is sent when the ad is not ready, so the receiver only ever hears the
            // positive case.
            GameObject.FindGameObjectWithTag("ControllerLivello").SendMessage("RewardedPronto");
        }
    }

	public void ConnessoUnityAds() {
		StartCoroutine(TestAdConnectionCoroutine());
	}

	IEnumerator TestAdConnectionCoroutine() {
		WWW www = new WWW("https://adserver.unityads.unity3d.com/");
		yield return www;
		// An empty response body, including one from a failed request, counts as no connection.
		if (string.IsNullOrEmpty(www.text)) {
			GameObject.FindGameObjectWithTag("Controller").SendMessage("NoConnection");
		} else {
			GameObject.FindGameObjectWithTag("Controller").SendMessage("YesConnection");
		}
	}
}
