/*
 * Runs the game's ads through two networks: AdMob (banner, interstitial and reward-based video)
 * and AdColony (interstitial video). Init builds the shared AdRequest and then sets up every ad
 * type, so it must run before any Request or Show call that uses request or the ad objects. Video
 * playback goes through ShowVideo, which prefers a cached AdColony ad and falls back to AdMob. The
 * open and close events of both networks change the sound flags through MyInfo and hide the
 * PreShowAdsBg overlay, and a granted reward credits jewels and opens a popup. IsReadyShowAds is a
 * saved, stage-based countdown that returns true when an ad is due, and ShowAdsContinue tries an
 * interstitial on every third call from stage 10 on.
 */
using System.Collections;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobManager : MonoBehaviour
{
    private const int SHOW_INTERVAL_AREA = 300;

    private static AdmobManager instance = null;
    /// <summary>
    /// Returns the scene's AdmobManager if one exists. Otherwise it creates a new GameObject with
    /// the component and keeps that object across scene loads. An instance found in the scene is
    /// not marked DontDestroyOnLoad here.
    /// </summary>
    public static AdmobManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (AdmobManager)FindObjectOfType(typeof(AdmobManager));
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(AdmobManager).Name);
                    instance = go.AddComponent<AdmobManager>();
                    DontDestroyOnLoad(go);
                }
            }
            return instance;
        }
    }

    private InterstitialAd interstitial;

    private BannerView bannerView;

    /// <summary>
    /// Built once in Init and reused by every AdMob load request below.
    /// </summary>
    private AdRequest request;

    private RewardBasedVideoAd rewardBasedVideo;
    private int rewardAmountCount = 0;
    /// <summary>
    /// These record whether each sound flag was already 1 when a video opened, so that closing sets
    /// back to 0 only the flags this class changed.
    /// </summary>
    private bool isAlreadyBGMMute = false;
    private bool isAlreadyFXMute = false;

    private const string adcolonyAdZoneId = "YOUR_ADCOLONY_ZONE_ID";
    private AdColony.InterstitialAd adcolonyInterstitialAd;

    // Continue Target Counting
    public int continueCount = 3;
    // Reward AD Target Counting
    private int targetAdsCheckCount = 0;

    // Banner AD ID
    private string banner_id = string.Empty;
    // Interstitial AD ID
    private string interstitial_id = string.Empty;
    // Video AD ID
    private string video_id = string.Empty;

    /// <summary>
    /// Guards InitRewardBasedVideo, so repeated calls don't subscribe the handlers to the shared
    /// RewardBasedVideoAd instance a second time.
    /// </summary>
    private bool rewardBasedEventHandlersSet = false;

    /// <summary>
    /// Holds the open reward popup, or null. ShowRewardPopup uses it to allow only one popup, and
    /// one credit, at a time.
    /// </summary>
    private GameObject rewardPopup = null;

    /// <summary>
    /// Counts consecutive failed AdColony requests. It is reset on success and in ShowVideo, and
    /// retries stop once it reaches 3.
    /// </summary>
    private int requestRepeatCount = 0;

    /// <summary>
    /// Restores the ad countdown saved in MyInfo. A stored 0 is treated as unset and replaced by
    /// the stage-based start value, which is then saved back.
    /// </summary>
    void Awake()
    {
        targetAdsCheckCount = MyInfo.Instance.GetTargetAdsCheckCount();
        if(targetAdsCheckCount == 0)
        {
            int stage = MyInfo.Instance.SaveStage;
            // The stage bands set how many IsReadyShowAds calls pass per ad: stage 30 gives 4,
            // stage 120 gives 3, stage 200 gives 2, and stage 301 and above give 1. IsReadyShowAds
            // repeats this table, so change both together.
            if (stage < 51)
            {
                targetAdsCheckCount = 4;
            }
            else if (stage < 151)
            {
                targetAdsCheckCount = 3;
            }
            else if (stage < 301)
            {
                targetAdsCheckCount = 2;
            }
            else
            {
                targetAdsCheckCount = 1;
            }

            if (rewardBasedVideo != null)
            {
                rewardBasedVideo.LoadAd(request, video_id);
            }

            MyInfo.Instance.SetTargetAdsCheckCount(targetAdsCheckCount);
        }

        Debug.Log("INIT ADS CHECK COUNT = " + this.targetAdsCheckCount + "count");

        Debug.Log("INIT CONTINUE CHECK COUNT = " + this.continueCount + "count");
    }

    /// <summary>
    /// Order matters here: request must exist before the banner, interstitial and video loads that
    /// read it, and InitVideoAd subscribes the AdColony events before RequestVideoAd asks for the
    /// first AdColony ad, so its result reaches the handlers.
    /// </summary>
    public void Init()
    {
        request = new AdRequest.Builder().Build();

        InitBanner();
        RequestInterstitial();

        InitVideoAd();
        InitRewardBasedVideo();
        RequestVideoAd();
        Debug.Log("InitAds");
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
    }

    /// <summary>
    /// Only the first argument is stored. The id must be set before InitBanner, which reads
    /// banner_id when it creates the view.
    /// </summary>
    public void SetBannerAdId(string android_id, string ios_id)
    {
        banner_id = android_id;
    }

    /// <summary>
    /// InitInterstitial reads this each time it creates a new interstitial, so a change takes
    /// effect on the next RequestInterstitial.
    /// </summary>
    public void SetInterstitialAdId(string android_id, string ios_id)
    {
        interstitial_id = android_id;
    }

    /// <summary>
    /// Used for every reward-based video load, including the reloads after a failure and after each
    /// close.
    /// </summary>
    public void SetVideoAdId(string android_id, string ios_id)
    {
        video_id = android_id;
    }
    #region BANNER
    /// <summary>
    /// Creates the bottom banner only once, and later calls return early. The view is created and
    /// subscribed but not loaded here; RequestBanner does the load.
    /// </summary>
    public void InitBanner()
    {
        if (bannerView != null)
        {
            return;
        }

        int y = Screen.height;
        int x = Screen.width + 50;
        Debug.Log("y = " + y + ", x = " + x + "aaa");

        bannerView = new BannerView(banner_id, AdSize.Banner, AdPosition.Bottom);
        bannerView.OnAdLoaded += new System.EventHandler<System.EventArgs>(BannerView_OnAdLoaded);
        bannerView.OnAdOpening += new System.EventHandler<System.EventArgs>(BannerView_OnAdOpening);
        bannerView.OnAdFailedToLoad += new System.EventHandler<AdFailedToLoadEventArgs>(BannerView_OnAdFailedToLoad);
        bannerView.OnAdClosed += new System.EventHandler<System.EventArgs>(BannerView_OnAdClosed);
    }
    #endregion

    #region RewardBasedVideo

    /// <summary>
    /// Binds to the shared RewardBasedVideoAd singleton and starts a load with the current request
    /// and video_id.
    /// </summary>
    void InitRewardBasedVideo()
    {
        Debug.Log("Init Reward Based Video");

        rewardBasedVideo = RewardBasedVideoAd.Instance;

        rewardBasedVideo.LoadAd(request, video_id);

        if (!rewardBasedEventHandlersSet)
        {
            rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
            rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
            rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
            rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
            rewardBasedEventHandlersSet = true;
        }
    }

    void HandleRewardBasedVideoLoaded(object sender, System.EventArgs e)
    {
        Debug.Log("HandleRewardBasedVideoLoaded Success");
    }

    /// <summary>
    /// Starts a new load right away after every failure, with no limit or delay.
    /// </summary>
    void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        rewardBasedVideo.LoadAd(request, video_id);

        Debug.Log("HandleRewardBasedVideoFailedToLoad  : " + e.Message);
    }

    void HandleRewardBasedVideoOpened(object sender, System.EventArgs e)
    {
        StartCoroutine(ResultvideoOpen());
    }

    /// <summary>
    /// Waits one frame, then saves the current sound flags and sets any that were not 1 to 1 before
    /// UpdateSound applies them.
    /// </summary>
    IEnumerator ResultvideoOpen()
    {
        yield return null;

        isAlreadyBGMMute = MyInfo.Instance.IsBGSound == 1;
        isAlreadyFXMute = MyInfo.Instance.IsEffSound == 1;

        if (!isAlreadyBGMMute)
        {
            MyInfo.Instance.IsBGSound = 1;
        }

        if (!isAlreadyFXMute)
        {
            MyInfo.Instance.IsEffSound = 1;
        }

        MyInfo.Instance.UpdateSound();

        Debug.Log("HandleRewardBasedVideoOpened");
    }

    void HandleRewardBasedVideoStarted(object sender, System.EventArgs e)
    {
        Debug.Log("HandleRewardBasedVideoStarted");
    }

    void HandleRewardBasedVideoClosed(object sender, System.EventArgs e)
    {
        StartCoroutine(ResultVideoClosed());
    }

    /// <summary>
    /// Reverses ResultvideoOpen: only the flags it changed go back to 0. It then hides the
    /// PreShowAdsBg overlay and loads the next rewarded video, so one can be ready for the
    /// following ShowVideo.
    /// </summary>
    IEnumerator ResultVideoClosed()
    {
        yield return null;

        if (!isAlreadyBGMMute)
        {
            MyInfo.Instance.IsBGSound = 0;
        }

        if (!isAlreadyFXMute)
        {
            MyInfo.Instance.IsEffSound = 0;
        }

        MyInfo.Instance.UpdateSound();

        // GameObject.Find finds only active objects, so the Popup root must be active.
        // Transform.Find then reaches PreShowAdsBg even while it is inactive. If either lookup
        // fails, the gameObject access throws.
        GameObject popup = GameObject.Find("Popup");
        GameObject adsBgObject = popup.transform.Find("PreShowAdsBg").gameObject;

        adsBgObject.SetActive(false);
        Debug.Log("HandleRewardBasedVideoClosed");
        rewardBasedVideo.LoadAd(request, video_id);
    }

    void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs e)
    {
        Debug.Log("HandleRewardBasedVideoLeftApplication");
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        StartCoroutine(ResultVideoRewarded());
    }

    /// <summary>
    /// Runs one frame after the reward event. It hides the overlay and credits the reward through
    /// ShowRewardPopup; the next video is loaded in the close handler, not here.
    /// </summary>
    IEnumerator ResultVideoRewarded()
    {
        yield return null;

        GameObject popup = GameObject.Find("Popup");
        GameObject adsBgObject = popup.transform.Find("PreShowAdsBg").gameObject;
        adsBgObject.SetActive(false);

        ShowRewardPopup();
    }
#endregion
    /// <summary>
    /// Adds 250 jewels and shows the AdsReward prefab under Anchor. If a popup is still open, it
    /// returns before crediting, so a second reward that arrives before the popup is closed gives
    /// nothing.
    /// </summary>
    void ShowRewardPopup()
    {
        if (rewardPopup != null)
        {
            return;
        }

        MyInfo.Instance.SaveJewel += 250;

        rewardPopup = GameObject.Instantiate(Resources.Load("Prefabs/Popup/AdsReward", typeof(GameObject))) as GameObject;
        var anchor = GameObject.Find("Anchor");
        rewardPopup.SetParent(anchor);

        var button = rewardPopup.transform.Find(@"Panel/Animation/Button (NotEnoughEgg)").gameObject;
        // UIButtonMessage calls the method by its name on this object, so renaming
        // OnRewardPopupCloseBtnClick breaks the close button.
        var btnMsg = button.AddComponent<UIButtonMessage>();

        btnMsg.target = this.gameObject;
        btnMsg.functionName = "OnRewardPopupCloseBtnClick";
    }

    /// <summary>
    /// Destroys the popup and clears the field, so the next reward can be credited. A click when no
    /// popup exists does nothing.
    /// </summary>
    void OnRewardPopupCloseBtnClick()
    {
        if(rewardPopup == null)
        {
            return;
        }

        Destroy(rewardPopup);
        rewardPopup = null;
    }

    /// <summary>
    /// Requires InitBanner to have run, because bannerView is used without a null check.
    /// </summary>
    public void RequestBanner()
    {
        bannerView.LoadAd(request);
    }

    /// <summary>
    /// Does nothing when the banner has not been created or has been cleared by AdClear.
    /// </summary>
    public void SetBannerShow(bool isShow)
    {
        if(bannerView == null)
        {
            return;
        }

        if (isShow)
        {
            bannerView.Show();
        }
        else
        {
            bannerView.Hide();
        }
    }

    void BannerView_OnAdLoaded(object sender, System.EventArgs e)
    {
        Debug.Log("Banner Load Success");
    }

    void BannerView_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("Banner Load Fail : " + e.Message);
    }

    void BannerView_OnAdOpening(object sender, System.EventArgs e)
    {
        Debug.Log("Banner Opening");
    }

    void BannerView_OnAdClosed(object sender, System.EventArgs e)
    {
        Debug.Log("Banner Closed");
    }

    /// <summary>
    /// Each call destroys the previous interstitial and builds a fresh one with the current
    /// interstitial_id and all five handlers.
    /// </summary>
    public void InitInterstitial()
    {
        if (interstitial != null)
        {
            interstitial.Destroy();
        }

        interstitial = new InterstitialAd(interstitial_id);
        interstitial.OnAdLoaded += new System.EventHandler<System.EventArgs>(Interstitial_OnAdLoaded);
        interstitial.OnAdFailedToLoad += new System.EventHandler<AdFailedToLoadEventArgs>(Interstitial_OnAdFailedToLoad);
        interstitial.OnAdOpening += new System.EventHandler<System.EventArgs>(Interstitial_OnAdOpening);
        interstitial.OnAdClosed += new System.EventHandler<System.EventArgs>(Interstitial_OnAdClosed);
        interstitial.OnAdLeavingApplication += new System.EventHandler<System.EventArgs>(Interstitial_OnLeaveApp);
    }

    public void RequestInterstitial()
    {
        InitInterstitial();

        interstitial.LoadAd(request);
    }

    /// <summary>
    /// Shows the ad only when its load has finished. Otherwise it logs and returns, and the caller
    /// gets no signal. Calling this before Init throws, because interstitial is still null.
    /// </summary>
    public void ShowInterstitial()
    {
        Debug.Log("Try show interstitial");

        if (interstitial.IsLoaded() == false)
        {
            Debug.Log("Interstitial is not loaded");
            return;
        }

        interstitial.Show();
    }

    void Interstitial_OnAdLoaded(object sender, System.EventArgs e)
    {
        Debug.Log("Interstitial Load Success");
    }

    void Interstitial_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("Interstitial Load Faile : " + e.Message);
    }

    void Interstitial_OnAdOpening(object sender, System.EventArgs e)
    {
        Debug.Log("Interstitial Opening");
    }

    /// <summary>
    /// Hides the overlay if it is active, then builds and loads the next interstitial at once,
    /// which also destroys the one that just closed.
    /// </summary>
    void Interstitial_OnAdClosed(object sender, System.EventArgs e)
    {
        Debug.Log("Interstitial Closed");

        GameObject adsBgObj = GameObject.Find("PreShowAdsBg");
        if(adsBgObj != null)
        {
            adsBgObj.SetActive(false);
        }

         RequestInterstitial();
    }

    void Interstitial_OnLeaveApp(object sender, System.EventArgs e)
    {
        Debug.Log("Interstitial ADS leave from application");
    }

    /// <summary>
    /// Unsubscribing with new delegate instances works because delegates compare equal by target
    /// and method. The reward-based and AdColony subscriptions stay in place, and both AdMob ads
    /// are then destroyed through AdClear.
    /// </summary>
    public void RemoveHandler()
    {
        if (bannerView != null)
        {
            bannerView.OnAdLoaded            -= new System.EventHandler<System.EventArgs>(BannerView_OnAdLoaded);
            bannerView.OnAdOpening           -= new System.EventHandler<System.EventArgs>(BannerView_OnAdOpening);
            bannerView.OnAdFailedToLoad      -= new System.EventHandler<AdFailedToLoadEventArgs>(BannerView_OnAdFailedToLoad);
            bannerView.OnAdClosed            -= new System.EventHandler<System.EventArgs>(BannerView_OnAdClosed);
        }

        if( interstitial != null )
        {
            interstitial.OnAdLoaded            -= new System.EventHandler<System.EventArgs>(Interstitial_OnAdLoaded);
            interstitial.OnAdFailedToLoad      -= new System.EventHandler<AdFailedToLoadEventArgs>(Interstitial_OnAdFailedToLoad);
            interstitial.OnAdOpening           -= new System.EventHandler<System.EventArgs>(Interstitial_OnAdOpening);
            interstitial.OnAdClosed            -= new System.EventHandler<System.EventArgs>(Interstitial_OnAdClosed);
            interstitial.OnAdLeavingApplication-= new System.EventHandler<System.EventArgs>(Interstitial_OnLeaveApp);
        }

        AdClear();
    }

    public void SetRewardCount(int count)
    {
        rewardAmountCount = count;
    }

    #region ADCOLONY MESS
    public void InitVideoAd()
    {
        AdColony.Ads.Configure("YOUR_ADCOLONY_APP_ID", null, new string[] { adcolonyAdZoneId } );

        // A successful request caches the ad for ShowVideo and resets the retry count.
        AdColony.Ads.OnRequestInterstitial += (ad) => {
            adcolonyInterstitialAd = ad;
            requestRepeatCount = 0;

            Debug.Log("ADColony Request Success");
        };

        // Starting from 0, failures retry twice: at counts 1 and 2 it requests again, and at count
        // 3 it stops until a success or ShowVideo resets the count.
        AdColony.Ads.OnRequestInterstitialFailed += () => { 
            ++requestRepeatCount;
            if(requestRepeatCount < 3)
            {
                RequestVideoAd();
            }

            Debug.Log("AdsColony Request Fail");
        };

        // Does the same sound-flag bookkeeping as ResultvideoOpen, but directly in the callback,
        // and hides the banner while the video plays.
        AdColony.Ads.OnOpened += (obj) => {
            isAlreadyBGMMute = MyInfo.Instance.IsBGSound == 1;
            isAlreadyFXMute = MyInfo.Instance.IsEffSound == 1;

            GameObject popup = GameObject.Find("Popup");
            GameObject adsBgObject = popup.transform.Find("PreShowAdsBg").gameObject;

            adsBgObject.SetActive(false);

            if (!isAlreadyBGMMute)
            {
                MyInfo.Instance.IsBGSound = 1;
            }

            if (!isAlreadyFXMute)
            {
                MyInfo.Instance.IsEffSound = 1;
            }

            MyInfo.Instance.UpdateSound();
            SetBannerShow(false);
        };

        // Sets back only the sound flags that OnOpened changed, and shows the banner again.
        AdColony.Ads.OnClosed += (obj) => {
            if (!isAlreadyBGMMute)
            {
                MyInfo.Instance.IsBGSound = 0;
            }

            if (!isAlreadyFXMute)
            {
                MyInfo.Instance.IsEffSound = 0;
            }

            MyInfo.Instance.UpdateSound();

            GameObject popup = GameObject.Find("Popup");
            GameObject adsBgObject = popup.transform.Find("PreShowAdsBg").gameObject;

            adsBgObject.SetActive(false);
            SetBannerShow(true);
        };

        // Sets the sound flags back the same way OnClosed does. Only a successful reward credits
        // jewels, opens the popup and shows the banner; the overlay is hidden either way.
        AdColony.Ads.OnRewardGranted += ( ( zoneId, success, rewardType, rewardQuantity ) => {
            if (!isAlreadyBGMMute)
            {
                MyInfo.Instance.IsBGSound = 0;
            }

            if (!isAlreadyFXMute)
            {
                MyInfo.Instance.IsEffSound = 0;
            }

            MyInfo.Instance.UpdateSound();

            if (success)
            {
                ShowRewardPopup();
                SetBannerShow(true);
            }

            GameObject popup = GameObject.Find("Popup");
            GameObject adsBgObject = popup.transform.Find("PreShowAdsBg").gameObject;

            adsBgObject.SetActive(false);
        });
    }

    /// <summary>
    /// Asks AdColony for an ad in the configured zone. The result arrives through the
    /// OnRequestInterstitial or OnRequestInterstitialFailed handler.
    /// </summary>
    public void RequestVideoAd()
    {
        AdColony.Ads.RequestInterstitialAd(adcolonyAdZoneId, null);
    }

    /// <summary>
    /// Prefers a cached AdColony ad, then a loaded AdMob rewarded video. If neither is ready, it
    /// only starts an AdMob load and nothing is shown.
    /// </summary>
    public void ShowVideo(bool isTimeRule)
    {
        Debug.Log("Show Video Ads");
        requestRepeatCount = 0;

        if (adcolonyInterstitialAd != null)
        {
            AdColony.Ads.ShowAd(adcolonyInterstitialAd);
        }
        else if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            rewardBasedVideo.LoadAd(request, video_id);
        }

        // The cached AdColony ad is dropped after every call, whether or not it was shown, and a
        // new request starts with the retry count at 0.
        adcolonyInterstitialAd = null;
        RequestVideoAd();
    }
    #endregion

    /// <summary>
    /// Stageに応じてADを挿入する
    /// </summary>
    public bool IsReadyShowAds()
    {
        int stage = MyInfo.Instance.SaveStage;

        // Counts one call down. When the count reaches 0 or less, it refills the count from the
        // stage table and returns true. The count is saved to MyInfo on both paths, so the
        // countdown survives restarts. For example, at stage 400 the refill is 1, so every call
        // returns true.
        --targetAdsCheckCount;
        Debug.Log("ADS CHECK COUNT = " + this.targetAdsCheckCount + "count");
        if (targetAdsCheckCount <= 0)
        {
            if (stage < 51)
            {
                targetAdsCheckCount = 4;
            }
            else if (stage < 151)
            {
                targetAdsCheckCount = 3;
            }
            else if (stage < 301)
            {
                targetAdsCheckCount = 2;
            }
            else
            {
                targetAdsCheckCount = 1;
            }

            Debug.Log("NEW ADS CHECK COUNT = " + this.targetAdsCheckCount + "count");

            MyInfo.Instance.SetTargetAdsCheckCount(targetAdsCheckCount);
            Debug.Log("IS READY ADS");

            return true;
        }

        MyInfo.Instance.SetTargetAdsCheckCount(targetAdsCheckCount);

        return false;
    }

    public void ShowAds()
    {
        ShowVideo(false);
    }

    public void ShowAdsContinue(bool isTimeRule)
    {
        // Below stage 10, calls are ignored and don't count. From stage 10 the counter starts at
        // 3, so every third call tries ShowInterstitial and resets the counter to 3, even when no
        // interstitial was loaded.
        int stage = MyInfo.Instance.SaveStage;
        if (stage < 10)
        {
            return;
        }

        continueCount--;
        Debug.Log("CONTINUE CHECK COUNT = " + this.continueCount);

        if (continueCount <= 0)
        {
            ShowInterstitial();

            this.continueCount = 3;

            Debug.Log("NEW CONTINUE CHECK COUNT = " + this.continueCount);
        }
    }

    /// <summary>
    /// Destroys the banner and the interstitial. bannerView is set to null so InitBanner can create
    /// a new one, while interstitial keeps the destroyed object until RequestInterstitial replaces
    /// it.
    /// </summary>
    public void AdClear()
    {
        bannerView.Destroy();
        bannerView = null;
        interstitial.Destroy();
    }
}
