using UnityEngine;
using TapjoyUnity;

public class TapjoyIntegration
{
	public static TJPlacement placementAppLaunch;
	public static TJPlacement placementAppClose;
	
	public static GameObject bgmObject;	

	public static void Init()
	{		
		// Tapjoy Listeners
		Tapjoy.OnConnectSuccess += HandleOnConnectSuccess;
		Tapjoy.OnConnectFailure += HandleOnConnectFailure;
		Tapjoy.OnVideoStart += HandleOnVideoStart;
		Tapjoy.OnVideoError += HandleOnVideoError;
		Tapjoy.OnVideoComplete += HandleOnVideoComplete;
		Tapjoy.OnViewWillOpen += HandleOnViewWillOpen;
		Tapjoy.OnViewWillClose += HandleOnViewWillClose;
		Tapjoy.OnViewDidOpen += HandleOnViewDidOpen;
		Tapjoy.OnViewDidClose += HandleOnViewDidClose;
		Tapjoy.OnGetCurrencyBalanceResponse += HandleOnGetCurrencyBalanceResponse;
		Tapjoy.OnEarnedCurrency += HandleOnEarnedCurrency;
		Tapjoy.OnOffersResponse += HandleOnOffersResponse;
		Tapjoy.OnOffersResponseFailure += HandleOnOffersResponseFailure;        
		
		// Placement Listeners
        TJPlacement.OnRequestSuccess += HandleOnPlacementRequestSuccess;
        TJPlacement.OnRequestFailure += HandleOnPlacementRequestFailure;
        TJPlacement.OnContentReady += HandleOnPlacementContentReady;
        TJPlacement.OnContentShow += HandleOnPlacementContentShow;
        TJPlacement.OnContentDismiss += HandleOnPlacementContentDismiss;
		TJPlacement.OnPurchaseRequest += HandleOnPurchaseRequest;
		TJPlacement.OnRewardRequest += HandleOnRewardRequest;
	}
	
	public static void Destroy()
	{
		TJPlacement.OnContentDismiss -= HandleOnPlacementContentDismiss;
		TJPlacement.OnContentReady -= HandleOnPlacementContentReady;
		TJPlacement.OnContentShow -= HandleOnPlacementContentShow;
		TJPlacement.OnRequestFailure -= HandleOnPlacementRequestFailure;
		TJPlacement.OnRequestSuccess -= HandleOnPlacementRequestSuccess;
		TJPlacement.OnPurchaseRequest -= HandleOnPurchaseRequest;
		TJPlacement.OnRewardRequest -= HandleOnRewardRequest;
	}

	public static void ShowPlacementAppLaunch()
	{		
		if(placementAppLaunch == null) 
		{	
			placementAppLaunch = TJPlacement.CreatePlacement("Direct Play Video");
		}

		if(placementAppLaunch != null)
		{			
			placementAppLaunch.RequestContent();
		}
	}
	
	public static void Quit()
	{
		ShowMessage("placementAppClose == null ?" + (placementAppClose == null) + " isReady:" + (placementAppClose != null && placementAppClose.IsContentReady()));
		
		if(placementAppClose != null && placementAppClose.IsContentReady())
		{
			placementAppClose.ShowContent();	
		}
		else
		{
			if(Application.platform != RuntimePlatform.IPhonePlayer)
			{
				TapjoyIntegration.Destroy();
				Application.Quit();
			}
		}		
	}
	
	#region Event Hanlerds
	private static void HandleOnOffersResponseFailure(string error)
	{ ShowMessage("HandleOnOffersResponseFailure:{0}", error); }
	
	private static void HandleOnOffersResponse()
	{ 	
	}
	
	private static void HandleOnGetCurrencyBalanceResponse(string currencyName, int amount)
	{ ShowMessage("Currency Balance: " + currencyName + " " + amount); }
	
	private static void HandleOnEarnedCurrency(string currencyName, int amount)
	{ ShowMessage("Earned: " + currencyName + " " + amount); }
	
	private static void HandleOnViewDidClose(int type)
	{ ShowMessage("HandleOnViewDidClose: " + type); }
	
	private static void HandleOnViewWillClose(int type)
	{ ShowMessage("HandleOnViewWillClose: " + type); }
	
	private static void HandleOnViewDidOpen(int type)
	{ ShowMessage("HandleOnViewDidOpen: " + type); }
	
	private static void HandleOnViewWillOpen(int type)
	{ ShowMessage("HandleOnViewWillOpen: " + type); }
	
	private static void HandleOnVideoComplete()
	{ ShowMessage("HandleOnVideoComplete"); }
	
	private static void HandleOnVideoError(string error)
	{ ShowMessage("HandleOnVideoError"); }
	
	private static void HandleOnVideoStart()
	{ ShowMessage("HandleOnVideoStart"); }
	
	private static void HandleOnConnectSuccess()
	{ 
		ShowMessage("TapjoyIntegration.HandleOnConnectSuccess");
		
		
		if(placementAppClose == null) 
		{			
			placementAppClose = TJPlacement.CreatePlacement("Insufficient Currency");
			
			if(placementAppClose != null)
			{
				placementAppClose.RequestContent();
			}
		}
	}
	
	private static void HandleOnConnectFailure()
	{ ShowMessage("HandleOnConnectFailure"); }
	
	private static void HandleOnPlacementRequestSuccess (TJPlacement placement)
	{ ShowMessage("HandleOnPlacementRequestSuccess({0}), isAvailable={1}, isReady={2}", placement.GetName(), placement.IsContentAvailable(), placement.IsContentReady()); }
	
	private static void HandleOnPlacementRequestFailure (TJPlacement placement, string error)
	{ ShowMessage("HandleOnPlacementRequestFailure({0}, {1})", placement.GetName(), error); }
	
	private static void HandleOnPlacementContentReady (TJPlacement placement)
	{ 
		ShowMessage("HandleOnPlacementContentReady({0})", placement.GetName()); 
		if(placement == placementAppLaunch) placementAppLaunch.ShowContent();
	}
	
	private static void HandleOnPlacementContentShow (TJPlacement placement)
	{
		ShowMessage("HandleOnPlacementContentShow({0})", placement.GetName());
		if(bgmObject && bgmObject.GetComponent<AudioSource>().isPlaying)
		{
			bgmObject.GetComponent<AudioSource>().Pause();
		}
	}
	
	private static void HandleOnPlacementContentDismiss (TJPlacement placement)
	{ 
		ShowMessage("HandleOnPlacementContentDismiss({0})", placement.GetName());
		if(placement == placementAppClose) 
		{
			if(Application.platform != RuntimePlatform.IPhonePlayer)
			{
				TapjoyIntegration.Destroy();
				Application.Quit();
			}
		} 
		else
		{
			if(bgmObject && !bgmObject.GetComponent<AudioSource>().isPlaying)
			{
				bgmObject.GetComponent<AudioSource>().Play();
			}
		}
	}	
	
	private static void HandleOnPurchaseRequest (TJPlacement placement, TJActionRequest actionRequest, string productId)
	{
		ShowMessage("OnPurchaseRequest {0} {1} {2}", placement.GetName(), actionRequest.requestID, productId);
		
		Application.LoadLevel("Shop");
		actionRequest.Completed();
	}
	
	private static void HandleOnRewardRequest (TJPlacement placement, TJActionRequest actionRequest, string itemId, int quantity)
	{
		ShowMessage("OnRewardRequest {0} {1} {2} {3}", placement.GetName(), actionRequest.requestID, itemId, quantity);
		
		actionRequest.Completed();
	}
	
	public static void ShowMessage(string format, params object[] args)
	{
		string message = string.Format(format, args);
#if UNITY_EDITOR
#elif UNITY_ANDROID || UNITY_IPHONE
		AndroidMessage.Create("Tapjoy", message);
#endif
		Debug.Log(message);
	}
	
	#endregion
	
	public static void SetBGMObject(GameObject _bgmObject)
	{
		bgmObject = _bgmObject;
	}
}
