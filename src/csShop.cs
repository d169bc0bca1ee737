/*
 * Runs an in-game shop screen. ShopKeeper first builds the stock table for the current chapter,
 * takes one pooled item button per stock slot plus one extra, wires each button to Select and
 * spawns the keeper figure. Arrange then fills and lays out those buttons once, through Create.
 * Select remembers the clicked button and its price; Sell uses them to charge gold, lower the
 * matching stock slot and add one to the saved item count. Item 150 is paid for in gems instead,
 * through a balance check with csTapjoy that GemTransforming polls each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class csShop : MonoBehaviour
{
		static csShop inst;
		/// <summary>
		/// Lazily found with FindObjectOfType on first access and cached afterwards, so it returns
		/// null if no csShop exists in the scene at that moment.
		/// </summary>
		public static csShop Inst {
				get {
						if (inst == null) {
								inst = FindObjectOfType<csShop> ();
						}
						return inst;
				}
		}

		/// <summary>
		/// Price of the last selected item, set by Select and charged by Sell, so Sell depends on
		/// Select having run for the same item.
		/// </summary>
		ObscuredInt sellPrice;
		/// <summary>
		/// Stock left per shop slot. Indexes match positions in itemIDs because Create adds IDs in
		/// the same order it reads stocks.
		/// </summary>
		int[] stocks;

		[SerializeField]
		UILabel explainLabel;
		[SerializeField]
		UILabel sellLabel;
		[SerializeField]
		UILabel shopGoldLbl;
		[SerializeField]
		UILabel redgemLbl;
		[SerializeField]
		UILabel infoLbl;

		[SerializeField]
		Transform highLightTf;
		[SerializeField]
		Transform shopTf;
		[SerializeField]
		Transform shopDplBox;

		/// <summary>
		/// Button chosen by the last Select call; Sell does nothing while it is unset.
		/// </summary>
		csItemTemplate itmTmplt;

		BetterList<int> itemIDs = new BetterList<int>();
		BetterList<csItemTemplate> itmTemplates = new BetterList<csItemTemplate>();

		public bool isShopHere;
		public bool isMeetShop;

		/// <summary>
		/// Shows the saved gold and asks csTapjoy for the gem balance as soon as the shop object
		/// starts.
		/// </summary>
		void Start ()
		{
				GoldUpdate ();
				csTapjoy.Inst.GetCurrencyBalance ();
		}

		void GoldUpdate ()
		{
				shopGoldLbl.text = csData.Inst.Gold.ToString ("0");
		}

		public void GemUpdate (int redgem)
		{
				redgemLbl.text = redgem.ToString ("0");
		}

		/// <summary>
		/// Must run before Arrange, since Create indexes both itmTemplates and stocks. The stock
		/// table holds one entry per chapter item (the first run of falling numbers) followed by
		/// one per random slot. For chapter 3 that is 50, 40, 30 for items 0 to 2 and then 100,
		/// 100, 100, 10, 10, 10 for the six random slots.
		/// </summary>
		public void ShopKeeper ()
		{
				if (csData.Inst.Chapter < 4) {
						stocks = new int[]{ 50, 40, 30, 100, 100, 100, 10, 10, 10 };
				} else if (csData.Inst.Chapter < 5) {
						stocks = new int[]{ 50, 40, 30, 25, 100, 100, 100, 10, 10, 10 };
				} else if (csData.Inst.Chapter < 6) {
						stocks = new int[]{ 50, 40, 30, 25, 20, 100, 100, 100, 10, 10, 10 };
				} else if (csData.Inst.Chapter < 7) {
						stocks = new int[]{ 50, 40, 30, 25, 20, 15, 100, 100, 100, 10, 10, 10 };
				} else if (csData.Inst.Chapter < 8) {
						stocks = new int[]{ 50, 40, 30, 25, 20, 15, 10, 100, 100, 100, 10, 10, 10 };
				} else if (csData.Inst.Chapter < 9) {
						stocks = new int[]{ 50, 40, 30, 25, 20, 15, 10, 5, 100, 100, 100, 10, 10, 10 };
				} else if (csData.Inst.Chapter < 18) {
						stocks = new int[]{ 50, 40, 30, 25, 20, 15, 10, 5, 1, 100, 100, 100, 10, 10, 10 };
				} else {
						stocks = new int[]{ 50, 40, 30, 25, 20, 15, 10, 5, 1, 100, 100, 100, 100, 10, 10, 10, 10 };
				}

				// One template more than there are stock slots, so the gem item (ID 150) always
				// has a button left over after the stock items.
				for (int index = 0; index < stocks.Length + 1; index++) {
						Transform instTf = csObjectPool.Inst.GetObj (4);
						instTf.parent = shopDplBox;
						instTf.localScale = Vector3.one;

						csItemTemplate itmT = instTf.GetComponent<csItemTemplate> ();
						itmTemplates.Add (itmT);

						UIButton btn = instTf.GetComponent<UIButton> ();
						// Binds Select with this template as its argument, so a click calls
						// Select(itmT).
						EventDelegate dele = new EventDelegate (this, "Select");
						EventDelegate.Parameter param = new EventDelegate.Parameter ();
						param.obj = itmT;
						param.expectedType = typeof(csItemTemplate);
						dele.parameters [0] = param;
						EventDelegate.Add (btn.onClick, dele);
				}

				// Buttons stay hidden until Create fills and shows the ones it uses.
				foreach (csItemTemplate itmT in itmTemplates) {
						itmT.gameObject.SetActive (false);
				}

				isShopHere = true;

				// Loads the keeper prefab from Resources, places it under the map transform, and
				// keeps its transform in shopTf so ShopMove can move it.
				GameObject keeperObj = Instantiate (Resources.Load ("Unit/shopkeeper")) as GameObject;
				shopTf = keeperObj.transform;
				shopTf.parent = csMapManager.Inst.MapTf;
				shopTf.localPosition = new Vector3 (40f, 9.5f, 0f);

		}

		/// <summary>
		/// Create runs only after the current frame has ended, once per scene; later openings
		/// only refresh the gold.
		/// </summary>
		public IEnumerator Arrange ()
		{
				yield return new WaitForEndOfFrame ();
				// An empty itemIDs means Create has not run yet.
				if (itemIDs.size == 0) Create (); else GoldUpdate ();
		}

		void Create ()
		{
				GoldUpdate ();
				int index = 0;
				int yPos = 0;

				UIPanel panel = shopDplBox.GetComponentInParent<UIPanel> ();
				// Wide panels (clip width over 400) get five columns starting at x = -148,
				// narrower ones four columns starting at x = -111.
				int xInit = panel.baseClipRegion.z > 400f ? -148 : -111;
				int colNum = panel.baseClipRegion.z > 400f ? 5 : 4;

				int xPos = xInit;
				// One fixed item per chapter reached, with IDs 0 up to 8 at most; chapter 3 lists
				// items 0, 1 and 2.
				int maxLength = csData.Inst.Chapter;
				if (maxLength > 9) {
						maxLength = 9;
				}
				for (int i = 0; i < maxLength; i++) {
						itemIDs.Add (i);

						itmTemplates [index].TmpltTf.localPosition = new Vector2 (xPos, yPos);
						itmTemplates [index].SetID (i);
						itmTemplates [index].SetQuant (stocks [i]);
						itmTemplates [index].gameObject.SetActive (true);

						index++;
						xPos += 74;
						// Wraps to a new row every colNum buttons: with four columns, after the
						// fourth button index is 4, so y drops by 74 and x returns to xInit.
						if (index % colNum == 0) {
								yPos -= 74;
								xPos = xInit;
						}
				}

				// Random slots follow the fixed items, each drawing an ID from a range kept in
				// csData. With Unity's integer Random.Range the upper bound is excluded, and
				// Random.Range(0, 2) picks ring or neck with even odds.
				if (csData.Inst.Chapter < 18) {
						for (int i = 0; i < 6; i++) {
								int itmID = 0;
								switch (i) {
								case 0:
										itmID = Random.Range (csData.Inst.POTI0_RANGE [0], csData.Inst.POTI0_RANGE [1]);
										break;
								case 1:
										itmID = Random.Range (csData.Inst.POTI1_RANGE [0], csData.Inst.POTI1_RANGE [1]);
										break;
								case 2:
										itmID = Random.Range (csData.Inst.POTI2_RANGE [0], csData.Inst.POTI2_RANGE [1]);
										break;
								case 3:
										int tempint = Random.Range (0, 2);
										if (tempint == 0) {
												itmID = Random.Range (csData.Inst.RING0_RANGE [0], csData.Inst.RING0_RANGE [1]);
										} else {
												itmID = Random.Range (csData.Inst.NECK0_RANGE [0], csData.Inst.NECK0_RANGE [1]);
										}
										break;
								case 4:
										// Jumping to finish ends the loop, so a later random slot
										// can only appear when every earlier one did. Slot 4 shows
										// 70% of the time, and slot 5 only 0.7 × 0.3 = 21% of the
										// time.
										if (Random.Range (0f, 1f) < .3f) {
												goto finish;
										}
										tempint = Random.Range (0, 2);
										if (tempint == 0) {
												itmID = Random.Range (csData.Inst.RING1_RANGE [0], csData.Inst.RING1_RANGE [1]);
										} else {
												itmID = Random.Range (csData.Inst.NECK1_RANGE [0], csData.Inst.NECK1_RANGE [1]);
										}
										break;
								case 5:
										if (Random.Range (0f, 1f) < .7f) {
												goto finish;
										}
										tempint = Random.Range (0, 2);
										if (tempint == 0) {
												itmID = Random.Range (csData.Inst.RING2_RANGE [0], csData.Inst.RING2_RANGE [1]);
										} else {
												itmID = Random.Range (csData.Inst.NECK2_RANGE [0], csData.Inst.NECK2_RANGE [1]);
										}
										break;
								}
				
								itemIDs.Add (itmID);
				
								itmTemplates [index].TmpltTf.localPosition = new Vector2 (xPos, yPos);
								itmTemplates [index].SetID (itmID);
								// Because the loop stops at the first skipped slot, index here
								// equals maxLength + i, which keeps itemIDs and stocks aligned.
								itmTemplates [index].SetQuant (stocks [maxLength + i]);
								itmTemplates [index].gameObject.SetActive (true);
				
								index++;
								xPos += 74;
								if (index % colNum == 0) {
										yPos -= 74;
										xPos = xInit;
								}
						}
				} else {
						// From chapter 18 on there are eight random slots, with an extra potion
						// range and a fourth ring or neck tier. Slots 5 to 7 are cut off in turn
						// with 20%, 50% and 70% chances.
						for (int i = 0; i < 8; i++) {
								int itmID = 0;
								switch (i) {
								case 0:
										itmID = Random.Range (csData.Inst.POTI0_RANGE [0], csData.Inst.POTI0_RANGE [1]);
										break;
								case 1:
										itmID = Random.Range (csData.Inst.POTI1_RANGE [0], csData.Inst.POTI1_RANGE [1]);
										break;
								case 2:
										itmID = Random.Range (csData.Inst.POTI2_RANGE [0], csData.Inst.POTI2_RANGE [1]);
										break;
								case 3:
										itmID = Random.Range (csData.Inst.POTI3_RANGE [0], csData.Inst.POTI3_RANGE [1]);
										break;
								case 4:
										int tempint = Random.Range (0, 2);
										if (tempint == 0) {
												itmID = Random.Range (csData.Inst.RING0_RANGE [0], csData.Inst.RING0_RANGE [1]);
										} else {
												itmID = Random.Range (csData.Inst.NECK0_RANGE [0], csData.Inst.NECK0_RANGE [1]);
										}
										break;
								case 5:
										if (Random.Range (0f, 1f) < .2f) {
												goto finish;
										}
										tempint = Random.Range (0, 2);
										if (tempint == 0) {
												itmID = Random.Range (csData.Inst.RING1_RANGE [0], csData.Inst.RING1_RANGE [1]);
										} else {
												itmID = Random.Range (csData.Inst.NECK1_RANGE [0], csData.Inst.NECK1_RANGE [1]);
										}
										break;
								case 6:
										if (Random.Range (0f, 1f) < .5f) {
												goto finish;
										}
										tempint = Random.Range (0, 2);
										if (tempint == 0) {
												itmID = Random.Range (csData.Inst.RING2_RANGE [0], csData.Inst.RING2_RANGE [1]);
										} else {
												itmID = Random.Range (csData.Inst.NECK2_RANGE [0], csData.Inst.NECK2_RANGE [1]);
										}
										break;
								case 7:
										if (Random.Range (0f, 1f) < .7f) {
												goto finish;
										}
										tempint = Random.Range (0, 2);
										if (tempint == 0) {
												itmID = Random.Range (csData.Inst.RING3_RANGE [0], csData.Inst.RING3_RANGE [1]);
										} else {
												itmID = Random.Range (csData.Inst.NECK3_RANGE [0], csData.Inst.NECK3_RANGE [1]);
										}
										break;
								}
				
								itemIDs.Add (itmID);
				
								itmTemplates [index].TmpltTf.localPosition = new Vector2 (xPos, yPos);
								itmTemplates [index].SetID (itmID);
								itmTemplates [index].SetQuant (stocks [maxLength + i]);
								itmTemplates [index].gameObject.SetActive (true);
				
								index++;
								xPos += 74;
								if (index % colNum == 0) {
										yPos -= 74;
										xPos = xInit;
								}
						}
				}

				// Reached either after the loop or through an early skip; it always adds the gem
				// item in the next free position, with a shown quantity of 999.
				finish:
				{
						itemIDs.Add (150);
						
						itmTemplates [index].TmpltTf.localPosition = new Vector2 (xPos, yPos);
						itmTemplates [index].SetID (150);
						itmTemplates [index].SetQuant (999);
						itmTemplates [index].gameObject.SetActive (true);
				}
		}

		/// <summary>
		/// Moves the shared highlight under the clicked button and fills the description. Gold
		/// items cost 100 times the price that GetItemString reports, and item 150 is labelled as
		/// costing 2 gems.
		/// </summary>
		public void Select (csItemTemplate csit)
		{
				itmTmplt = csit;
				highLightTf.parent = csit.TmpltTf;
				highLightTf.localPosition = Vector3.zero;
				highLightTf.localScale = Vector3.one;
				highLightTf.gameObject.SetActive (true);

				int itmID = csit.GetID ();
				string[] SplitedNumStrings = csData.Inst.GetItemStat (csit.GetID ());
				string desc = csData.Inst.GetItemDescription (SplitedNumStrings);

				int priceTemp = 0;
				explainLabel.text = csData.Inst.GetItemString (itmID, out priceTemp) + "\r\n" + desc;
				if (itmID == 150) {
						sellLabel.text = "2 gem";
						if (sellLabel.color != Color.magenta) {
								sellLabel.color = Color.magenta;
						}
				} else {
						sellPrice = priceTemp * 100;
						sellLabel.text = sellPrice.ToString ("0") + csWords.gdStr;
						if (sellLabel.color != Color.yellow) {
								sellLabel.color = Color.yellow;
						}
				}
		}

		/// <summary>
		/// Shows a message and restarts its two-second hide timer.
		/// </summary>
		public void SetInfoLabel (StringUID suid)
		{
				infoLbl.gameObject.SetActive (true);
				infoLbl.text = Linguist.instance.GetString (suid);
				StartCoroutine ("InfoLblStoper");
		}

		/// <summary>
		/// Starting by name lets StopCoroutine("InfoLblHider") cancel an earlier timer, so the
		/// label hides 2 seconds after the latest message and not after an older one.
		/// </summary>
		IEnumerator InfoLblStoper ()
		{
				StopCoroutine ("InfoLblHider");
				yield return new WaitForEndOfFrame ();
				StartCoroutine ("InfoLblHider");
		}

		IEnumerator InfoLblHider ()
		{
				yield return new WaitForSeconds (2f);
				infoLbl.gameObject.SetActive (false);
		}

		/// <summary>
		/// Polls csTapjoy.Inst.isConnect every frame after Sell requested the balance. A value of 1
		/// completes the purchase, while -1 shows an error in Korean or English. Either way the
		/// flag is reset to 0 and the loading dialog is hidden.
		/// </summary>
		IEnumerator GemTransforming ()
		{
				while (true) {
						if (csTapjoy.Inst.isConnect == 1) {
								csTapjoy.Inst.isConnect = 0;
								AndroidNativeUtility.HidePreloader ();
								GemRabbitFoot ();
								break;
						} else if (csTapjoy.Inst.isConnect == -1) {
								csTapjoy.Inst.isConnect = 0;
								AndroidNativeUtility.HidePreloader ();
								if (Linguist.instance.currentLanguage == LanguageUID.KOREAN) {
										AndroidMessage.Create ("붉은 보석", "붉은 보석 재고를 확인할 수 없습니다");
								} else {
										AndroidMessage.Create ("Red gem", "There is problem cheking red gem");
								}
								break;
						}
			
						yield return null;
				}
		}

		/// <summary>
		/// Costs 2 gems. The check uses the locally saved gem count, and on success it spends the
		/// same amount through csTapjoy and adds one to the saved quantity of item 150.
		/// </summary>
		void GemRabbitFoot ()
		{
				int amount = 2;

				if (csData.Inst.Gem < amount) {
						SetInfoLabel (StringUID.INFO_GEM);
						return;
				}
		
				csData.Inst.Gem -= amount;
				csTapjoy.Inst.SpendCurrency (amount);
				int redgem = csData.Inst.GetInt (csWords.ITEM_QUANT + 150);
				redgem++;
				csData.Inst.Set (csWords.ITEM_QUANT + 150, redgem);

		}

		public void Sell ()
		{
				if (!itmTmplt) {
						return;
				}

				int itmID = itmTmplt.GetID (); 
				// Gem purchases go through an asynchronous balance check: the flag is cleared
				// before the request so that GemTransforming only reacts to the new reply.
				if (itmID == 150) { //buying gem
						csTapjoy.Inst.isConnect = 0;
						csTapjoy.Inst.GetCurrencyBalance ();
						if (Linguist.instance.currentLanguage == LanguageUID.KOREAN) {
								AndroidNativeUtility.ShowPreloader ("붉은 보석", "붉은 보석 재고를 확인하고 있습니다.");
						} else {
								AndroidNativeUtility.ShowPreloader ("Red gem", "Checking red gem");
						}
						StartCoroutine ("GemTransforming");
						return;
				}
		
				// The stock slot is looked up by the ID's position in itemIDs, which matches its
				// position in stocks.
				if (stocks [itemIDs.IndexOf (itmID)] <= 0) {
						SetInfoLabel (StringUID.INFO_STOCK);
						return;
				}

				if (sellPrice > csData.Inst.Gold) {
						SetInfoLabel (StringUID.INFO_GOLD);
						return;
				}

				// Gold is deducted and saved under the GOLD key before the stock count and the
				// item quantity change.
				csData.Inst.Gold -= sellPrice;
				GoldUpdate ();
				csData.Inst.Set (csWords.GOLD, csData.Inst.Gold);

				stocks [itemIDs.IndexOf (itmID)]--;
				itmTmplt.QuantLbl.text = stocks [itemIDs.IndexOf (itmID)].ToString ();

				// Owned quantities are saved under ITEM_QUANT followed by the item ID, and the
				// same key scheme is used for gems with ID 150.
				int currItemQuant = csData.Inst.GetInt (csWords.ITEM_QUANT + itmTmplt.GetID ());
				currItemQuant++;
				csData.Inst.Set (csWords.ITEM_QUANT + itmTmplt.GetID (), currItemQuant);
		}

		/// <summary>
		/// Moves the keeper left in world space at 2 units per second, once per frame, and never
		/// ends by itself.
		/// </summary>
		public IEnumerator ShopMove ()
		{
				while (true) {
						yield return null;
						shopTf.Translate (Vector3.left * Time.deltaTime * 2f, Space.World);
				}
		}
}
