// Stand-in for the ad service, which can't be had here: an ad that is asked for is printed once, by
// kind, and its flag cleared. No ad is shown.
using UnityEngine;

public class AdsCaller : MonoBehaviour
{
    public static bool showVideo;
    public static bool showInterstitial;

    void Update()
    {
        if (showVideo)
        {
            showVideo = false;
            print("Ad: video");
        }
        if (showInterstitial)
        {
            showInterstitial = false;
            print("Ad: interstitial");
        }
    }
}
