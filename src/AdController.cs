/*
 * Shows an ad only once enough real time has passed: Update adds unscaled seconds to delay, and
 * showAd compares it with maxDelay.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class AdController : MonoBehaviour {

    public float delay;
    public float maxDelay = 60;
    public float lastRequest;
    public GameObject playBtn;
    public static AdController _this;

    void Awake()
    {
        _this = this;
    }
	
	// Update is called once per frame
	void Update () {
        delay += Time.unscaledDeltaTime;
	}

    public void showAd()
    {        
        // Only a finished ad resets delay, through UnityAdsHelper.HandleShowResult, so after a
        // skipped or failed ad this check stays open.
        if (delay > maxDelay)
        {            
            if(UnityAdsHelper.isReady()){
                playBtn.GetComponent<Button>().enabled = false;
                playBtn.GetComponent<CanvasGroup>().alpha = 0.8f;
                playBtn.GetComponent<Image>().enabled = false;
                UnityAdsHelper.ShowAd();
            }
        }
    }
}
