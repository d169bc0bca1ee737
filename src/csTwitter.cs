/*
 * Subscribes to the Android Twitter manager's posting-complete event and initialises it. A failed
 * post shows a short toast, in Korean or English depending on the current language.
 */
using UnityEngine;


public class csTwitter : MonoBehaviour {

		private void Start() {
				AndroidTwitterManager.instance.OnPostingCompleteAction += OnPostingCompleteAction;
				AndroidTwitterManager.instance.Init();				
		}

		private void OnTwitterInitedAction(TWResult result) {

				if(result.IsSucceeded) {
						OnAuth();	
				}
		}



		private void OnAuthCompleteAction(TWResult result) {

				if(result.IsSucceeded) {
						OnAuth();
				}

				
		}

		private void OnAuth() {
			
		}



		private void OnPostingCompleteAction(TWResult result) {
			
				if(result.IsSucceeded) {

				} else {
						{
								// Languages other than Korean fall back to the English message.
								if(Linguist.instance.currentLanguage == LanguageUID.KOREAN)
								AndroidToast.ShowToastNotification("트윗하지 못 했습니다.", 1);
								else
								AndroidToast.ShowToastNotification("Oops, post failed, something was wrong", 1);
						}
				}
		}
}
