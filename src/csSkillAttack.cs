using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The party's skills, fired when the skill gauge is full: each deployed player's discovered class
/// skill hits every enemy (SKILL_TARGET 1) or heals every player (0) with its power at its level.
/// </summary>
public class csSkillAttack : MonoBehaviour
{
	static csSkillAttack inst;

	public static csSkillAttack Inst
	{
		get
		{
			if (inst == null) inst = FindObjectOfType<csSkillAttack>();
			return inst;
		}
	}

	/// <summary>
	/// csData.DiscoverSkill's class-to-slot map; -1 for a class that has no skill.
	/// </summary>
	int GetSkillSlot(int cls)
	{
		if (cls == 0) return 0;
		if (cls == 10) return 2;
		if (cls == 11) return 1;
		if (cls == 20) return 3;
		if (cls == 22) return 4;
		if (cls == 31) return 5;
		if (cls == 33) return 6;
		if (cls >= 40 && cls <= 47) return cls - 33;
		if (cls >= 50 && cls <= 68) return cls - 35;
		if (cls == 69) return csData.Inst.KindOfSkill;
		return -1;
	}

	IEnumerator SkillAttack()
	{
		List<GameObject> effects = new List<GameObject>();
		// Cells 0..5 hold the players, 6..11 the enemies.
		for (int i = 0; i < 6; i++)
		{
			csUnit player = csGrid.Inst.GridUnits[i];
			if (!player || player.unitState == csUnit.UNITSTATE.DEATH) continue;
			int slot = GetSkillSlot(player.classID);
			if (slot < 0 || csData.Inst.GetInt(csWords.SKILL_DISCOV + slot) == 0) continue;

			int power = csData.Inst.GetSkillPower(slot, csData.Inst.GetInt(csWords.SKILL_LEVEL + slot));
			bool toEnemy = csData.Inst.GetInt(csWords.SKILL_TARGET + slot) == 1;
			int first = toEnemy ? 6 : 0;
			for (int j = first; j < first + 6; j++)
			{
				csUnit target = csGrid.Inst.GridUnits[j];
				if (!target || target.unitState == csUnit.UNITSTATE.DEATH) continue;
				Transform effect = csObjectPool.Inst.GetSkill();
				effect.position = target.ChTf.position + Vector3.back;
				effect.gameObject.SetActive(true);
				effects.Add(effect.gameObject);
				if (toEnemy) target.Damage(power, false);
				else target.Heal(power);
			}
			yield return new WaitForSeconds(0.2f);
		}
		foreach (GameObject effect in effects) effect.SetActive(false);
	}
}
