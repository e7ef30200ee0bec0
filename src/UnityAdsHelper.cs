using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Utility class for helping to make showing UnityAds easier.
/// Requires that Advertisement.Initialize has already been called.
/// </summary>
public class UnityAdsHelper : MonoBehaviour {
	
    protected void Awake()
    {
    }

    /// <summary>
    /// Checks if an ad in the specified placement zone is loaded and ready to be shown.
    /// </summary>
    /// <param name="zone">The placement zone in which the ad would be shown</param>
    public static bool isReady(string zone = null)
    {
        // An empty string is turned into null so the default placement is used.
        if (string.IsNullOrEmpty(zone))
        {
            zone = null;
        }

        return Advertisement.IsReady(zone);
    }

    /// <summary>
    /// Shows an ad in the given placement zone specified.
    /// If none is specified, uses the default ad.
    /// </summary>
    /// <param name="zone">The placement zone in which the ad will be shown.</param>
    public static bool ShowAd(string zone = null, bool pauseGameDuringAd = true)
    {
        if (string.IsNullOrEmpty(zone))
        {
            zone = null;
        }
        

        // check if the ad is ready to be shown in the given zone first
        if (Advertisement.IsReady(zone))
        {
            // create the options for passing into the show method
            ShowOptions options = new ShowOptions() { resultCallback = HandleShowResult };
            

            // call the show method with the options and zone passed in
            Advertisement.Show(zone, options);

            return true;
        }
        else
        {
            // A null zone is logged as "default".
            Debug.LogWarning(string.Format("The ad placement zone ({0}) is not ready. Unable to show ad.", zone == null ? "default" : zone));
        }

        return false;
    }

    /// <summary>
    /// Option callback method for asynchronously handling the results of when a video completed or failed.
    /// </summary>
    public static void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                AdController._this.delay = 0;
                staticGameSettings._this.changeMoney(20);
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
