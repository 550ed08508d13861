/*
 * Persistent singleton that wraps Unity Ads. ShowAd shows the banner placement when ads are ready.
 * ShowRewardedAd plays the rewardedVideo placement and resumes the run through GameManager only
 * when the viewer finishes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
   public static AdManager instance;

    // Start is called before the first frame update
    void Start()
    {
        // The first instance is kept across scene loads; any later copy destroys its own object so
        // a single AdManager remains.
        if(instance == null)
        {
            instance = this;
        }else if(instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    IEnumerator Show()
    {
        
        yield return new WaitForSeconds(1f);
    }

    public bool ShowAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show("banner");
            return true;
        }
        
        Debug.LogWarning("Not Ready ");
        return false;
    }

    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a completed view restores the game; skipped or failed views leave the game-over
            // screen as it is.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                GameManager.instance.ResumeGame();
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
