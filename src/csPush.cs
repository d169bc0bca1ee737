/*
 * Starts push notifications on Start and handles the first notification received while the game is
 * not active. A "gem" count is held until the lobby loads, while a "foot" count is added to the
 * stored item quantity at once. When level 1 loads, it awards the gems or shows the footsteps,
 * then destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPush : MonoBehaviour
{
	int numOfGem;
	int numOfFoot;

	void Start ()
	{
		SA_Singleton<GoogleCloudMessageService>.instance.InitOneSignalNotifications();
		GoogleCloudMessageService.ActionGameThriveNotificationReceived += HandleNotification;
	}
	
	void HandleNotification (string message, Dictionary<string, object> additionalData, bool isActive)
	{
		// Unsubscribes before any check, so only the first notification is handled, even one that
		// arrives while active.
		GoogleCloudMessageService.ActionGameThriveNotificationReceived -= HandleNotification;
		
		if(isActive){
			//active 가 true이면 게임이 실행중일 때.
			return;
		}
		
		if(additionalData != null)
		{
			// "gem" wins when both keys are present, and either value must parse as an integer.
			if(additionalData.ContainsKey("gem")){
				object value = null;
				additionalData.TryGetValue ("gem", out value);
				string s = value.ToString();
				numOfGem = int.Parse(s);
			}else if(additionalData.ContainsKey("foot")){
				object value = null;
				additionalData.TryGetValue ("foot", out value);
				string s = value.ToString();
				numOfFoot = int.Parse(s);
				int foot = csData.Inst.GetInt(csWords.ITEM_QUANT + 150); //150은 footstep ID!
				foot += numOfFoot;
				csData.Inst.Set(csWords.ITEM_QUANT + 150, foot);
			}
		}
	}

	void OnLevelWasLoaded (int level)
	{
		if(level == 1){ //로비
			if(numOfGem > 0){
				csTapjoy.Inst.AwardCurrency(numOfGem);
			}else if(numOfFoot > 0){
				csLobbyManager.Inst.DisplayFoot(numOfFoot);
			}
			Destroy(gameObject);
		}
	}
}
