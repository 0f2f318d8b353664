using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class Ads : MonoBehaviour
{
#region Google
    /// <summary>
    /// Each ad view field holds the latest object; the Request methods destroy the previous one
    /// before replacing it.
    /// </summary>
    private BannerView bannerView; 
    private InterstitialAd interstitial;
    private NativeExpressAdView nativeExpressAdView;
    private RewardBasedVideoAd rewardBasedVideo;
    private string gameID = "YOUR_UNITY_ADS_GAME_ID";
    /// <summary>
    /// Set by the first instance in Start; any later instance removes itself.
    /// </summary>
    public static Ads main;
    /// <summary>
    /// Hint count read from PlayerPrefs when a rewarded ad is shown. Reward handlers add a hint
    /// only if the stored count still equals it, so repeated reward events for one showing add at
    /// most one hint.
    /// </summary>
    private int lastHint;
    /// <summary>
    /// Copied every 0.1 s from the AdMob rewarded video by CheckRewardVideo, so other code can read
    /// it without a reference.
    /// </summary>
    public static bool rewarvideoIsReady;
	public static string OutputMessage
		{
			set {outputMessage = value ;}
		}
	private static string outputMessage = string.Empty;
    /// <summary>
    /// Read when an ad closes or finishes: 0, 1 and 2 pick an action, and the handler then sets
    /// 100, which matches no case, so the action runs once. For 0, a rewarded close or Unity Ads
    /// finish cancels the invite through Points, while an interstitial close calls
    /// LoadIsDone(true).
    /// </summary>
    public static byte todo = 0;

	
	
    /// <summary>
    /// False only when the PlayerPrefs key holds exactly the compared string. It gates banner,
    /// interstitial and native express requests, but not rewarded video.
    /// </summary>
    private bool ableAds;
    public void Start()
    {
        if (PlayerPrefs.HasKey("NoneAds1234444"))
        {
            if (PlayerPrefs.GetString("NoneAds1234444") == "noads44441111")
            {
                ableAds = false;
            }
            else
            {
                ableAds = true;
            }
        }
        else
        {
            ableAds = true;
        }
        // Unity's bool conversion treats a destroyed main as false, so a new instance can take the
        // slot. Destroy(this) removes only this component, and the return keeps a duplicate from
        // initializing the SDK and attaching rewarded handlers twice.
        if (main)
        {
            if (main != this)
            {
                Destroy(this);
                return;
            }
        }
        else
        {
            main = this;
        }
        string appId = "YOUR_ADMOB_APP_ID";
        MobileAds.Initialize(appId);
        // RewardBasedVideoAd.Instance is shared, which is why only the surviving instance attaches
        // its handlers here.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        RequestBanner();
        //// Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        //// Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        //// Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        //// Called when the ad starts to play.
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        ////// Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        ////// Called when the ad is closing mean the appearance of the ad is done.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        ////// Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        RequestInterstitial();
        StartCoroutine(CheckRewardVideo());
        // Start counts as one load step and an interstitial load adds another.
        // GameController.LoadIsDone(false) is called whenever the counter exceeds 2 while loading
        // is not yet marked finished.
        if (!GameController.loaded)
        {
            GameController.numberLoad++;
            if (GameController.numberLoad > 2)
                GameController.main.LoadIsDone(false);
        }
    }

    #region RewardVideo Events
    private void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Retries at once, with no delay between attempts.
    /// </summary>
    private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        RequestRewardBasedVideo();
    }

    private void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
       
    }

    private void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {        
    }

    private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        RequestRewardBasedVideo();
        switch(todo)
        {
            case 0:
                if (Points.justOne)
                    Points.justOne.ButtonInviteCancel();
                todo = 100;
                break;
        }

    }

    /// <summary>
    /// Example: shown with lastHint 3 and stored 3, this stores 4 and sets hintNumber to "4". A
    /// second reward event then sees 4 against 3 and changes nothing.
    /// </summary>
    private void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        int value = PlayerPrefs.GetInt("Hint123123");
        if (value == lastHint)
        {
            PlayerPrefs.SetInt("Hint123123", value + 1);
            Frames.hintNumber = (value + 1).ToString();
        }

        RequestRewardBasedVideo();
    }

    private void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        
    }
    #endregion

    /// <summary>
    /// Builds the request used by every AdMob load in this class, registering the simulator as a
    /// test device and adding a fixed keyword, gender, birthday, child-directed flag and
    /// background-colour extra.
    /// </summary>
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddKeyword("game")
            .SetGender(Gender.Male)
            .SetBirthday(new DateTime(1985, 1, 1))
            .TagForChildDirectedTreatment(false)
            .AddExtra("color_bg", "9B30FF")
            .Build();
    }

    #region BannerView
    /// <summary>
    /// Does nothing when ableAds is false; otherwise it replaces any existing banner with a 320x50
    /// bottom banner and starts loading it.
    /// </summary>
    public void RequestBanner()
    {
        if (ableAds)
        {
            string ADUNIT = "YOUR_BANNER_AD_UNIT_ID";
            if (bannerView != null)
            {
                bannerView.Destroy();
            }
            bannerView = new BannerView(ADUNIT, new AdSize(320, 50), AdPosition.Bottom);
            bannerView.LoadAd(CreateAdRequest());
        }
    }
    #endregion

    #region InterstitialEvents
    /// <summary>
    /// Handlers are attached to each new InterstitialAd because the previous object is destroyed.
    /// When ableAds is false the field stays null, which is why ShowInterstitial and
    /// IsInterstitialIsReady check ableAds first.
    /// </summary>
    public void RequestInterstitial()
    {
        if (ableAds)
        {
            string ADUNIT = "YOUR_INTERSTITIAL_AD_UNIT_ID";
            if (interstitial != null)
            {
                interstitial.Destroy();
            }
            interstitial = new InterstitialAd(ADUNIT);
            interstitial.LoadAd(CreateAdRequest());
            interstitial.OnAdLoaded += HandleInterstitialLoaded;
            interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
            interstitial.OnAdOpening += HandleInterstitialOpened;
            interstitial.OnAdClosed += HandleInterstitialClosed;
            interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        }
    }
    #endregion

    #region NativeExpress
    public void RequestNativeExpressAdView()
    {
        if (ableAds)
        {
            string ADUNIT = "YOUR_NATIVE_EXPRESS_AD_UNIT_ID";
            if (nativeExpressAdView != null)
            {
                nativeExpressAdView.Destroy();
            }
            // Loaded hidden at the centre; ShowNativeExpressAdView reveals it and needs this
            // method to have run first.
            nativeExpressAdView = new NativeExpressAdView(ADUNIT, new AdSize(320, 240), AdPosition.Center);
            nativeExpressAdView.LoadAd(CreateAdRequest());
            nativeExpressAdView.Hide();
        }
    }
    #endregion

    #region RewardVideoRequest
    /// <summary>
    /// Not gated by ableAds, so rewarded video can load when the other formats are off. Start does
    /// not call it; LoadAllRewardVideo is the public entry that does.
    /// </summary>
    public void RequestRewardBasedVideo()
    {
        string ADUNIT = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";
        rewardBasedVideo.LoadAd(CreateAdRequest(),
                                ADUNIT);
    }
    #endregion

    #region IntersitialHandle
    /// <summary>
    /// A loaded interstitial counts as one more load step toward LoadIsDone(false).
    /// </summary>
    void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        if (!GameController.loaded)
        {
            GameController.numberLoad++;
            if (GameController.numberLoad > 2)
            GameController.main.LoadIsDone(false);
        }
    }
    void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        RequestInterstitial();
    }
    void HandleInterstitialOpened(object sender, EventArgs args)
    {
    }
    /// <summary>
    /// Requests the next interstitial before acting. Case 1 saves the current scene name in
    /// historyScene before loading Home, and case 2 finishes through Points.
    /// </summary>
    void HandleInterstitialClosed(object sender, EventArgs args)
    {
        RequestInterstitial();
        switch (todo)
        {
            case 0:
                GameController.main.LoadIsDone(true);
                todo = 100;
                break;
            case 1:                
                GameController.main.historyScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
                UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
                todo = 100;
                break;
            case 2:
                Points.justOne.DoFinish();
                todo = 100;
                break;
        }
        
    }

    void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
    }
    #endregion

    #region Show Events
    /// <summary>
    /// The short-circuit keeps IsLoaded off the null interstitial that is left when ableAds is
    /// false.
    /// </summary>
    public void ShowInterstitial()
    {
        if (ableAds && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            MonoBehaviour.print("Interstitial is not ready yet");
        }
    }
    /// <summary>
    /// Records the hint count just before showing, for the guard in HandleRewardBasedVideoRewarded.
    /// </summary>
    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            lastHint = PlayerPrefs.GetInt("Hint123123");
            rewardBasedVideo.Show();
        }
        else
        {
            MonoBehaviour.print("Reward based video ad is not ready yet");
        }
    }

    /// <summary>
    /// When no banner exists yet, this requests one instead of showing anything.
    /// </summary>
    public void ShowBanner()
    {
        if (bannerView != null)
        {
            bannerView.Show();
        }
        else
        {
            RequestBanner();
        }
    }
    public void ShowNativeExpressAdView()
    {
        nativeExpressAdView.Show();
    }
    #endregion

    #region Hide Events
    public void HideNativeExpressAdView()
    {
        if (nativeExpressAdView != null)
        {
            nativeExpressAdView.Hide();
        }
    }
    #endregion

    #region Destroy Events
    public void DestroyNativeExpressAdView()
    {
        if (nativeExpressAdView != null)
        {
            nativeExpressAdView.Destroy();
        }
    }
    #endregion

    #region isReady
    public bool RewardVieoIsReady()
    {
        return rewardBasedVideo.IsLoaded();
    }
    

    public bool IsInterstitialIsReady()
    {
        if (ableAds)
        {
            return interstitial.IsLoaded();
        }
        return false;
    }
    #endregion
    #endregion
    #region UnityAds
    private void Awake()
    {
    }

   
    /// <summary>
    /// An empty zone becomes null, so Unity Ads uses its default placement. lastHint is read only
    /// when the zone is ready, right after Show is called, and debugMode is switched off on every
    /// call.
    /// </summary>
    public void ShowAd(string zone = "")
    {
        if (string.Equals(zone, string.Empty))
        {
            zone = null;
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;

        if (Advertisement.IsReady(zone))
        {
            Advertisement.Show(zone, options);
            lastHint = PlayerPrefs.GetInt("Hint123123");
        }
        Advertisement.debugMode = false;
    }

    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                int value = PlayerPrefs.GetInt("Hint123123");
                if (lastHint == value)
                {
                    PlayerPrefs.SetInt("Hint123123", value + 1);
                    Frames.hintNumber = (value + 1).ToString();
                }
                switch(todo)
                {
                    case 0:
                        if (Points.justOne)
                            Points.justOne.ButtonInviteCancel();
                        todo = 100;
                        break;
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                RequestRewardBasedVideo();
                break;
        }
    }

    /// <summary>
    /// Unlike ShowAd, this passes an empty zone through unchanged.
    /// </summary>
    public bool IsUnityAdsIsReady(string zone = "")
    {
        return Advertisement.IsReady(zone);
    }

    /// <summary>
    /// Prefers the Unity Ads placement and falls back to AdMob; if neither is ready,
    /// ShowRewardBasedVideo only prints a message.
    /// </summary>
    public void PlayRewardVideo()
    {
        if (IsUnityAdsIsReady("rewardedVideo"))
        {
            ShowAd("rewardedVideo");
        }
        else
        {
            ShowRewardBasedVideo();
        }
    }
    /// <summary>
    /// Runs for the component's lifetime, because while(this) turns false once the component is
    /// destroyed.
    /// </summary>
    IEnumerator CheckRewardVideo()
    {
        while (this)
        {
            if (rewardBasedVideo.IsLoaded())
            {
                rewarvideoIsReady = true;
            }
            else
            {
                rewarvideoIsReady = false;
            }
            yield return new WaitForSeconds(0.1f);

        }
    }
    public void LoadAllRewardVideo()
    {
        RequestRewardBasedVideo();
    }
    #endregion
}
