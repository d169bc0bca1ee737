/*
 * Holds one combatant's battle stats and builds them in one of two ways: enemies get them directly
 * from the SetStat overloads that take numbers, and allies get them from SetStat(trueID).
 * SetStat(trueID) reads the ally's saved base values and equipped items from csData. It joins
 * their trait codes into '/'-separated strings and passes them to SetTraits and SetWeaponTraits,
 * which raise the shared factors array and the rate, status and flag fields. Only after that does
 * it compute mhp, atk, def and lck with those factors, so the trait calls must come first. Most
 * values use ObscuredInt, ObscuredFloat or ObscuredBool from the CodeStage anti-cheat library,
 * which convert implicitly to plain types in the getters.
 */
using UnityEngine;

public class csStat : MonoBehaviour 
{
	/// <summary>
	/// Maximum HP. MHP has no setter, so outside this class it changes only through the SetStat
	/// overloads, and each of them also resets chp to this value.
	/// </summary>
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt mhp;
	
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt chp;
	
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt atk;
	
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt def;
	
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt lck;

	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt gold;
	
	/// <summary>
	/// These three status values are ints, not flags. SetWeaponTraits adds 3 to 6 to them for each
	/// matching code, and the public setters in the region below let other code overwrite them.
	/// </summary>
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt isSleepEnemy;
		
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt isParalyzeEnemy;
		
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt isBerserker;

	/// <summary>
	/// Integer amounts raised only by weapon trait codes 50, 59, 60, 69, 70, 78, 79 and 80 in
	/// SetWeaponTraits.
	/// </summary>
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt suckBlood;
		
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt suckDef;
		
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt suckAtk;
		
	/// <summary>
	/// Starts at 1 while the other rates start at 0. Both SetStat and SetWeaponTraits add to the
	/// current value instead of replacing it, so calling either twice on the same component stacks
	/// the inputs.
	/// </summary>
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat addDmgRate = 1f;
	
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat criRate = 0f;
		
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat avoidRate = 0f;
	
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat addHealRate = 0f;
	
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat poisonDmgRate = 0f;
	
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat bleedDmgRate = 0f;
		
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool isDoubleAtk;
	
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool isRowAtk;
		
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool isColumnAtk;

	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool isIgnoreDef;
	
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool immuneToSleep;
	
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool immuneToParalyze;
	
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool immuneToBerserker;
	
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool immuneToPoison;
	
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool immuneToBleed;
	
	/// <summary>
	/// Multipliers for hp, atk, def and lck, in that index order, read by SetStat(trueID).
	/// SetTraits only ever adds to them and nothing in this class resets them, so running SetTraits
	/// twice stacks the bonuses.
	/// </summary>
	private float[] factors = new float[4] {1f, 1f, 1f, 1f};
		
	/// <summary>
	/// trigger, cannotavoid, consume and sleepOwner are set true only by weapon trait codes 87 to
	/// 90, and no code here sets them back to false.
	/// </summary>
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool trigger;
		
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool cannotavoid;
		
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool consume;	
	
	/// <summary>
	/// criDmg, reduceDmg and armorPenet are plain, not obscured, types and are changed only by
	/// SetTraits.
	/// </summary>
	[SerializeField] 
	private float criDmg = 1f;
		
	[SerializeField] 
	private float reduceDmg;
		
	[SerializeField] 
	private int armorPenet;
		
	[SerializeField] 
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool sleepOwner;
	



	public int MHP
	{
		get { return mhp; }
	}

	public int CHP
	{
		get { return chp; }
		// The setter caps at mhp but has no lower bound. For example, with mhp 50, setting 70
		// stores 50.
		set 
		{ 
			chp = value;
			if(chp > mhp) chp = mhp;
		}	// did not limit to min value
	}
	
	public int ATK
	{
		get { return atk; }
		// Negative input is stored as 0. DEF below follows the same rule.
		set 
		{ 
			atk = value;
			if(atk < 0) atk = 0;
		}
	}
	
	public int DEF
	{
		get { return def; }
		set 
		{ 
			def = value;
			if(def < 0) def = 0;
		}	
	}
	
	public int LCK
	{
		get { return lck; }
		// Clamped to the range 0 to 100 inclusive. For example, 130 becomes 100 and -5 becomes 0.
		set
		{
			lck = value;
			if(lck > 100) lck = 100;
			else if(lck < 0) lck = 0;			
		}
	}

	public int Gold
	{
		get { return gold; }
	}
	
	public int SuckBlood
	{
		get { return suckBlood; }
	}
	
	public int SuckDef
	{
		get { return suckDef; }
	}

	public int SuckAtk
	{
		get { return suckAtk; }
	}
	
	public float AddDmgRate
	{
		get { return addDmgRate; }
	}

	public float CriRate
	{
		get { return criRate; }
	}

	public float AvoidRate
	{
		get { return avoidRate; }
	}

	public float AddHealRate
	{
		get { return addHealRate; }
	}

	public float PoisonDmgRate
	{
		get { return poisonDmgRate; }
	}

	public float BleedDmgRate
	{
		get { return bleedDmgRate; }
	}

	public bool IsDoubleAtk
	{
		get { return isDoubleAtk; }
	}
	
	public bool IsRowAtk
	{
		get { return isRowAtk; }
	}
	
	public bool IsColumnAtk
	{
		get { return isColumnAtk; }	
	}

	public bool IsIgnoreDef
	{
		get { return isIgnoreDef; }	
	}
	
	public bool ImmuneToSleep
	{
		get { return immuneToSleep; }
	}
	
	public bool ImmuneToParalyze
	{
		get { return immuneToParalyze; }
	}
	
	public bool ImmuneToBerserker
	{
		get { return immuneToBerserker; }
	}
	
	public bool ImmuneToPoison
	{
		get { return immuneToPoison; }
	}

	public bool ImmuneToBleed
	{
		get { return immuneToBleed; }
	}

	#region status for trigger by weapon (battle momentum only not bonus only)
			
	/// <summary>
	/// Public setters let battle code overwrite the totals that SetWeaponTraits accumulated.
	/// </summary>
	public int IsSleepEnemy
	{
		set { isSleepEnemy = value; }
		get { return isSleepEnemy; }
	}
	
	public int IsParalyzeEnemy
	{
		set { isParalyzeEnemy = value; }
		get { return isParalyzeEnemy; }
	}
	
	public int IsBerserker
	{
		set { isBerserker = value; }
		get { return isBerserker; }
	}
	
	public bool Trigger
	{
		get { return trigger; }
	}
	
	public bool Cannotavoid
	{
		get { return cannotavoid; }
	}
	
	public bool Consume
	{
		get { return consume; }
	}
	
	public bool SleepOwner
	{
		get { return sleepOwner; }
	}
	
	public float CriDmg
	{
		get { return criDmg; }
	}
	
	public float ReduceDmg
	{
		get { return reduceDmg; }
	}

	public int ArmorPenet
	{
		get { return armorPenet; }
	}

	#endregion
	
	/// <summary>
	/// Sets the stat. for load enemy
	/// </summary>
	public void SetStat(int hp, int at, int df, int gd, int lk, int sleep, int paral, int bsk, 
		float dmg, float cri, float heal, float poi, float blee, 
		int douatk, int rowatk, int colatk, int ignatk)
	{
		// chp is copied from mhp, so every enemy loaded here starts at full health.
		mhp = hp;
		chp = mhp;
		atk = at;
		def = df;
		lck = lk;
		gold = gd;
		isSleepEnemy = sleep;
		isParalyzeEnemy = paral;
		isBerserker = bsk;
		// The rate arguments are added on top of the existing values, which start at 1 for
		// addDmgRate and 0 for the other rates unless changed in the Inspector.
		addDmgRate += dmg;
		criRate += cri;
		addHealRate += heal;
		poisonDmgRate += poi;
		bleedDmgRate += blee;
		// Only exactly 1 turns a flag on. Any other number, such as 2 or -1, gives false.
		isDoubleAtk = (douatk == 1) ? true : false;
		isRowAtk = (rowatk == 1) ? true : false;
		isColumnAtk = (colatk == 1) ? true : false;
		isIgnoreDef = (ignatk == 1) ? true : false;
	}
	
	/// <summary>
	/// Sets the stat. for load enemy ,add immune
	/// </summary>
	public void SetStat(int hp, int at, int df, int lk, int gd, int sleep, int paral, int bsk, 
		float dmg, float cri, float heal, float poi, float blee, 
		int douatk, int rowatk, int colatk, int ignatk,
		int immslp, int immprz, int immber, int immpoi, int immble)
	{
		// Does the same work as the shorter overload and also sets the five immunity flags. This
		// parameter list takes luck before gold, the opposite order to the other overload, so
		// callers must pass their arguments to match.
		mhp = hp;
		chp = mhp;
		atk = at;
		def = df;
		lck = lk;
		gold = gd;
		isSleepEnemy = sleep;
		isParalyzeEnemy = paral;
		isBerserker = bsk;
		addDmgRate += dmg;
		criRate += cri;
		addHealRate += heal;
		poisonDmgRate += poi;
		bleedDmgRate += blee;
		isDoubleAtk = (douatk == 1) ? true : false;
		isRowAtk = (rowatk == 1) ? true : false;
		isColumnAtk = (colatk == 1) ? true : false;
		isIgnoreDef = (ignatk == 1) ? true : false;
		// As with the attack flags, only the value 1 sets an immunity.
		immuneToSleep = (immslp == 1) ? true : false;
		immuneToParalyze = (immprz == 1) ? true : false;
		immuneToBerserker = (immber == 1) ? true : false;
		immuneToPoison = (immpoi == 1) ? true : false;
		immuneToBleed = (immble == 1) ? true : false;
	}
		
	/// <summary>
	/// Sets the stat. for load ally
	/// </summary>
	public void SetStat(int trueID)
	{
		// Reads the item id saved under each slot key plus trueID. Each GetItemStat array is read
		// by position: 0 to 2 hold hp, atk and def as integer text, 3 holds the trait string and 4
		// the weapon trait string. int.Parse throws on non-numeric text.
		int item = csData.Inst.GetInt(csWords.RING + trueID);
		string[] s = csData.Inst.GetItemStat(item);
		int ri_hp = int.Parse(s[0]);
		int ri_atk = int.Parse(s[1]);
		int ri_def = int.Parse(s[2]);
		string ri_trait = s[3];
		string ri_wp_trait = s[4];
		
		item = csData.Inst.GetInt(csWords.NECKLACE + trueID);
		s = csData.Inst.GetItemStat(item);
		int nck_hp = int.Parse(s[0]);
		int nck_atk = int.Parse(s[1]);
		int nck_def = int.Parse(s[2]);
		string nck_trait = s[3];
		string nck_wp_trait = s[4];
		
		item = csData.Inst.GetInt(csWords.RING2 + trueID);
		s = csData.Inst.GetItemStat(item);
		int ri2_hp = int.Parse(s[0]);
		int ri2_atk = int.Parse(s[1]);
		int ri2_def = int.Parse(s[2]);
		string ri2_trait = s[3];
		string ri2_wp_trait = s[4];

		item = csData.Inst.GetInt(csWords.MEDAL + trueID);
		s = csData.Inst.GetItemStat(item);
		int mdl_hp = int.Parse(s[0]);
		int mdl_atk = int.Parse(s[1]);
		int mdl_def = int.Parse(s[2]);
		string mdl_trait = s[3];
		string mdl_wp_trait = s[4];
		
		int potion = csData.Inst.GetInt(csWords.POTION + trueID);
		s = csData.Inst.GetItemStat(potion);
		int potion_hp = int.Parse(s[0]);
		int potion_atk = int.Parse(s[1]);
		int potion_def = int.Parse(s[2]);
		string potion_trait = s[3];
		string potion_wp_trait = s[4];
		
		// The saved potion entry is deleted once read, so its bonuses apply to this load only. The
		// check skips the delete when the id is 0 or less.
		if(potion > 0)
		{
			csData.Inst.Delete(csWords.POTION + trueID);
		}
		
		//traits
		string trait = csData.Inst.GetString(csWords.TRAIT + trueID);
		// Joins the stored traits and each item's trait with '/', the separator SetTraits splits
		// on, and adds no leading slash while the running string is empty. For example, stored ""
		// plus ring "3" gives "3", and a necklace "7" then gives "3/7".
		trait += (trait == string.Empty) ? ri_trait : "/" + ri_trait;
		trait += (trait == string.Empty) ? nck_trait : "/" + nck_trait;
		trait += (trait == string.Empty) ? ri2_trait : "/" + ri2_trait;
		trait += (trait == string.Empty) ? mdl_trait : "/" + mdl_trait;
		trait += (trait == string.Empty) ? potion_trait : "/" + potion_trait;
		// Must run before the stat lines below, because it raises the factors they multiply by.
		SetTraits(trait);
		
		//wp_traits
		string wp_trait = csData.Inst.GetString(csWords.WEAPON_TRAIT + trueID);
		// Builds the weapon trait string the same way for SetWeaponTraits.
		wp_trait += (wp_trait == string.Empty) ? ri_wp_trait : "/" + ri_wp_trait;
		wp_trait += (wp_trait == string.Empty) ? nck_wp_trait : "/" + nck_wp_trait;
		wp_trait += (wp_trait == string.Empty) ? ri2_wp_trait : "/" + ri2_wp_trait;
		wp_trait += (wp_trait == string.Empty) ? mdl_wp_trait : "/" + mdl_wp_trait;
		wp_trait += (wp_trait == string.Empty) ? potion_wp_trait : "/" + potion_wp_trait;
		SetWeaponTraits(wp_trait);

				
		// Base values are saved per ally as floats. They are multiplied by factors and rounded
		// below.
		float hp = csData.Inst.GetFloat(csWords.HP + trueID);
		float at = csData.Inst.GetFloat(csWords.ATK + trueID);
		float df = csData.Inst.GetFloat(csWords.DEF + trueID);
		float lck = csData.Inst.GetFloat(csWords.LCK + trueID);
		float wp_at = csData.Inst.GetFloat(csWords.WEAPON_ATK + trueID);
		float wp_df = csData.Inst.GetFloat(csWords.WEAPON_DEF + trueID);
		
		// Item bonuses are added after the factor, so they are not scaled. For example, hp 100,
		// factors[0] 1.12 from trait code 3 and a ring hp of 5 give RoundToInt(112 + 5) = 117.
		// Weapon attack and defense also skip the factor, and the weapon adds no hp.
		mhp = Mathf.RoundToInt(hp * factors[0] + ri_hp + nck_hp + ri2_hp + mdl_hp + potion_hp);
		chp = mhp;
		atk = Mathf.RoundToInt((at * factors[1]) + wp_at + ri_atk + nck_atk + ri2_atk + mdl_atk + potion_atk);
		def = Mathf.RoundToInt((df * factors[2]) + wp_df + ri_def + nck_def + ri2_def + mdl_def + potion_def);
		// `this.` is needed because the local float lck hides the field. Luck gets no item bonus,
		// and assigning the field directly skips the 0 to 100 clamp in LCK.
		this.lck = Mathf.RoundToInt(lck * factors[3]);
	}	
	
	/// <summary>
	/// An empty string leaves every stat unchanged. Otherwise each '/'-separated code is parsed as
	/// an int and matched against the ranges below.
	/// </summary>
	public void SetTraits(string str)
	{
		if(str == string.Empty) return;
		
		string[] s = str.Split(new char[1] {'/'});
		
		int[] codes = new int[s.Length];
		for(int n=0; n<codes.Length; n++)
		{
			codes[n] = int.Parse(s[n]);
		}
		
		if(codes == null || codes.Length == 0) return;
		
		
		for(int n=0; n<codes.Length; n++)
		{
			// Codes come in blocks of five. The blocks cycle through the hp, atk, def and lck
			// factors, then criDmg, armorPenet and reduceDmg, and each later cycle starts from a
			// higher base. For example, code 3 adds 0.09 + 0.03 = 0.12 to factors[0], and code 38
			// adds 0.14 + 0.03 = 0.17. Codes outside 1 to 175 match no branch and are ignored.
			if(codes[n] >= 1 && codes[n] < 6)
			{
				factors[0] += 0.09f + 0.01f * codes[n];
			}
			else if(codes[n] >= 6 && codes[n] < 11)
			{
				factors[1] += 0.09f + 0.01f * (codes[n]-5);
			}
			else if(codes[n] >= 11 && codes[n] < 16)
			{
				factors[2] += 0.09f + 0.01f * (codes[n]-10);
			}
			else if(codes[n] >= 16 && codes[n] < 21)
			{
				// The first luck block has no base amount. For example, code 18 adds only 0.03.
				factors[3] += 0.01f * (codes[n]-15);
			}
			else if(codes[n] >= 21 && codes[n] < 26)
			{
				criDmg += 0.09f + 0.01f * (codes[n]-20);
			}
			else if(codes[n] >= 26 && codes[n] < 31)
			{
				// armorPenet grows in whole numbers. For example, code 27 adds 4 + 2 = 6.
				armorPenet += 4 + (codes[n]-25);
			}
			else if(codes[n] >= 31 && codes[n] < 36)
			{
				// For example, code 33 adds 0.03 to reduceDmg.
				reduceDmg += 0.01f * (codes[n] - 30);
			}
			else if(codes[n] >= 36 && codes[n] < 41)
			{
				factors[0] += 0.14f + 0.01f * (codes[n]-35);
			}
			else if(codes[n] >= 41 && codes[n] < 46)
			{
				factors[1] += 0.14f + 0.01f * (codes[n]-40);
			}
			else if(codes[n] >= 46 && codes[n] < 51)
			{
				factors[2] += 0.14f + 0.01f * (codes[n]-45);
			}
			else if(codes[n] >= 51 && codes[n] < 56)
			{
				factors[3] += 0.05f + 0.01f * (codes[n]-50);
			}
			else if(codes[n] >= 56 && codes[n] < 61)
			{
				criDmg += 0.14f + 0.01f * (codes[n]-55);
			}
			else if(codes[n] >= 61 && codes[n] < 66)
			{
				armorPenet += 14 + (codes[n]-60);
			}
			else if(codes[n] >= 66 && codes[n] < 71)
			{
				reduceDmg += 0.05f + 0.01f * (codes[n] - 65);
			}
			else if(codes[n] >= 71 && codes[n] < 76)
			{
				factors[0] += 0.19f + 0.01f * (codes[n]-70);
			}
			else if(codes[n] >= 76 && codes[n] < 81)
			{
				factors[1] += 0.19f + 0.01f * (codes[n]-75);
			}
			else if(codes[n] >= 81 && codes[n] < 86)
			{
				factors[2] += 0.19f + 0.01f * (codes[n]-80);
			}
			else if(codes[n] >= 86 && codes[n] < 91)
			{
				factors[3] += 0.1f + 0.01f * (codes[n]-85);
			}
			else if(codes[n] >= 91 && codes[n] < 96)
			{
				criDmg += 0.19f + 0.01f * (codes[n]-90);
			}
			else if(codes[n] >= 96 && codes[n] < 101)
			{
				armorPenet += 24 + (codes[n]-95);
			}
			else if(codes[n] >= 101 && codes[n] < 106)
			{
				reduceDmg += 0.1f + 0.01f * (codes[n] - 100);
			}
			else if(codes[n] >= 106 && codes[n] < 111)
			{
				factors[0] += 0.24f + 0.01f * (codes[n]-105);
			}
			else if(codes[n] >= 111 && codes[n] < 116)
			{
				factors[1] += 0.24f + 0.01f * (codes[n]-110);
			}
			else if(codes[n] >= 116 && codes[n] < 121)
			{
				factors[2] += 0.24f + 0.01f * (codes[n]-115);
			}
			else if(codes[n] >= 121 && codes[n] < 126)
			{
				factors[3] += 0.15f + 0.01f * (codes[n]-120);
			}
			else if(codes[n] >= 126 && codes[n] < 131)
			{
				// From this block on, criDmg rises by 0.06 per step instead of 0.01. For example,
				// code 127 adds 0.24 + 0.12 = 0.36.
				criDmg += 0.24f + 0.06f * (codes[n]-125);
			}
			else if(codes[n] >= 131 && codes[n] < 136)
			{
				armorPenet += 34 + (codes[n]-130);
			}
			else if(codes[n] >= 136 && codes[n] < 141)
			{
				reduceDmg += 0.15f + 0.01f * (codes[n] - 135);
			}
			else if(codes[n] >= 141 && codes[n] < 146)
			{
				factors[0] += 0.29f + 0.01f * (codes[n]-140);
			}
			else if(codes[n] >= 146 && codes[n] < 151)
			{
				factors[1] += 0.29f + 0.01f * (codes[n]-145);
			}
			else if(codes[n] >= 151 && codes[n] < 156)
			{
				factors[2] += 0.29f + 0.01f * (codes[n]-150);
			}
			else if(codes[n] >= 156 && codes[n] < 161)
			{
				factors[3] += 0.2f + 0.01f * (codes[n]-155);
			}
			else if(codes[n] >= 161 && codes[n] < 166)
			{
				criDmg += 0.29f + 0.06f * (codes[n]-160);
			}
			else if(codes[n] >= 166 && codes[n] < 171)
			{
				armorPenet += 44 + (codes[n]-165);
			}
			else if(codes[n] >= 171 && codes[n] < 176)
			{
				reduceDmg += 0.2f + 0.01f * (codes[n] - 170);
			}
			
		}
	}
	
	/// <summary>
	/// Uses the same parsing as SetTraits and has no separate empty-array check. Each code adds a
	/// fixed amount, and a code that appears more than once is applied once for each time it
	/// appears.
	/// </summary>
	public void SetWeaponTraits(string str)
	{
		if(str == string.Empty) return;
		
		string[] s = str.Split(new char[1] {'/'});
		
		int[] codes = new int[s.Length];
		for(int n=0; n<codes.Length; n++)
		{
			codes[n] = int.Parse(s[n]);
		}
		
		for(int j=0; j<codes.Length; j++)
		{		
			// Codes 31 and 40 have empty cases, and codes not listed fall through the switch. Both
			// leave every field unchanged.
			switch(codes[j])
			{
			case 1:
				addDmgRate += 0.01f;
			break;
			case 2:
				poisonDmgRate += 0.01f;
			break;
			case 3:
				bleedDmgRate += 0.01f;
			break;
			case 4:
				addHealRate += 0.01f;
			break;
			case 5:
				// criRate gains 1.0 per code here (0.01 × 100), while the other rates gain 0.01.
				// For example, "5/25" raises criRate by 1 + 3 = 4.
				criRate += 0.01f * 100f;
			break;
			case 6:
				addDmgRate += 0.01f;
			break;
			case 7:
				poisonDmgRate += 0.01f;
			break;
			case 8:
				bleedDmgRate += 0.01f;
			break;
			case 9:
				addHealRate += 0.01f;
			break;
			case 10:
				criRate += 0.01f * 100f;
			break;
			case 11:
				// Status amounts add up across codes. For example, "11/12" raises isSleepEnemy by
				// 6.
				isSleepEnemy += 3;
			break;
			case 12:
				isSleepEnemy += 3;
			break;
			case 13:
				isSleepEnemy += 3;
			break;
			case 14:
				isParalyzeEnemy += 3;
			break;
			case 15:
				isParalyzeEnemy += 3;
			break;
			case 16:
				isParalyzeEnemy += 3;
			break;
			case 17:
				isBerserker += 3;
			break;
			case 18:
				isBerserker += 3;
			break;
			case 19:
				isBerserker += 3;
			break;
			case 20:
				isBerserker += 3;
			break;
			case 21:
				addDmgRate += 0.01f * 3;
			break;
			case 22:
				poisonDmgRate += 0.01f * 3;
			break;
			case 23:
				bleedDmgRate += 0.01f * 3;
			break;
			case 24:
				addHealRate += 0.01f * 3;
			break;
			case 25:
				criRate += 0.01f * 300;
			break;
			case 26:
				addDmgRate += 0.01f * 3;
			break;
			case 27:
				poisonDmgRate += 0.01f * 3;
			break;
			case 28:
				bleedDmgRate += 0.01f * 3;
			break;
			case 29:
				addHealRate += 0.01f * 3;
			break;
			case 30:
				criRate += 0.01f * 300;
			break;
			case 31:
			break;
			case 32:
				isSleepEnemy += 4;
			break;
			case 33:
				isSleepEnemy += 4;
			break;
			case 34:
				isSleepEnemy += 4;
			break;
			case 35:
				isParalyzeEnemy += 4;
			break;
			case 36:
				isParalyzeEnemy += 4;
			break;
			case 37:
				isParalyzeEnemy += 4;
			break;
			case 38:
				isBerserker += 4;
			break;
			case 39:
				isBerserker += 4;
			break;
			case 40:
			break;
			case 41:
				addDmgRate += 0.01f * 5;
			break;
			case 42:
				poisonDmgRate += 0.01f * 5;
			break;
			case 43:
				bleedDmgRate += 0.01f * 5;
			break;
			case 44:
				addHealRate += 0.01f * 5;
			break;
			case 45:
				criRate += 0.01f * 500;
			break;
			case 46:
				addDmgRate += 0.01f * 5;
			break;		
			case 47:
				poisonDmgRate += 0.01f * 5;
			break;
			case 48:
				bleedDmgRate += 0.01f * 5;
			break;
			case 49:
				addHealRate += 0.01f * 5;
			break;
			case 50:
				// suckBlood, suckDef and suckAtk are ints, so they rise in whole steps. For
				// example, "50/60" raises suckBlood by 10.
				suckBlood += 3;
			break;
			case 51:
				// Codes 51, 61, 71 and 81 switch on attack flags. Once set, they stay true for the
				// life of the component unless a SetStat overload for enemies overwrites them.
				isDoubleAtk = true;
			break;
			case 52:
				isSleepEnemy += 5;
			break;
			case 53:
				isSleepEnemy += 5;
			break;
			case 54:
				isParalyzeEnemy += 5;
			break;
			case 55:
				isParalyzeEnemy += 5;
			break;
			case 56:
				isBerserker += 5;
			break;
			case 57:
				isBerserker += 5;
			break;
			case 58:
				isBerserker += 5;				
			break;
			case 59:
				suckDef += 2;
			break;
			case 60:
				suckBlood += 7;
			break;
			case 61:
				isColumnAtk = true;
			break;
			case 62:
				addDmgRate += 0.01f * 7;
			break;
			case 63:
				poisonDmgRate += 0.01f * 7;
			break;
			case 64:
				bleedDmgRate += 0.01f * 7;
			break;
			case 65:
				addHealRate += 0.01f * 7;
			break;
			case 66:
				criRate += 0.01f * 700;
			break;
			case 67:
				addDmgRate += 0.01f * 7;
			break;		
			case 68:
				criRate += 0.01f * 700;
			break;
			case 69:
				suckAtk += 2;
			break;
			case 70:
				suckBlood += 13;
			break;
			case 71:
				isRowAtk = true;
			break;
			case 72:
				isSleepEnemy += 6;
			break;
			case 73:
				isSleepEnemy += 6;
			break;
			case 74:
				isParalyzeEnemy += 6;
			break;
			case 75:
				isParalyzeEnemy += 6;
			break;
			case 76:
				isBerserker += 6;
			break;
			case 77:
				isBerserker += 6;
			break;
			case 78:
				suckDef += 5;
			break;
			case 79:
				suckAtk += 7;
			break;
			case 80:
				suckBlood += 23;
			break;
			case 81:
				isIgnoreDef = true;
			break;
			case 82:
				addDmgRate += 0.01f * 9;
			break;		
			case 83:
				poisonDmgRate += 0.01f * 9;
			break;
			case 84:
				bleedDmgRate += 0.01f * 9;
			break;
			case 85:
				addHealRate += 0.01f * 9;
			break;
			case 86:
				criRate += 0.01f * 900;
			break;
			case 87:
				// Codes 87 to 90 set the four flags exposed in the trigger region. SetStat never
				// resets them.
				trigger = true;
			break;
			case 88:
				cannotavoid = true;
			break;
			case 89:
				sleepOwner = true;
			break;
			case 90:
				consume = true;
			break;
			
			}
		}
	}
}
