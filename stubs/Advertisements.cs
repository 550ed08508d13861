// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service not rebuilt: an ad is loaded
// unless a test sets the flag false, and showing one finishes at once.
using System;

namespace UnityEngine.Advertisements;

public enum ShowResult { Failed, Skipped, Finished }

public class ShowOptions { public Action<ShowResult> resultCallback; }

public static class Advertisement
{
    public static bool loaded = true;

    public static bool IsReady() => loaded;
    /// <summary>
    /// The placement is ignored here; Unity Ads checks that one placement.
    /// </summary>
    public static bool IsReady(string placementId) => loaded;
    public static void Show(string placementId) => Debug.Log("ad: " + placementId);

    public static void Show(string placementId, ShowOptions showOptions)
    {
        Show(placementId);
        showOptions.resultCallback(ShowResult.Finished);
    }
}
