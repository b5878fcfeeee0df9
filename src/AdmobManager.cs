/*
 * Keeps one AdMob controller alive across scenes and serves banner, interstitial and rewarded
 * video ads through it. The Instance getter reuses a scene object or creates one, so any caller
 * can reach it without setup. Start initializes the SDK, subscribes the rewarded-video handlers
 * and loads the first video. Each close or failed load loads the next video. A reward sets a flag that game code
 * polls with IsRewarded and clears with FinishRewarded. Banner and interstitial objects exist only
 * after RequestBanner or RequestInterstitial has been called.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobManager : MonoBehaviour{

	public BannerView bannerView;
	public InterstitialAd interstitial;
	public RewardBasedVideoAd rewardBasedVideo;

	/// <summary>
	/// Cached singleton reference; OnApplicationQuit resets it to null, so any later access goes
	/// through the lookup again.
	/// </summary>
	private static	volatile AdmobManager instance;

	/// <summary>
	/// Written only by HandleRewardBasedVideoRewarded and FinishRewarded; it stays true across
	/// frames until game code consumes the reward.
	/// </summary>
	private bool _isRewardVideoRewarded = false;

	public static AdmobManager Instance
	{
		get
		{
			// Lookup order: first an existing AdmobManager in the loaded scenes, then a new
			// GameObject carrying the component.
			if (instance == null)
			{
				instance = FindObjectOfType( typeof(AdmobManager) ) as AdmobManager;
				
				if (instance == null )     
				{
					GameObject go = new GameObject("AdmobManager");
					instance = go.AddComponent( typeof(AdmobManager) ) as AdmobManager;
				}
			}
			
			return instance;
		}
	}

	
	void Awake()
	{
		DontDestroyOnLoad(this);		
	}


	void OnApplicationQuit()
	{
		instance = null;
	}	

	void Start(){

		DontDestroyOnLoad(this);

		//リワード広告
		string appId = "ADMOB_APP_ID_PLACEHOLDER";		
		// The same identifier check also picks the ad unit in RequestRewardBasedVideo, so change
		// both together.
		if( Application.identifier == "com.dravitix.bkafree" ){			
			appId = "ADMOB_APP_ID_FREE_PLACEHOLDER";
		}		
		MobileAds.Initialize(appId);

		// Get singleton reward based video ad reference.
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;

		// RewardBasedVideoAd is a singleton, so handlers should be added only once.
		this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
		this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
		this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
		this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
		this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
		this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;			

		// Only the first load happens here; every later load is started by
		// HandleRewardBasedVideoClosed or HandleRewardBasedVideoFailedToLoad.
		this.RequestRewardBasedVideo();


	}		
	
	public void RequestBanner(){

		string adUnitId = "ADMOB_BANNER_UNIT_ID_PLACEHOLDER";
		
		// Each call builds a new BannerView and replaces the field; BootManager hides it right
		// after loading.
		this.bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		
		// Load the banner with the request.
		this.bannerView.LoadAd(request);
	}	

	public void RequestInterstitial(){

		string adUnitId = "ADMOB_INTERSTITIAL_UNIT_ID_PLACEHOLDER";
		
		this.interstitial = new InterstitialAd(adUnitId);
		
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		
		// Load the interstitial with the request.
		this.interstitial.LoadAd(request);
	}

	/// <summary>
	/// RequestInterstitial must have run first, or the interstitial field is still null.
	/// </summary>
	public void ShowInterstitial(){

		// When the ad is not loaded, this only logs and requests nothing new.
		if (this.interstitial.IsLoaded()) {
			this.interstitial.Show();
		}else {
			print("Interstitial is not ready yet.");
		}

	}

	private void RequestRewardBasedVideo()
	{
		string adUnitId = "ADMOB_REWARDED_UNIT_ID_PLACEHOLDER";		
		if( Application.identifier == "com.dravitix.bkafree" ){			
			adUnitId = "ADMOB_REWARDED_UNIT_ID_FREE_PLACEHOLDER";
		}

		AdRequest request = new AdRequest.Builder().Build();

		this.rewardBasedVideo.LoadAd(request, adUnitId );

	}

	public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
	{
		print("HandleRewardBasedVideoClosed event received " + args);

		// Reloading on close keeps a video ready for the next show; the reward flag is left as it
		// is.
		this.RequestRewardBasedVideo();
	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		string type = args.Type;
		double amount = args.Amount;
		print("HandleRewardBasedVideoRewarded event received for "
			+ amount.ToString() + " " + type);

		_isRewardVideoRewarded = true;

	}

	public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
	{
		print("HandleRewardBasedVideoLoaded event received " + args);

	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleRewardBasedVideoFailedToLoad event received with message: "
			+ args.Message);

		this.RequestRewardBasedVideo();
	}

	public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
	{
		print("HandleRewardBasedVideoOpened event received " + args);
	}

	public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
	{
		print("HandleRewardBasedVideoStarted event received " + args);
	}

	/// <summary>
	/// Call this after granting the reward, so a later IsRewarded check does not grant it again.
	/// </summary>
	public void FinishRewarded(){
		_isRewardVideoRewarded = false;
	}

	public bool IsRewarded(){
		return _isRewardVideoRewarded;
	}

}
