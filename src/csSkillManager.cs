using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Skill box controller beside csLobbyManager: lists the discovered skills with their levels and
/// levels the selected one up for gold.
/// </summary>
public class csSkillManager : MonoBehaviour {
	#region Inspectors

	/// <summary>
	/// The skill box's transform box; the lobby's back key closes it.
	/// </summary>
	public GameObject TransformerBox;

	[SerializeField]
	Transform skillInDplBx;

	[SerializeField]
	Transform highLightTf;

	[SerializeField] // Show on inspect only
	UILabel explainLabel;

	[SerializeField] // Show on inspect only
	UILabel costLabel;

	#endregion

	/// <summary>
	/// The top skill level: skill_stat holds 10 levels.
	/// </summary>
	const int maxLevel = 10;

	/// <summary>
	/// One item template per skill slot; the template's quantity label shows the skill level.
	/// </summary>
	List<csItemTemplate> sklTemplates = new List<csItemTemplate>();
	csItemTemplate sklTmplt;

	void Start() {
		for (int i = 0; i <= csData.Inst.KindOfSkill; i++) {
			// Copies of the item template of pool slot 2, kept apart from the pooled ones that
			// csItemManager takes.
			Transform skill = ((GameObject)Instantiate(csObjectPool.Inst.poolList[2].pooledObject)).transform;
			skill.parent = skillInDplBx;
			skill.localScale = Vector3.one;
			csItemTemplate csIT = skill.GetComponent<csItemTemplate>();
			sklTemplates.Add(csIT);

			UIButton csUIB = skill.GetComponent<UIButton>();
			EventDelegate csED = new EventDelegate(this, "Select");
			EventDelegate.Parameter csEDP = new EventDelegate.Parameter();
			csEDP.obj = csIT;
			csEDP.expectedType = typeof ( csItemTemplate );
			csED.parameters[0] = csEDP;

			EventDelegate.Add(csUIB.onClick, csED);
		}

		foreach (csItemTemplate skill in sklTemplates) {
			skill.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// One cell for every discovered skill slot, in slot order, 74 apart.
	/// </summary>
	public IEnumerator ArrangeSkillInDplBox() {
		highLightTf.gameObject.SetActive(false);
		sklTmplt = null;
		explainLabel.text = string.Empty;
		costLabel.text = string.Empty;

		for (int i = 0; i < sklTemplates.Count; i++) {
			sklTemplates[i].gameObject.SetActive(false);
		}

		yield return new WaitForEndOfFrame();

		int idx = 0;
		for (int i = 0; i <= csData.Inst.KindOfSkill; i++) {
			if (csData.Inst.GetInt(csWords.SKILL_DISCOV + i) == 0) {
				continue;
			}

			sklTemplates[idx].TmpltTf.localPosition = new Vector2 ( 0 , -74 * idx );
			sklTemplates[idx].SetID(i);
			sklTemplates[idx].IconSpr.spriteName = csWords.sklStr + i;
			sklTemplates[idx].SetQuant(csData.Inst.GetInt(csWords.SKILL_LEVEL + i));
			sklTemplates[idx].gameObject.SetActive(true);
			idx++;
		}
	}

	/// <summary>
	/// Shows the skill's name, explanation, level and the gold its next level costs.
	/// </summary>
	public void Select(csItemTemplate csIT) {
		sklTmplt = csIT;
		highLightTf.position = csIT.TmpltTf.position;
		highLightTf.gameObject.SetActive(true);

		int id = csIT.GetID();
		string expla;
		string name = csData.Inst.GetSkillString(id, out expla);
		int lv = csData.Inst.GetInt(csWords.SKILL_LEVEL + id);
		explainLabel.text = name + " " + csWords.lvStr + lv + "\n" + expla;
		costLabel.text = lv >= maxLevel ? "max" : csData.Inst.GetSkillLevelUpCost(lv).ToString("0") + csWords.gdStr;
	}

	/// <summary>
	/// Raises the selected skill's SKILL_LEVEL for its cost in gold, up to the top level.
	/// </summary>
	public void LevelUp() {
		if (sklTmplt == null) {
			return;
		}

		int id = sklTmplt.GetID();
		int lv = csData.Inst.GetInt(csWords.SKILL_LEVEL + id);
		if (lv >= maxLevel) {
			return;
		}
		int cost = csData.Inst.GetSkillLevelUpCost(lv);
		if (csData.Inst.Gold < cost) {
			csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_GOLD);
			return;
		}

		csData.Inst.Gold -= cost;
		csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);
		csLobbyManager.Inst.GoldUpdate();

		csData.Inst.Set(csWords.SKILL_LEVEL + id, lv + 1);
		sklTmplt.SetQuant(lv + 1);
		Select(sklTmplt);
	}
}
