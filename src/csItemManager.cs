/*
 * Drives the lobby's item box, a grid of pooled item slots used in two modes. In the sell mode it
 * lists owned items to sell; in the equip mode it lists one accessory category to equip on the
 * cached mercenary. Start builds one slot per item kind and wires each slot's click to Select,
 * passing that slot. ArrangeItemInDplBox, or EquipmentBtn through a category coroutine, lays the
 * slots out. Select records the clicked slot in itmTmplt and fills the labels according to the
 * lobby UI state, and Sell then acts on that recorded slot. Quantities, gold and equipped IDs are
 * all read and written through csData keys, each built by appending an ID to a csWords prefix.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class csItemManager : MonoBehaviour {
	/// <summary>
	/// The category is chosen in EquipmentBtn by parsing the clicked button's GameObject name as an
	/// integer, so the names "0" to "4" map to RING through POTION in declaration order.
	/// </summary>
	enum ACCESSORY {
		RING,
		RING2,
		NECKLACE,
		MEDAL,
		POTION
	}

	/// <summary>
	/// Holds the last category picked in EquipmentBtn; Select and Sell both branch on it in EQUIP
	/// state, so EquipmentBtn must run before any equip action.
	/// </summary>
	ACCESSORY accessory;

	#region Inspectors

	/// <summary>
	/// Parent of the slot grid; slots are positioned in its local space, and the UIPanel above it
	/// decides how many columns the grid gets.
	/// </summary>
	[SerializeField]
	Transform itemInDplBx;

	/// <summary>
	/// A marker that is reparented under whichever slot was clicked last.
	/// </summary>
	[SerializeField]
	Transform highLightTf;

	/// <summary>
	/// A marker that the category coroutines reparent onto the slot holding the currently equipped
	/// item.
	/// </summary>
	[SerializeField]
	Transform equipLblTf;

	[SerializeField] // Show on inspect only
	UILabel sellLabel;

	[SerializeField] // Show on inspect only
	UILabel explainLabel;

	[SerializeField] // Show on inspect only
	UILabel equipLbl;

	#endregion

	/// <summary>
	/// Holds one slot per item kind, filled once in SettingInAdvance. The arrange coroutines reuse
	/// the slots in list order, so a slot's index is its grid position, not its item ID.
	/// </summary>
	List<csItemTemplate> itmTemplates = new List<csItemTemplate>();
	/// <summary>
	/// Holds the price of the item last selected in ITEM state; it is set only by Select and added
	/// to gold by Sell.
	/// </summary>
	ObscuredInt sellPrice;
	/// <summary>
	/// Holds the slot clicked last; it is null after Init, and Sell then does nothing.
	/// </summary>
	csItemTemplate itmTmplt;
	static csItemManager inst;

	/// <summary>
	/// Lazy singleton: the first access searches the scene and caches the result, and while no
	/// instance exists every access searches again and returns null.
	/// </summary>
	public static csItemManager Inst => inst == null ? inst = FindObjectOfType<csItemManager>() : inst;

	/// <summary>
	/// Clears the selection so the box shows no highlight, no selected slot, empty labels and no
	/// equipped marker. Sell calls it before rearranging after an unequip.
	/// </summary>
	public void Init() {
		highLightTf.gameObject.SetActive(false);
		itmTmplt = null;
		explainLabel.text = string.Empty;
		sellLabel.text = string.Empty;
		// Moves the grid's parent back to its local origin.
		itemInDplBx.parent.localPosition = Vector3.zero;
		equipLblTf.gameObject.SetActive(false);
	}


	void Start() {
		SettingInAdvance();
	}

	/// <summary>
	/// Takes KindOfItem objects from pool 2 and parents them under the grid. Each button's click
	/// delegate targets the method named "Select" by string, with its one parameter bound to that
	/// slot's csItemTemplate, so Select must keep its name and its single csItemTemplate parameter.
	/// All slots start hidden.
	/// </summary>
	void SettingInAdvance() {
		for (int i = 0; i < csData.Inst.KindOfItem; i++) {
			Transform item = csObjectPool.Inst.GetObj(2);
			item.parent = itemInDplBx;
			// Reparenting through the parent setter keeps the world scale, so the local scale is
			// reset to one afterwards.
			item.localScale = Vector3.one;
			csItemTemplate csIT = item.GetComponent<csItemTemplate>();
			itmTemplates.Add(csIT);

			UIButton csUIB = item.GetComponent<UIButton>();
			EventDelegate csED = new EventDelegate(this, "Select");
			EventDelegate.Parameter csEDP = new EventDelegate.Parameter();
			csEDP.obj = csIT;
			csEDP.expectedType = typeof ( csItemTemplate );
			csED.parameters[0] = csEDP;

			EventDelegate.Add(csUIB.onClick, csED);
		}

		foreach (csItemTemplate item in itmTemplates) {
			item.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows every item kind with a nonzero stored quantity, in ID order, as a grid with a 74-unit
	/// pitch that runs rightward and then downward. For example, a panel clip width of 500 gives
	/// constX -148 and limit 5: the first five items sit at x -148, -74, 0, 74 and 148 on y 0, and
	/// the sixth wraps to x -148, y -74. A width of 400 or less gives -111 and four columns.
	/// </summary>
	public IEnumerator ArrangeItemInDplBox() {
		equipLbl.text = Linguist.instance.GetString(StringUID.SELL);

		for (int i = 0; i < csData.Inst.KindOfItem; i++) {
			itmTemplates[i].gameObject.SetActive(false);
		}

		// Every slot is hidden first and the layout waits until the end of the frame before
		// placing anything.
		yield return new WaitForEndOfFrame();

		int idx = 0; // itmTemplates's index

		int y = 0;
		var panelSc = itemInDplBx.GetComponentInParent<UIPanel>();
		int constX = panelSc.baseClipRegion.z > 400 ? -148 : -111;
		int limit = panelSc.baseClipRegion.z > 400 ? 5 : 4;

		int x = constX;

		for (int i = 0; i < csData.Inst.KindOfItem; i++) {
			//	~~~~~~~~~~~~~
			// Get quant
			//	~~~~~~~~~~~~~
			int itemQ = csData.Inst.GetInt(csWords.ITEM_QUANT + i);

			// A zero quantity does not advance idx, so the next owned item takes this same slot.
			if (itemQ == 0) {
				itmTemplates[idx].gameObject.SetActive(false);
				continue;
			}

			// Only this layout reparents slots onto the grid; the category coroutines leave each
			// slot's parent as it is.
			itmTemplates[idx].TmpltTf.parent = itemInDplBx;
			itmTemplates[idx].TmpltTf.localPosition = new Vector2 ( x , y );
			// SetID also picks the slot's icon from the item ID.
			itmTemplates[idx].SetID(i);
			itmTemplates[idx].SetQuant(itemQ);
			itmTemplates[idx].gameObject.SetActive(true);

			idx++;

			x += 74;

			// Wraps to a new row after every limit placed slots.
			if (idx % limit == 0) {
				y -= 74;
				x = constX;
			}
		}
	}

	/// <summary>
	/// Called from an equipment button. It switches the lobby to EQUIP state, reports the state
	/// name as a screen view, opens the item box and starts the coroutine for the category. The
	/// coroutines are started by string name, so their names must match these literals. int.Parse
	/// throws on a non-numeric button name, and a number outside 0 to 4 matches no case: the state
	/// still changes, but no box opens.
	/// </summary>
	public void EquipmentBtn(GameObject go) {
		accessory = (ACCESSORY) int.Parse(go.name);
		equipLbl.text = Linguist.instance.GetString(StringUID.EQUIP);

		csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.EQUIP;
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendView(csLobbyManager.Inst.uiState.ToString());

		switch (accessory) {
			case ACCESSORY.RING:
				csLobbyManager.Inst.ItemBoxOpen();
				StartCoroutine("ArrangeRing");
				break;
			case ACCESSORY.RING2:
				csLobbyManager.Inst.ItemBoxOpen();
				StartCoroutine("ArrangeRing2");
				break;
			case ACCESSORY.NECKLACE:
				csLobbyManager.Inst.ItemBoxOpen();
				StartCoroutine("ArrangeNeck");
				break;
			case ACCESSORY.MEDAL:
				csLobbyManager.Inst.ItemBoxOpen();
				StartCoroutine("ArrangeMedal");
				break;
			case ACCESSORY.POTION:
				csLobbyManager.Inst.ItemBoxOpen();
				StartCoroutine("ArrangePotion");
				break;
		}
	}

	/// <summary>
	/// Lays out the same grid as ArrangeItemInDplBox, but only over MEDAL_RANGE. The medal equipped
	/// on the cached mercenary is counted one extra and gets the equip marker. For example, an
	/// equipped medal with stored quantity 0 shows as 1 and stays visible.
	/// </summary>
	IEnumerator ArrangeMedal() {
		for (int i = 0; i < csData.Inst.KindOfItem; i++) {
			itmTemplates[i].gameObject.SetActive(false);
		}

		yield return new WaitForEndOfFrame();

		int idx = 0; // itmTemplates's index

		int y = 0;
		var panelSc = itemInDplBx.GetComponentInParent<UIPanel>();
		var constX = panelSc.baseClipRegion.z > 400 ? -148 : -111;
		var limit = panelSc.baseClipRegion.z > 400 ? 5 : 4;

		int x = constX;

		// The equipped ID is stored under the MEDAL prefix plus the mercenary ID; Sell writes 0
		// here on unequip.
		int curEquipID = csData.Inst.GetInt(csWords.MEDAL + csMercManager.Inst.CasheMrcTmplt.GetID());

		for (int i = csData.Inst.MEDAL_RANGE[0]; i < csData.Inst.MEDAL_RANGE[1]; i++) {
			//	~~~~~~~~~~~~~
			// Get quant
			//	~~~~~~~~~~~~~
			int itemQ = csData.Inst.GetInt(csWords.ITEM_QUANT + i);

			if (i == curEquipID) {
				// The marker is attached before the zero check, and the increment below makes that
				// item's count at least 1, so its slot is always shown.
				equipLblTf.parent = itmTemplates[idx].TmpltTf;
				equipLblTf.localPosition = Vector3.zero;
				equipLblTf.localScale = Vector3.one;
				equipLblTf.gameObject.SetActive(true);
				itemQ++;
			}

			if (itemQ == 0) {
				itmTemplates[idx].gameObject.SetActive(false);
				continue;
			}

			itmTemplates[idx].TmpltTf.localPosition = new Vector2 ( x , y );
			itmTemplates[idx].SetID(i);
			itmTemplates[idx].SetQuant(itemQ);
			itmTemplates[idx].gameObject.SetActive(true);

			idx++;

			x += 74;

			if (idx % limit == 0) {
				y -= 74;
				x = constX;
			}
		}
	}

	/// <summary>
	/// Follows the same pattern as ArrangeMedal, scanning from the start of RING0_RANGE to the end
	/// of RING5_RANGE and reading the equipped ring under the RING key.
	/// </summary>
	IEnumerator ArrangeRing() {
		for (int i = 0; i < csData.Inst.KindOfItem; i++) {
			itmTemplates[i].gameObject.SetActive(false);
		}

		yield return new WaitForEndOfFrame();

		int idx = 0; // itmTemplates's index

		int y = 0;
		var panelSc = itemInDplBx.GetComponentInParent<UIPanel>();
		var constX = panelSc.baseClipRegion.z > 400 ? -148 : -111;
		var limit = panelSc.baseClipRegion.z > 400 ? 5 : 4;

		int x = constX;

		int curEquipID = csData.Inst.GetInt(csWords.RING + csMercManager.Inst.CasheMrcTmplt.GetID());

		// One loop spans all the ring ranges, so every ring kind appears in a single list.
		for (int i = csData.Inst.RING0_RANGE[0]; i < csData.Inst.RING5_RANGE[1]; i++) {
			//	~~~~~~~~~~~~~
			// Get quant
			//	~~~~~~~~~~~~~
			int itemQ = csData.Inst.GetInt(csWords.ITEM_QUANT + i);

			if (i == curEquipID) {
				equipLblTf.parent = itmTemplates[idx].TmpltTf;
				equipLblTf.localPosition = Vector3.zero;
				equipLblTf.localScale = Vector3.one;
				equipLblTf.gameObject.SetActive(true);
				itemQ++;
			}

			if (itemQ == 0) {
				itmTemplates[idx].gameObject.SetActive(false);
				continue;
			}

			itmTemplates[idx].TmpltTf.localPosition = new Vector2 ( x , y );
			itmTemplates[idx].SetID(i);
			itmTemplates[idx].SetQuant(itemQ);
			itmTemplates[idx].gameObject.SetActive(true);

			idx++;

			x += 74;

			if (idx % limit == 0) {
				y -= 74;
				x = constX;
			}
		}
	}


	/// <summary>
	/// Scans the same ring ID span as ArrangeRing; only the equipped key differs (RING2), so both
	/// ring slots draw on the same ring stock.
	/// </summary>
	IEnumerator ArrangeRing2() {
		for (int i = 0; i < csData.Inst.KindOfItem; i++) {
			itmTemplates[i].gameObject.SetActive(false);
		}

		yield return new WaitForEndOfFrame();

		int idx = 0; // itmTemplates's index

		int y = 0;
		var panelSc = itemInDplBx.GetComponentInParent<UIPanel>();
		var constX = panelSc.baseClipRegion.z > 400 ? -148 : -111;
		var limit = panelSc.baseClipRegion.z > 400 ? 5 : 4;

		int x = constX;

		int curEquipID = csData.Inst.GetInt(csWords.RING2 + csMercManager.Inst.CasheMrcTmplt.GetID());

		for (int i = csData.Inst.RING0_RANGE[0]; i < csData.Inst.RING5_RANGE[1]; i++) {
			//	~~~~~~~~~~~~~
			// Get quant
			//	~~~~~~~~~~~~~
			int itemQ = csData.Inst.GetInt(csWords.ITEM_QUANT + i);

			if (i == curEquipID) {
				equipLblTf.parent = itmTemplates[idx].TmpltTf;
				equipLblTf.localPosition = Vector3.zero;
				equipLblTf.localScale = Vector3.one;
				equipLblTf.gameObject.SetActive(true);
				itemQ++;
			}

			if (itemQ == 0) {
				itmTemplates[idx].gameObject.SetActive(false);
				continue;
			}

			itmTemplates[idx].TmpltTf.localPosition = new Vector2 ( x , y );
			itmTemplates[idx].SetID(i);
			itmTemplates[idx].SetQuant(itemQ);
			itmTemplates[idx].gameObject.SetActive(true);

			idx++;

			x += 74;

			if (idx % limit == 0) {
				y -= 74;
				x = constX;
			}
		}
	}


	/// <summary>
	/// Follows the same pattern over NECK0_RANGE to NECK5_RANGE, using the NECKLACE key.
	/// </summary>
	IEnumerator ArrangeNeck() {
		for (int i = 0; i < csData.Inst.KindOfItem; i++) {
			itmTemplates[i].gameObject.SetActive(false);
		}

		yield return new WaitForEndOfFrame();

		int idx = 0; // itmTemplates's index

		int y = 0;
		var panelSc = itemInDplBx.GetComponentInParent<UIPanel>();
		var constX = panelSc.baseClipRegion.z > 400 ? -148 : -111;
		var limit = panelSc.baseClipRegion.z > 400 ? 5 : 4;

		int x = constX;

		int curEquipID = csData.Inst.GetInt(csWords.NECKLACE + csMercManager.Inst.CasheMrcTmplt.GetID());

		for (int i = csData.Inst.NECK0_RANGE[0]; i < csData.Inst.NECK5_RANGE[1]; i++) {
			//	~~~~~~~~~~~~~
			// Get quant
			//	~~~~~~~~~~~~~
			int itemQ = csData.Inst.GetInt(csWords.ITEM_QUANT + i);

			if (i == curEquipID) {
				equipLblTf.parent = itmTemplates[idx].TmpltTf;
				equipLblTf.localPosition = Vector3.zero;
				equipLblTf.localScale = Vector3.one;
				equipLblTf.gameObject.SetActive(true);
				itemQ++;
			}

			if (itemQ == 0) {
				itmTemplates[idx].gameObject.SetActive(false);
				continue;
			}

			itmTemplates[idx].TmpltTf.localPosition = new Vector2 ( x , y );
			itmTemplates[idx].SetID(i);
			itmTemplates[idx].SetQuant(itemQ);
			itmTemplates[idx].gameObject.SetActive(true);

			idx++;

			x += 74;

			if (idx % limit == 0) {
				y -= 74;
				x = constX;
			}
		}
	}

	/// <summary>
	/// Follows the same pattern over POTI0_RANGE to POTI5_RANGE, using the POTION key.
	/// </summary>
	IEnumerator ArrangePotion() {
		for (int i = 0; i < csData.Inst.KindOfItem; i++) {
			itmTemplates[i].gameObject.SetActive(false);
		}

		yield return new WaitForEndOfFrame();

		int idx = 0; // itmTemplates's index

		int y = 0;
		var panelSc = itemInDplBx.GetComponentInParent<UIPanel>();
		var constX = panelSc.baseClipRegion.z > 400 ? -148 : -111;
		var limit = panelSc.baseClipRegion.z > 400 ? 5 : 4;

		int x = constX;

		int curEquipID = csData.Inst.GetInt(csWords.POTION + csMercManager.Inst.CasheMrcTmplt.GetID());

		for (int i = csData.Inst.POTI0_RANGE[0]; i < csData.Inst.POTI5_RANGE[1]; i++) {
			//	~~~~~~~~~~~~~
			// Get quant
			//	~~~~~~~~~~~~~
			int itemQ = csData.Inst.GetInt(csWords.ITEM_QUANT + i);

			if (i == curEquipID) {
				equipLblTf.parent = itmTemplates[idx].TmpltTf;
				equipLblTf.localPosition = Vector3.zero;
				equipLblTf.localScale = Vector3.one;
				equipLblTf.gameObject.SetActive(true);
				itemQ++;
			}

			if (itemQ == 0) {
				itmTemplates[idx].gameObject.SetActive(false);
				continue;
			}

			itmTemplates[idx].TmpltTf.localPosition = new Vector2 ( x , y );
			itmTemplates[idx].SetID(i);
			itmTemplates[idx].SetQuant(itemQ);
			itmTemplates[idx].gameObject.SetActive(true);

			idx++;

			x += 74;

			if (idx % limit == 0) {
				y -= 74;
				x = constX;
			}
		}
	}

	//	~~~~~~~~~~~~~
	//
	//	Items are sent to me for selecting
	//	and arranging
	//
	//	~~~~~~~~~~~~~
	public void Select(csItemTemplate csit) {
		// Every slot's click lands here; in any state other than ITEM or EQUIP the click does
		// nothing.
		switch (csLobbyManager.Inst.uiState) {
			//	~~~~~~~~~~~~~
			//	In this method, item positions and status are to be arranged.
			//	~~~~~~~~~~~~~
			case csLobbyManager.UISTATE.ITEM:
				//	~~~~~~~~~~~~~
				// For an UI operation, reference on clicked item.
				//	~~~~~~~~~~~~~
				itmTmplt = csit;

				//	~~~~~~~~~~~~~
				// Highlight to clicked item
				//	~~~~~~~~~~~~~
				highLightTf.parent = csit.TmpltTf;
				highLightTf.localPosition = Vector3.zero;
				highLightTf.localScale = Vector3.one;
				highLightTf.gameObject.SetActive(true);

				//	~~~~~~~~~~~~~
				// Explain label arrange.
				//	~~~~~~~~~~~~~
				string[] stats = csData.Inst.GetItemStat(csit.GetID());
				string attrib = csData.Inst.GetItemDescription(stats);
				int price;
				// GetItemString returns the item text and hands its price back through the out
				// parameter.
				explainLabel.text = csData.Inst.GetItemString(
					csit.GetID(),
					out price
				) + "\r\n" + attrib;

				//	~~~~~~~~~~~~~
				// Sell label arrange.
				//	~~~~~~~~~~~~~
				sellPrice = price;
				// The "0" format prints the price with no decimal places, followed by the gdStr
				// suffix.
				sellLabel.text = sellPrice.ToString("0") + csWords.gdStr;
				break;

			//	~~~~~~~~~~~~~
			//	When equip mode
			//	~~~~~~~~~~~~~
			case csLobbyManager.UISTATE.EQUIP:
				itmTmplt = csit;

				highLightTf.parent = csit.TmpltTf;
				highLightTf.localPosition = Vector3.zero;
				highLightTf.localScale = Vector3.one;
				highLightTf.gameObject.SetActive(true);
				// All switch sections share one scope, so the attrib, stats and price declared in
				// the ITEM case are reused here and must be assigned before use.
				attrib = string.Empty;

				//	~~~~~~~~~~~~~
				//  Get stats from template
				//	~~~~~~~~~~~~~
				stats = csData.Inst.GetItemStat(csit.GetID());

				// Builds colour-tagged stat text and skips entries equal to "0". Index 0 is hp, 1
				// is atk and 2 is def; 3 is looked up as a trait and 4 as a weapon trait; indices
				// above 4 are ignored. For example, stats {"10","0","5","0","0"} in English give
				// "[58FA58]hp+10[-] [5882FA]def+5[-] ".
				for (int i = 0; i < stats.Length; i++) {
					if (stats[i] != "0")
					{
						//	~~~~~~~~~~~~~
						// adding color format %
						//	~~~~~~~~~~~~~
						if (i == 0) {
							// English gets English labels; any other language falls back
							// to Korean.
							attrib += Linguist.instance.currentLanguage == LanguageUID.ENGLISH ?
								"[58FA58]hp+" + stats[i] + "[-] " : "[58FA58]체력+" + stats[i] + "[-] ";
						}
						else if (i == 1) {
							attrib += Linguist.instance.currentLanguage == LanguageUID.ENGLISH ?
								"[FE2E2E]atk+" + stats[i] + "[-] " : "[FE2E2E]공격력+" + stats[i] + "[-] ";
						}
						else if (i == 2) {
							attrib += Linguist.instance.currentLanguage == LanguageUID.ENGLISH ?
								"[5882FA]def+" + stats[i] + "[-] " : "[5882FA]방어력+" + stats[i] + "[-] ";
						}
						else if (i == 3) {
							// The lookup takes and returns an array, so the single stat is wrapped
							// in one and the first result is used.
							attrib += "[FFBF00]" + csData.Inst.GetTraitString(
								new[] {
									stats[i]
								}
							)[0] + "[-] ";
						}
						else if (i == 4) {
							attrib += "[FFFF00]" + csData.Inst.GetWeaponTraitString(
								new[] {
									stats[i]
								}
							)[0] + "[-] ";
						}
					}
				}

				//	~~~~~~~~~~~~~
				// Explain label arrange.
				//	~~~~~~~~~~~~~
				explainLabel.text = csData.Inst.GetItemString(
					csit.GetID(),
					out price
				) + "\r\n" + attrib;
				// The sell label is cleared in equip mode; the price returned here is not shown.
				sellLabel.text = string.Empty;

				// tempID stays 0 if accessory matches no case.
				int tempID = 0;

				switch (accessory) {
					case ACCESSORY.RING:
						tempID = csData.Inst.GetInt(csWords.RING + csMercManager.Inst.CasheMrcTmplt.GetID());
						break;
					case ACCESSORY.RING2:
						tempID = csData.Inst.GetInt(csWords.RING2 + csMercManager.Inst.CasheMrcTmplt.GetID());
						break;
					case ACCESSORY.NECKLACE:
						tempID = csData.Inst.GetInt(csWords.NECKLACE + csMercManager.Inst.CasheMrcTmplt.GetID());
						break;
					case ACCESSORY.MEDAL:
						tempID = csData.Inst.GetInt(csWords.MEDAL + csMercManager.Inst.CasheMrcTmplt.GetID());
						break;
					case ACCESSORY.POTION:
						tempID = csData.Inst.GetInt(csWords.POTION + csMercManager.Inst.CasheMrcTmplt.GetID());
						break;
				}

				// Sell makes the same comparison, so this label reflects what the button will do:
				// unequip when the selected item is the equipped one, equip otherwise.
				if (csit.GetID() == tempID) {
					equipLbl.text = Linguist.instance.GetString(StringUID.UNEQUIP);
				}
				else {
					equipLbl.text = Linguist.instance.GetString(StringUID.EQUIP);
				}

				break;
		}
	}


	/// <summary>
	/// The action button's handler, whose label Select or ArrangeItemInDplBox sets to sell, equip
	/// or unequip. It needs a slot recorded by Select.
	/// </summary>
	public void Sell() {
		if (itmTmplt == null) return;

		switch (csLobbyManager.Inst.uiState) {
			case csLobbyManager.UISTATE.ITEM:
				// Unity's bool conversion of objects is also false for a destroyed slot.
				if (!itmTmplt) return;

				// The quantity comes from storage, not from the slot's label; at 0 or below
				// nothing is sold.
				int temp = csData.Inst.GetInt(csWords.ITEM_QUANT + itmTmplt.GetID());
				if (temp <= 0) return;

				temp--;

				// 퀀트 
				itmTmplt.QuantLbl.text = temp.ToString();
				csData.Inst.Set(
					csWords.ITEM_QUANT + itmTmplt.GetID(),
					temp
				);

				// 골드 
				csData.Inst.Gold += sellPrice;
				// Saves gold after adding the sellPrice cached by the last Select in ITEM state,
				// then refreshes the lobby's gold display.
				csData.Inst.Set(
					csWords.GOLD,
					csData.Inst.Gold
				);
				csLobbyManager.Inst.GoldUpdate();

				// 팔았는데 0개면 사라지게
				if (temp <= 0) {
					// The emptied slot is hidden but the grid is not rearranged, so a gap stays
					// until the next layout.
					itmTmplt.gameObject.SetActive(false);
				}

				break;
			case csLobbyManager.UISTATE.EQUIP:
				float[] _stats = new float[6];
				switch (accessory) {
					case ACCESSORY.RING:
						// Selecting the ring that is already equipped unequips it; any other ring
						// is equipped in its place.
						int tempID = csData.Inst.GetInt(csWords.RING + csMercManager.Inst.CasheMrcTmplt.GetID());
						// On unequip, one unit goes back to stock, 0 is stored as equipped, the
						// sprite shows "empty" and the mercenary's ring is cleared. Init and the
						// rearrange then keep the box open with the new state; for example, stock
						// 2 becomes 3.
						if (tempID == itmTmplt.GetID()) {
							int qt = csData.Inst.GetInt(csWords.ITEM_QUANT + tempID);
							qt++;
							csData.Inst.Set(
								csWords.ITEM_QUANT + tempID,
								qt
							);
							csData.Inst.Set(
								csWords.RING + csMercManager.Inst.CasheMrcTmplt.GetID(),
								0
							);
							csMercManager.Inst.RingSpr.spriteName = "empty";
							csMercManager.Inst.CasheMrcTmplt.SetRing(0);

							//	~~~~~~~~~~~~~
							// Item list recearche.
							//	~~~~~~~~~~~~~
							Init();
							StartCoroutine("ArrangeRing");
						}
						else {
							//	~~~~~~~~~~~~~
							// Surpress the equipment already.
							//	~~~~~~~~~~~~~

							// Return current item. Only when we have one.
							if (tempID != 0) {
								int qt = csData.Inst.GetInt(csWords.ITEM_QUANT + tempID);
								qt++;
								csData.Inst.Set(
									csWords.ITEM_QUANT + tempID,
									qt
								);
							}

							// Progress current item
							csData.Inst.Set(
								csWords.RING + csMercManager.Inst.CasheMrcTmplt.GetID(),
								itmTmplt.GetID()
							);
							// The new item's stock drops by one but never below 0. For example,
							// swapping equipped A (stock 0) for B (stock 2) leaves A at 1 and B at
							// 1, with B stored as equipped.
							int q = csData.Inst.GetInt(csWords.ITEM_QUANT + itmTmplt.GetID());
							q -= q > 0 ? 1 : 0;
							csData.Inst.Set(
								csWords.ITEM_QUANT + itmTmplt.GetID(),
								q
							);
							csMercManager.Inst.RingSpr.spriteName = csWords.itmStr + itmTmplt.GetID();
							csMercManager.Inst.CasheMrcTmplt.SetRing(itmTmplt.GetID());
							// Equipping closes the box, while unequipping leaves it open.
							csLobbyManager.Inst.ItemBoxClose();
						}

						break;
					// The RING2 case repeats the ring steps with the RING2 key, Ring2Spr and
					// SetRing2.
					case ACCESSORY.RING2:
						tempID = csData.Inst.GetInt(csWords.RING2 + csMercManager.Inst.CasheMrcTmplt.GetID());
						if (tempID == itmTmplt.GetID()) {
							int qt = csData.Inst.GetInt(csWords.ITEM_QUANT + tempID);
							qt++;
							csData.Inst.Set(
								csWords.ITEM_QUANT + tempID,
								qt
							);
							csData.Inst.Set(
								csWords.RING2 + csMercManager.Inst.CasheMrcTmplt.GetID(),
								0
							);
							csMercManager.Inst.Ring2Spr.spriteName = "empty";
							csMercManager.Inst.CasheMrcTmplt.SetRing2(0);

							//	~~~~~~~~~~~~~
							// Item list recearche.
							//	~~~~~~~~~~~~~
							Init();
							StartCoroutine("ArrangeRing2");
						}
						else {
							//	~~~~~~~~~~~~~
							// Surpress the equipment already.
							//	~~~~~~~~~~~~~

							// Return current item. Only when we have one.
							if (tempID != 0) {
								int qt = csData.Inst.GetInt(csWords.ITEM_QUANT + tempID);
								qt++;
								csData.Inst.Set(
									csWords.ITEM_QUANT + tempID,
									qt
								);
							}

							// Progress current item
							csData.Inst.Set(
								csWords.RING2 + csMercManager.Inst.CasheMrcTmplt.GetID(),
								itmTmplt.GetID()
							);
							int q = csData.Inst.GetInt(csWords.ITEM_QUANT + itmTmplt.GetID());
							q -= q > 0 ? 1 : 0;
							csData.Inst.Set(
								csWords.ITEM_QUANT + itmTmplt.GetID(),
								q
							);
							csMercManager.Inst.Ring2Spr.spriteName = csWords.itmStr + itmTmplt.GetID();
							csMercManager.Inst.CasheMrcTmplt.SetRing2(itmTmplt.GetID());
							csLobbyManager.Inst.ItemBoxClose();
						}

						break;
					// The necklace case repeats the same steps with the NECKLACE key, NeckSpr and
					// SetNecklace.
					case ACCESSORY.NECKLACE:
						tempID = csData.Inst.GetInt(csWords.NECKLACE + csMercManager.Inst.CasheMrcTmplt.GetID());
						if (tempID == itmTmplt.GetID()) {
							int qt = csData.Inst.GetInt(csWords.ITEM_QUANT + tempID);
							qt++;
							csData.Inst.Set(
								csWords.ITEM_QUANT + tempID,
								qt
							);
							csData.Inst.Set(
								csWords.NECKLACE + csMercManager.Inst.CasheMrcTmplt.GetID(),
								0
							);
							csMercManager.Inst.NeckSpr.spriteName = "empty";
							csMercManager.Inst.CasheMrcTmplt.SetNecklace(0);

							//	~~~~~~~~~~~~~
							// Item list recearche.
							//	~~~~~~~~~~~~~
							Init();
							StartCoroutine("ArrangeNeck");
						}
						else {
							//	~~~~~~~~~~~~~
							// Surpress the equipment already.
							//	~~~~~~~~~~~~~

							// Return current item. Only when we have one.
							if (tempID != 0) {
								int qt = csData.Inst.GetInt(csWords.ITEM_QUANT + tempID);
								qt++;
								csData.Inst.Set(
									csWords.ITEM_QUANT + tempID,
									qt
								);
							}

							// Progress current item
							csData.Inst.Set(
								csWords.NECKLACE + csMercManager.Inst.CasheMrcTmplt.GetID(),
								itmTmplt.GetID()
							);
							int q = csData.Inst.GetInt(csWords.ITEM_QUANT + itmTmplt.GetID());
							q -= q > 0 ? 1 : 0;
							csData.Inst.Set(
								csWords.ITEM_QUANT + itmTmplt.GetID(),
								q
							);
							csMercManager.Inst.NeckSpr.spriteName = csWords.itmStr + itmTmplt.GetID();
							csMercManager.Inst.CasheMrcTmplt.SetNecklace(itmTmplt.GetID());
							csLobbyManager.Inst.ItemBoxClose();
						}

						break;
					// The medal case repeats the same steps with the MEDAL key, MedalSpr and
					// SetMedal.
					case ACCESSORY.MEDAL:
						tempID = csData.Inst.GetInt(csWords.MEDAL + csMercManager.Inst.CasheMrcTmplt.GetID());
						if (tempID == itmTmplt.GetID()) {
							int qt = csData.Inst.GetInt(csWords.ITEM_QUANT + tempID);
							qt++;
							csData.Inst.Set(
								csWords.ITEM_QUANT + tempID,
								qt
							);
							csData.Inst.Set(
								csWords.MEDAL + csMercManager.Inst.CasheMrcTmplt.GetID(),
								0
							);
							csMercManager.Inst.MedalSpr.spriteName = "empty";
							csMercManager.Inst.CasheMrcTmplt.SetMedal(0);

							//	~~~~~~~~~~~~~
							// Item list recearche.
							//	~~~~~~~~~~~~~
							Init();
							StartCoroutine("ArrangeMedal");
						}
						else {
							//	~~~~~~~~~~~~~
							// Surpress the equipment already.
							//	~~~~~~~~~~~~~

							// Return current item. Only when we have one.
							if (tempID != 0) {
								int qt = csData.Inst.GetInt(csWords.ITEM_QUANT + tempID);
								qt++;
								csData.Inst.Set(
									csWords.ITEM_QUANT + tempID,
									qt
								);
							}

							// Progress current item
							csData.Inst.Set(
								csWords.MEDAL + csMercManager.Inst.CasheMrcTmplt.GetID(),
								itmTmplt.GetID()
							);
							int q = csData.Inst.GetInt(csWords.ITEM_QUANT + itmTmplt.GetID());
							q -= q > 0 ? 1 : 0;
							csData.Inst.Set(
								csWords.ITEM_QUANT + itmTmplt.GetID(),
								q
							);
							csMercManager.Inst.MedalSpr.spriteName = csWords.itmStr + itmTmplt.GetID();
							csMercManager.Inst.CasheMrcTmplt.SetMedal(itmTmplt.GetID());
							csLobbyManager.Inst.ItemBoxClose();
						}

						break;
					// The potion case repeats the same steps with the POTION key, PotiSpr and
					// SetPotion.
					case ACCESSORY.POTION:
						tempID = csData.Inst.GetInt(csWords.POTION + csMercManager.Inst.CasheMrcTmplt.GetID());
						if (tempID == itmTmplt.GetID()) {
							int qt = csData.Inst.GetInt(csWords.ITEM_QUANT + tempID);
							qt++;
							csData.Inst.Set(
								csWords.ITEM_QUANT + tempID,
								qt
							);
							csData.Inst.Set(
								csWords.POTION + csMercManager.Inst.CasheMrcTmplt.GetID(),
								0
							);
							csMercManager.Inst.PotiSpr.spriteName = "empty";
							csMercManager.Inst.CasheMrcTmplt.SetPotion(0);

							//	~~~~~~~~~~~~~
							// Item list recearche.
							//	~~~~~~~~~~~~~
							Init();
							StartCoroutine("ArrangePotion");
						}
						else {
							//	~~~~~~~~~~~~~
							// Surpress the equipment already.
							//	~~~~~~~~~~~~~

							// Return current item. Only when we have one.
							if (tempID != 0) {
								int qt = csData.Inst.GetInt(csWords.ITEM_QUANT + tempID);
								qt++;
								csData.Inst.Set(
									csWords.ITEM_QUANT + tempID,
									qt
								);
							}

							// Progress current item
							csData.Inst.Set(
								csWords.POTION + csMercManager.Inst.CasheMrcTmplt.GetID(),
								itmTmplt.GetID()
							);
							int q = csData.Inst.GetInt(csWords.ITEM_QUANT + itmTmplt.GetID());
							q -= q > 0 ? 1 : 0;
							csData.Inst.Set(
								csWords.ITEM_QUANT + itmTmplt.GetID(),
								q
							);
							csMercManager.Inst.PotiSpr.spriteName = csWords.itmStr + itmTmplt.GetID();
							csMercManager.Inst.CasheMrcTmplt.SetPotion(itmTmplt.GetID());
							csLobbyManager.Inst.ItemBoxClose();
						}

						break;
				}

				//	~~~~~~~~~~~~~
				// Stat changes.
				//	~~~~~~~~~~~~~
				csMercManager.Inst.CasheMrcTmplt.SetTraits();
				csMercManager.Inst.CasheMrcTmplt.SetDisplay();
				// This runs after every EQUIP action, equip or unequip: traits and the display are
				// recomputed first, then the six displayed stats are pushed to the mercenary
				// manager.
				_stats = csMercManager.Inst.CasheMrcTmplt.GetDisplayedStats();
				csMercManager.Inst.SetStat(
					_stats[0],
					_stats[1],
					_stats[2],
					_stats[3],
					_stats[4],
					_stats[5]
				);
				break;
		}
	}
}
