/*
 * Sets up analytics and ad providers when the object wakes. Debug builds only initialize Unity Ads
 * in test mode, while other builds also initialize AdMob, listen for interstitial closes and
 * initialize Unity Ads in live mode. Start requests the first interstitial, and each close sets
 * isCloseReady and requests the next one. A fully watched Unity Ads video awards currency through
 * csTapjoy.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class csAdManager : MonoBehaviour
{
	private string admobid = "ca-app-pub-0000000000000000/0000000000";
	
	private GoogleMobileAdBanner banner;
	private TapjoyUnity.TJPlacement placementAppLaunch;
	
	public bool isCloseReady = false;
	
	#region Singleton
	static csAdManager inst;
	
	/// <summary>
	/// Finds the first csAdManager in the scene on first use and caches it; stays null while none
	/// is loaded.
	/// </summary>
	public static csAdManager Inst {
		get {
			if( inst == null )
			{
				inst = FindObjectOfType(typeof(csAdManager)) as csAdManager;
			}
			return inst;
		}
	}
	#endregion
	
	void Awake()
	{
		SA_Singleton<AndroidGoogleAnalytics>.Instance.StartTracking();
		
		if(Debug.isDebugBuild)
		{
			if (Advertisement.isSupported) 
			{
				Advertisement.Initialize("UNITY_ADS_GAME_ID", true);
			}			
		}
		else
		{
			SA_Singleton<AndroidAdMobController>.Instance.Init(admobid);
			SA_Singleton<AndroidAdMobController>.Instance.OnInterstitialClosed += OnInterstisialsClosed;
			
			if(Advertisement.isSupported) 
			{
				Advertisement.Initialize("UNITY_ADS_GAME_ID", false);
			}
		}
	}
	
	void Start()
	{		
		LoadInterstitialAd();
	}
	
	public void HideBanner()
	{
		if(banner != null)
		{
			banner.Hide();
		}
	}
	
	public void ShowBanner()
	{
		if(banner != null)
		{
			banner.Show();
		}
	}
	
	public void BannerDestroy()
	{	
		if(banner != null)
		{
			SA_Singleton<AndroidAdMobController>.Instance.DestroyBanner(banner.id);
			banner = null;
		}		
	}
	
	public void CreateBannerBottomCenter()
	{
		// Only one banner is kept; further calls are ignored until BannerDestroy clears the field.
		if (banner != null) return;
		
		banner = SA_Singleton<AndroidAdMobController>.Instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
	}
	
	public bool GetReadyToPopAd()
	{
		return Advertisement.IsReady("defaultVideoAndPictureZone");
	}
	
	public void ShowAd(string adCode)
	{		
		Advertisement.Show ( adCode, new ShowOptions(){resultCallback = result => {
					
			// Only a fully watched ad pays out 10 currency; skipped or failed shows give nothing.
			if(result == ShowResult.Finished) {
				// Reward a player here.
				csTapjoy.Inst.AwardCurrency(10);
			}			
		}});
	}
	
	public void LoadInterstitialAd()
	{
		SA_Singleton<AndroidAdMobController>.Instance.LoadInterstitialAd();
	}
	
	public void ShowInterstitialAd()
	{
		SA_Singleton<AndroidAdMobController>.Instance.ShowInterstitialAd();
	}
	
	void OnInterstisialsClosed()
	{	
		isCloseReady = true;
		LoadInterstitialAd();		
	}
}
