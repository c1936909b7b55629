/*
 * Starts the Heyzap and StartApp ad SDKs on Awake, loads a StartApp ad and shows its splash on
 * Start, and offers methods that UI events call to show a Unity ad or a Heyzap interstitial.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Heyzap;
using StartApp;

public class AdsManager : MonoBehaviour
{
    public int reklamSayac = 1;

    void Awake()
    {
        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
        StartAppWrapper.init();
        StartAppWrapper.loadAd();

    }
    void Start()
    {
        StartAppWrapper.showSplash();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowUnityAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }

    }

    public void Banner()
    {
    }

    public void Inter()
    {
        HZInterstitialAd.Show();
    }

    public void ChangeSpinInter()
    {
        // The counter starts at 1, so the first interstitial comes on the fourth call (value 5),
        // then on every fifth call after it (10, 15, …).
        reklamSayac++;
        Debug.Log(reklamSayac);
        if(reklamSayac % 5==0)
        {
            HZInterstitialAd.Show();
        }
    }
}
