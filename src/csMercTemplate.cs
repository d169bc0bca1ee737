/*
 * Displays one mercenary's card and computes its effective stats. Callers load base stats
 * (SetCharaStat), weapon bonuses (SetWeaponStat) and five equipment slots (SetEquipmentStat, which
 * reads each item's flat hp/atk/def bonus and trait string from csData). SetTraits then merges the
 * character's stored traits with the equipment traits and turns them into four multipliers.
 * SetDisplay and GetDisplayedStats combine these as base × multiplier + flat bonuses, so SetTraits
 * must run after the equipment is set and before either of them, since only it assigns the
 * multipliers. Level, class, weapon sprite, weapon level and weapon star live in the UI widgets
 * themselves, and their getters parse them back out of label text or sprite names.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////
//	클래스
////////////////////////////////////////////////////////////////////////////////
public class csMercTemplate : MonoBehaviour
{

	private int essentialID; //essential id
	private int star;
	
	/// <summary>
	/// Trait codes parsed by SetTraits from the slash-separated list; SetMultiplyFactor maps each
	/// code to a bonus on one stat.
	/// </summary>
	private int[] personalTraits; //chaistat의 개별 traits
	private float mhp;
	private float atk;
	private float def;
	private float lck;
	
	private float wpatk;
	private float wpdef;

	//장비아이템 trait값
	private int ringhp;
	private int ringatk;
	private int ringdef;
	private int neckhp;
	private int neckatk;
	private int neckdef;
	private int ring2hp;
	private int ring2atk;
	private int ring2def;
	private int medahp;
	private int medaatk;
	private int medadef;
	private int potihp;
	private int potiatk;
	private int potidef;

	/// <summary>
	/// Raw trait text from index 3 of each equipped item's stat entry, appended after the
	/// character's own traits in SetTraits.
	/// </summary>
	private string ringTrait;
	private string neckTrait;
	private string ring2Trait;
	private string medaTrait;
	private string potiTrait;

	/// <summary>
	/// Multipliers for hp, atk, def and lck in that order, each starting at 1; null until SetTraits
	/// runs, so SetDisplay and GetDisplayedStats fail before then.
	/// </summary>
	private float[] factors;

	[SerializeField]
	private UILabel lvLbl;
	
	[SerializeField]
	private UILabel hpLbl;
	
	[SerializeField]
	private UILabel atkLbl;
	
	[SerializeField]
	private UILabel defLbl;
	
	[SerializeField]
	private UILabel lckLbl;
	
	[SerializeField]
	private UILabel wpLvlLbl;
	
	[SerializeField]
	private UILabel wpStarLbl;
	
	[SerializeField]
	private UISprite iconSpr;
	
	[SerializeField]
	private UISprite weaponSpr;
	
	/// <summary>
	/// StarActivator indexes entries 0–4, so this array needs at least five star objects.
	/// </summary>
	[SerializeField]
	private GameObject[] stars;

	Transform mrcTf; 

	////////////////////////////////////////////////////////////////////////////////
	//	프로퍼티
	////////////////////////////////////////////////////////////////////////////////
	
	public Transform MrcTf{
		get{ return mrcTf; }
	}

	////////////////////////////////////////////////////////////////////////////////
	//	이벤트 함수
	////////////////////////////////////////////////////////////////////////////////
	void Awake()
	{
		mrcTf = transform;
	}

	////////////////////////////////////////////////////////////////////////////////
	//	퍼블릭 함수
	////////////////////////////////////////////////////////////////////////////////
	
	public void SetID(int i){ essentialID = i; }
	public int GetID(){ return essentialID; }
			
	public void SetLevel(int lvl){ lvLbl.text = csWords.lvStr + lvl; }
	/// <summary>
	/// Reads the level back from the label by parsing the segment after the first '.', so parsing
	/// fails if the text has no '.' or another '.' follows the number.
	/// </summary>
	public int GetLevel(){ return int.Parse(lvLbl.text.Split('.')[1]); }

	//Equipmen 설정----------------------------------------------------------
	public void SetEquipmentStat(int ringid, int neckid, int ring2id, int medalid, int potionid)
	{
		SetRing(ringid);
		SetNecklace(neckid);
		SetRing2(ring2id);
		SetMedal(medalid);
		SetPotion(potionid);
	}
	
	//Trait 설정--------------------------------------------------------------
	//퍼스널 트레이트 셋팅//
	public void SetTraits()
	{
		// Starts from the character's own trait list stored under TRAIT + id, then appends each
		// equipment trait with a '/' only when something precedes it. Example: stored "3" and ring
		// trait "7" give "3/7"; an empty stored list and ring "7" give just "7".
		string ts = csData.Inst.GetString(csWords.TRAIT + essentialID); //예: 첫번째 개별 트레이트가 1 이면 1/ 
		ts += ts == string.Empty? ringTrait : "/" + ringTrait;
		ts += ts == string.Empty? neckTrait : "/" + neckTrait;
		ts += ts == string.Empty? ring2Trait : "/" + ring2Trait;
		ts += ts == string.Empty? medaTrait : "/" + medaTrait;
		ts += ts == string.Empty? potiTrait : "/" + potiTrait;

		// With no traits at all, personalTraits is left as it is and SetMultiplyFactor works from
		// it; for a template never given traits that yields all 1s.
		if(ts == string.Empty){ 
			//trait이 없고 장비도 없을 때. mhp, atk, def
			factors = SetMultiplyFactor();
			return; //팩터는 1
		}
		
		// Each segment must be a plain integer; int.Parse throws on anything else, including an
		// empty segment.
		string[] t = ts.Split('/');
		personalTraits = new int[t.Length];
		
		for(int i = 0; i < personalTraits.Length; i++){
			personalTraits[i] = int.Parse(t[i]);
		}

		factors = SetMultiplyFactor();
	}

	//팩터 셋팅 & 비법-------------------------------------------------------------
	public void SetWeaponStat(float wpat, float wpdf)
	{
		// Weapon values are flat additions, wpatk to attack and wpdef to defence, applied after
		// the trait multiplier.
		wpatk = wpat;
		wpdef = wpdf;
	}

	public void SetCharaStat(float hp, float at, float df, float lk){
		// Base values that the trait factors multiply, kept unrounded.
		mhp = hp;
		atk = at;
		def = df;
		lck = lk;
	}

	//전투 셋팅--------------------------------------------------------
	//퍼센트를 곱했고. atk는 wpatk 더한값
	public void SetDisplay()
	{
		// Each stat is base × factor plus flat bonuses, rounded to a whole number by
		// ToString("0"). Example: mhp 100, factors[0] 1.12 and ring hp 10 with no other hp items
		// give 122. Attack and defence also add the weapon values; luck gets only its factor. The
		// bracketed hex prefix colours the stat name, and only the name differs between English
		// and Korean.
		string s = Linguist.instance.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]hp[-] : " + (mhp * factors[0] + ringhp + neckhp + ring2hp + medahp + potihp).ToString("0") :
				"[FFFF00]체력[-] : " + (mhp * factors[0] + ringhp + neckhp + ring2hp + medahp + potihp).ToString("0");
		hpLbl.text = s;
		s = Linguist.instance.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]atk[-] : " + (atk * factors[1] + wpatk + ringatk + neckatk + ring2atk + medaatk + potiatk).ToString("0") :
				"[FFFF00]공격[-] : " + (atk * factors[1] + wpatk + ringatk + neckatk + ring2atk + medaatk + potiatk).ToString("0");
		atkLbl.text = s;
		s = Linguist.instance.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]def[-] : " + (def * factors[2] + wpdef + ringdef + neckdef + ring2def + medadef + potidef).ToString("0") :
				"[FFFF00]방어[-] : " + (def * factors[2] + wpdef + ringdef + neckdef + ring2def + medadef + potidef).ToString("0");
		defLbl.text = s;
		s = Linguist.instance.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]lck[-] : " + (lck * factors[3]).ToString("0") :
				"[FFFF00]행운[-] : " + (lck * factors[3]).ToString("0");
		lckLbl.text = s;
	}

	/// <summary>
	/// Adds to the four multipliers (0 hp, 1 atk, 2 def, 3 lck) for each trait code, and several
	/// traits stack additively. Codes come in five tiers spaced 35 apart, each with four bands of
	/// five codes for hp, atk, def and lck. Codes outside every band, such as 0, 21–35 or 161 and
	/// up, change nothing.
	/// </summary>
	public float[] SetMultiplyFactor() //초기화해서 1값들로 만들기
	{
		float[] f = new float[4] {1f, 1f, 1f, 1f};
		
		if(personalTraits == null || personalTraits.Length == 0){ //없을 때 그냥 1. 그럼 계산에 영향 x
			return f;
		}
		
		for(int i = 0; i < personalTraits.Length; i++){
			// First tier: codes 1–5 add 0.10–0.14 to hp, e.g. code 3 adds 0.09 + 0.03 = 0.12 for a
			// factor of 1.12 on its own; 6–10 and 11–15 do the same for atk and def, and 16–20 add
			// 0.01–0.05 to luck.
			if(personalTraits[i] >= 1 && personalTraits[i] < 6){
				f[0] += 0.09f + 0.01f * personalTraits[i];
			}else if(personalTraits[i] >= 6 && personalTraits[i] < 11){
				f[1] += 0.09f + 0.01f * (personalTraits[i] - 5);
			}else if(personalTraits[i] >= 11 && personalTraits[i] < 16){
				f[2] += 0.09f + 0.01f * (personalTraits[i] - 10);
			}else if(personalTraits[i] >= 16 && personalTraits[i] < 21){
				f[3] +=  0.01f * (personalTraits[i] - 15);
			}else if(personalTraits[i] >= 36 && personalTraits[i] < 41){
				f[0] += 0.14f + 0.01f * (personalTraits[i] - 35);
			}else if(personalTraits[i] >= 41 && personalTraits[i] < 46){
				f[1] += 0.14f + 0.01f * (personalTraits[i] - 40);
			}else if(personalTraits[i] >= 46 && personalTraits[i] < 51){
				f[2] += 0.14f + 0.01f * (personalTraits[i] - 45);
			}else if(personalTraits[i] >= 51 && personalTraits[i] < 56){
				f[3] +=  0.06f * (personalTraits[i] - 50);
			}else if(personalTraits[i] >= 71 && personalTraits[i] < 76){
				f[0] += 0.19f + 0.01f * (personalTraits[i] - 70);
			}else if(personalTraits[i] >= 76 && personalTraits[i] < 81){
				f[1] += 0.19f + 0.01f * (personalTraits[i] - 75);
			}else if(personalTraits[i] >= 81 && personalTraits[i] < 86){
				f[2] += 0.19f + 0.01f * (personalTraits[i] - 80);
			}else if(personalTraits[i] >= 86 && personalTraits[i] < 91){
				f[3] +=  0.11f * (personalTraits[i] - 85);
			}else if(personalTraits[i] >= 106 && personalTraits[i] < 111){
				f[0] += 0.24f + 0.01f * (personalTraits[i] - 105);
			}else if(personalTraits[i] >= 111 && personalTraits[i] < 116){
				f[1] += 0.24f + 0.01f * (personalTraits[i] - 110);
			}else if(personalTraits[i] >= 116 && personalTraits[i] < 121){
				f[2] += 0.24f + 0.01f * (personalTraits[i] - 115);
			}else if(personalTraits[i] >= 121 && personalTraits[i] < 126){
				f[3] +=  0.16f * (personalTraits[i] - 120);
			}else if(personalTraits[i] >= 141 && personalTraits[i] < 146){
				f[0] += 0.29f + 0.01f * (personalTraits[i] - 140);
			}else if(personalTraits[i] >= 146 && personalTraits[i] < 151){
				f[1] += 0.29f + 0.01f * (personalTraits[i] - 145);
			}else if(personalTraits[i] >= 151 && personalTraits[i] < 156){
				f[2] += 0.29f + 0.01f * (personalTraits[i] - 150);
			}else if(personalTraits[i] >= 156 && personalTraits[i] < 161){
				f[3] +=  0.21f * (personalTraits[i] - 155);
			}
		}
		return f;
	}

	public float[] GetMultiplyFactor(){
		// Returns the array itself, not a copy, so a caller that edits it changes what SetDisplay
		// shows.
		return factors;
	}

	public float[] GetDisplayedStats()
	{
		// Same formulas as SetDisplay but unrounded; slots 4 and 5 hold the raw weapon values that
		// are already included in slots 1 and 2.
		float[] s = new float[6] {
			mhp * factors[0] + ringhp + neckhp + ring2hp + medahp + potihp,
			atk * factors[1] + wpatk + ringatk + neckatk + ring2atk + medaatk + potiatk,
			def * factors[2] + wpdef + ringdef + neckdef + ring2def + medadef + potidef,
			lck * factors[3],
				 wpatk,
				 wpdef
		};
		return s;
	}

	public float[] GetTrueStats()
	{
		// Base values before factors and equipment, in the same order as the first four slots of
		// GetDisplayedStats.
		float[] s = new float[6] {mhp, atk, def, lck, wpatk, wpdef};
		return s;
	}

	// chara stat
	public void SetClass(int cls){ iconSpr.spriteName = csWords.clsStr + cls; }
	/// <summary>
	/// Strips the first three characters of the sprite name, so it round-trips only when the prefix
	/// SetClass adds is three characters long.
	/// </summary>
	public int GetClass(){ return int.Parse(iconSpr.spriteName.Substring(3)); }
	public void SetStar(int st)
	{ 
		// A negative argument loads the saved star count under CHARA_STAR + essentialID, so SetID
		// must be called first.
		if(st < 0){
			star = csData.Inst.GetInt(csWords.CHARA_STAR + essentialID);
		}else{
			star = st;  
		}
				

		// Values 0–5 light that many stars from the first; any other value, above 5 or negative,
		// lights all five.
		switch(star){
			case 0: StarActivator(false, false, false, false, false); break;
			case 1: StarActivator(true, false, false, false, false); break;
			case 2: StarActivator(true, true, false, false, false); break;
			case 3: StarActivator(true, true, true, false, false); break;
			case 4: StarActivator(true, true, true, true, false); break;
			case 5: StarActivator(true, true, true, true, true); break;
			default: StarActivator(true, true, true, true, true); break;
		}
	}
	public int GetStar(){ return star; }
	
	void StarActivator(bool bool0, bool bool1, bool bool2, bool bool3, bool bool4){
		stars[0].SetActive(bool0); stars[1].SetActive(bool1); stars[2].SetActive(bool2); stars[3].SetActive(bool3); stars[4].SetActive(bool4);
	}
	
	// weapon part
	public void SetWeaponSprite(int w){ weaponSpr.spriteName = csWords.wpnStr + w; }
	/// <summary>
	/// Parses the segment after the first '_' in the sprite name.
	/// </summary>
	public int GetWeaponSprite(){ return int.Parse(weaponSpr.spriteName.Split('_')[1]); }
	public void SetWeaponLevel(int l){ wpLvlLbl.text = csWords.lvStr + l.ToString(); }
	/// <summary>
	/// Same parsing as GetLevel, applied to the weapon level label.
	/// </summary>
	public int GetWeaponLevel(){ return int.Parse(wpLvlLbl.text.Split('.')[1]); }
	public void SetWeaponStar(int w){ wpStarLbl.text =  w.ToString(); }
	public int GetWeaponStar(){ return int.Parse(wpStarLbl.text); }

	// equipment part
	public void SetRing(int id){ 
		// Item stat entries are read as hp, atk and def at indices 0–2 and the trait string at 3,
		// and the numbers must parse as integers; every other equipment setter uses the same
		// layout.
		string[] iStat = csData.Inst.GetItemStat(id);
		ringhp = int.Parse(iStat[0]); ringatk = int.Parse(iStat[1]); ringdef = int.Parse(iStat[2]); ringTrait = iStat[3];
	}
	
	public void SetNecklace(int id){
		string[] iStat = csData.Inst.GetItemStat(id);
		neckhp = int.Parse(iStat[0]); neckatk = int.Parse(iStat[1]); neckdef = int.Parse(iStat[2]); neckTrait = iStat[3];
	}
	
	public void SetRing2(int id){
		string[] iStat = csData.Inst.GetItemStat(id);
		ring2hp = int.Parse(iStat[0]); ring2atk = int.Parse(iStat[1]); ring2def = int.Parse(iStat[2]); ring2Trait = iStat[3];
	}
	
	public void SetMedal(int id){
		string[] iStat = csData.Inst.GetItemStat(id);
		medahp = int.Parse(iStat[0]); medaatk = int.Parse(iStat[1]); medadef = int.Parse(iStat[2]); medaTrait = iStat[3];
	}
	
	public void SetPotion(int id){
		string[] iStat = csData.Inst.GetItemStat(id);
		potihp = int.Parse(iStat[0]); potiatk = int.Parse(iStat[1]); potidef = int.Parse(iStat[2]); potiTrait = iStat[3];
	}
}
