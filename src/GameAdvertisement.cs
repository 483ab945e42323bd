using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows Unity Ads placements. Board calls ShowGameAd between games; both methods pass
/// HandleShowResult as the callback.
/// </summary>
public class GameAdvertisement : MonoBehaviour
{
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                break;

            case ShowResult.Skipped:
                break;

            case ShowResult.Failed:
                break;
        }
    }

    public void ShowEncourageAd()
    {
        // Does nothing unless the SDK is initialized and the "video" placement is loaded.
        if (Advertisement.isInitialized)
        {
            if (Advertisement.IsReady("video"))
            {
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show("video", options);
            }
        }
    }
    public void ShowGameAd()
    {
        // Only readiness is checked here. If no ad is loaded, the call silently shows nothing.
        if (Advertisement.IsReady("gameplayad"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("gameplayad", options);
        }
    }
}
