/*
 * A battle unit held in csSampleGrid.Inst.GridUnits at index loc. Attack rolls damage through
 * GetAtk and calls the target's Damage. If the target survived, it applies sleep, paralysis, bleed
 * or poison through the target's SpecialAttack, and row, column and double attacks add hits
 * through AdditionalAttack. Damage applies evasion, reduction and defence, and at zero HP Death
 * empties the grid cell and updates the csBattleStat counters and gold.
 */
using UnityEngine;
using System.Collections;

public class csSampleUnit : MonoBehaviour
{
	public enum UNITSTATE
	{
		IDLE,
		DEATH
	}
	
	public UNITSTATE unitState;
	
	// 캐릭터의 위치(0 ~ 5)
	public int loc;
	
	// 이 캐릭터의 타입
	public int classID;	// 1 : ninja, 2 : mage, 3 : priest, 4 : knight, 5 : spearman,
		
	// 버프 아이콘과 버프 양
	private GameObject bufGo;
	private Transform chTf;
	private Transform rightHandTf;
	private Transform childTf;
	
	[SerializeField]
	private int bufAtk = 0;
	[SerializeField]
	private int bufDef = 0;
	
	// 방어력 무시
	[SerializeField]
	private int armorPenetQuant = 0;
	
	private Animation ani;
	private csStat statSc;
	
	private tk2dSpriteAnimator tkAnim;
	private tk2dClippedSprite hpSpr;
	
	[SerializeField]
	private bool poisoning = false;
	[SerializeField]
	private bool bleeding = false;
	[SerializeField]
	private bool sleeping = false;
	[SerializeField]
	private bool paralyzing = false;
	[SerializeField]
	private bool berserker = false;
	/// <summary>
	/// One flag covers both buffs: attacking clears bufAtk and being damaged clears bufDef, and
	/// either one sets it false and hides bufGo.
	/// </summary>
	[SerializeField]
	private bool isBuffed = false;
	
	public Transform ChTf
	{
		get
		{
			return chTf;
		}
	}
	
	public tk2dSpriteAnimator TkAnim
	{
		get
		{
			return tkAnim;
		}
	}
	
	/// <summary>
	/// Needs children Body (with tk2dSpriteAnimator), Body/swordpos/righthand and HPFore (with
	/// tk2dClippedSprite); a missing Body or HPFore throws here.
	/// </summary>
	void Awake()
	{		
		chTf = transform;
		statSc = GetComponent<csStat>();
		ani = GetComponent<Animation>();
		
		childTf = chTf.FindChild("Body");
		tkAnim = childTf.GetComponent<tk2dSpriteAnimator>();
		
		rightHandTf = chTf.Find("Body/swordpos/righthand");		
		
		hpSpr = chTf.FindChild("HPFore").GetComponent<tk2dClippedSprite>();
	}
	
	/// <summary>
	/// Does nothing when this unit is asleep, paralysed or dead, or when the target cell is empty.
	/// </summary>
	public void Attack (int locNum)
	{
		if ( sleeping || paralyzing ) return;		
		if( !csSampleGrid.Inst.GridUnits[locNum] ) return;
		if( unitState == UNITSTATE.DEATH ) return;
		
		// attack animation
		ani.Play();
		
		// 공격력 계산
		int atk = GetAtk();
		
		// 방어력 무시		
		csSampleGrid.Inst.GridUnits[locNum].armorPenetQuant = statSc.ArmorPenet;
		
		// 상대에게 피해를 입힌다.
		csSampleGrid.Inst.GridUnits[locNum].Damage(atk, statSc.IsIgnoreDef);
		
		// Damage can kill the target, and Death nulls its cell in csSampleGrid, so the cell is checked
		// again before the status effects touch it.
		bool targetAlive = csSampleGrid.Inst.GridUnits[locNum];
		// Extra row, column and double hits don't set penetration, so resetting it here makes them
		// use 0.
		if( targetAlive ) csSampleGrid.Inst.GridUnits[locNum].armorPenetQuant = 0;
		
		// isBuffed가 true 상태이면 뺀다.
		if(isBuffed)
		{			
			// The attack buff is spent on the primary hit, so extra hits later in this call use
			// bufAtk 0.
			RemoveBuffAttack();
		}
		
		// 스페셜 어택이 있는지 조사
		if( targetAlive && statSc.IsSleepEnemy > 0 && !csSampleGrid.Inst.GridUnits[locNum].sleeping )
		{
			// 잠재우기
			csSampleGrid.Inst.GridUnits[locNum].SpecialAttack( 0, statSc.IsSleepEnemy );
		}
		
		if( targetAlive && statSc.IsParalyzeEnemy > 0 && !csSampleGrid.Inst.GridUnits[locNum].paralyzing )
		{
			// 마비시키기
			csSampleGrid.Inst.GridUnits[locNum].SpecialAttack( 1, statSc.IsParalyzeEnemy );
		}
		
		// Bleed scales with this hit, e.g. atk 40 with BleedDmgRate 0.25 gives 10; poison below
		// scales with the target's MHP, e.g. 0.05 of 200 gives 10.
		if( targetAlive && statSc.BleedDmgRate > 0 && !csSampleGrid.Inst.GridUnits[locNum].bleeding )
		{
			// 출혈대미지 입히기
			csSampleGrid.Inst.GridUnits[locNum].SpecialAttack( 2, Mathf.RoundToInt(atk * statSc.BleedDmgRate) );
		}
		
		if( targetAlive && statSc.PoisonDmgRate > 0 && !csSampleGrid.Inst.GridUnits[locNum].poisoning )
		{
			// 중독 대미지 입히기
			csSampleGrid.Inst.GridUnits[locNum].SpecialAttack( 3, 
				Mathf.RoundToInt(statSc.PoisonDmgRate * csSampleGrid.Inst.GridUnits[locNum].GetStatSc().MHP) );
		}
		
		if( statSc.IsBerserker > 0 && !berserker)
		{
			// 광폭화
			SpecialAttack(4, statSc.IsBerserker);
		}
		
		// 공격형태가 행단위라면 인접 캐릭터들 칸 공격
		if( statSc.IsRowAtk )
		{
			RowAttack(locNum);	
		}
		
		// 공격형태가 열단위라면 인접 캐릭터들 칸 공격
		if( statSc.IsColumnAtk )
		{
			ColumnAttack(locNum);
		}
		
		// 더블어택; 0.2초뒤 한번 더 공격
		if( statSc.IsDoubleAtk )
		{
			// Started by name, so the string must match DoubleAttack; if the target dies in the
			// 0.2 s gap, AdditionalAttack skips the empty cell.
			StartCoroutine("DoubleAttack", locNum);
		}
	}
	
	
	IEnumerator DoubleAttack(int locNum)
	{		
		yield return new WaitForSeconds(0.2f);
		AdditionalAttack(locNum);
	}
	
	/// <summary>
	/// Example: ATK 20 plus bufAtk 5 is 25. A roll below LCK+CriRate (as a percent) doubles it and
	/// applies CriDmg 1.5, giving 75. AddHealRate 0.1 heals this unit by 8, and AddDmgRate 1
	/// returns 75.
	/// </summary>
	int GetAtk()
	{
		float atk = statSc.ATK + bufAtk;
		Debug.Log("1 : " + atk);
		var ran = Random.Range(0f, 100f);
		
		if( ran < (statSc.LCK + statSc.CriRate))
		{
			atk *= 2;
			atk *= statSc.CriDmg;
		}
		
		Debug.Log("2 : " + atk);
		
		if( statSc.AddHealRate > 0 )
		{			
			float healQuant = atk * statSc.AddHealRate; 
			var healInt = Mathf.RoundToInt(healQuant);
			
			Heal(healInt);			
		}
		
		var atkDmg = atk * statSc.AddDmgRate;
		Debug.Log("3 : " + atkDmg + ": add :" + statSc.AddDmgRate );
		
		return Mathf.RoundToInt(atkDmg);
	}
	
	void RemoveBuffAttack()
	{
		isBuffed = false;
		bufGo.SetActive(false);
		bufAtk = 0;
	}
	
	/// <summary>
	/// Runs on the unit receiving the effect, so its own immunity flags decide; any mode outside 0
	/// to 4 does nothing.
	/// </summary>
	public void SpecialAttack(int mode, int factor)
	{		
		switch(mode)
		{				
		case 0 :
			if(statSc.ImmuneToSleep) return;
			StartCoroutine("PutEnemySleep", factor);
		break;
		
		case 1 :
			if(statSc.ImmuneToParalyze) return;
			StartCoroutine("ParalyzeEnemy", factor);			
		break;
		
		case 2 :
			if(statSc.ImmuneToBleed) return;
			StartCoroutine("DotBleedDamage", factor);
		break;
		
		case 3 :
			if(statSc.ImmuneToPoison) return;			
			Debug.Log("1 : " + factor);
			StartCoroutine("DotPoisonDamage", factor);
		break;
		
		case 4 :
			if(statSc.ImmuneToBerserker) return;
			StartCoroutine("BerserkerMode", factor);
		break;
		}
	}
	
	/// <summary>
	/// Hits the paired cell: even cells hit the next cell and odd cells the previous one, e.g. 4
	/// hits 5 and 7 hits 6.
	/// </summary>
	void ColumnAttack(int locNum)
	{
		if( locNum % 2 == 0 )
		{
			AdditionalAttack(locNum + 1);
		}
		else
		{			
			AdditionalAttack(locNum-1);
		}
	}
	
	/// <summary>
	/// Cells 0 to 5 and 6 to 11 form two groups, and the other two cells of the same parity in a
	/// group are hit, e.g. 2 hits 0 and 4. Other values hit nothing.
	/// </summary>
	void RowAttack(int locNum)
	{
		switch(locNum)
		{
			case 0 :
				AdditionalAttack(2);
				AdditionalAttack(4);
			break;
			
			case 1 :
				AdditionalAttack(3);
				AdditionalAttack(5);
			break;
			
			case 2 :
				AdditionalAttack(0);
				AdditionalAttack(4);				
			break;
			
			case 3 :				
				AdditionalAttack(1);
				AdditionalAttack(5);
			break;
			
			case 4 :
				AdditionalAttack(0);
				AdditionalAttack(2);
			break;
			
			case 5 :
				AdditionalAttack(1);
				AdditionalAttack(3);
			break;
			
			case 6 :
				AdditionalAttack(8);
				AdditionalAttack(10);
			break;
			
			case 7 :
				AdditionalAttack(9);
				AdditionalAttack(11);
			break;
			
			case 8 :
				AdditionalAttack(6);
				AdditionalAttack(10);
			break;
			
			case 9 :
				AdditionalAttack(7);
				AdditionalAttack(11);
			break;
			
			case 10 :
				AdditionalAttack(8);
				AdditionalAttack(6);
			break;
			
			case 11 :
				AdditionalAttack(7);
				AdditionalAttack(9);
			break;					
		}
	}
	
	/// <summary>
	/// Each extra hit rolls GetAtk again, so it can crit and heal the attacker by itself.
	/// </summary>
	void AdditionalAttack(int locNum)
	{
		if(csSampleGrid.Inst.GridUnits[locNum])
		{
			csSampleGrid.Inst.GridUnits[locNum].Damage(GetAtk(), false);
		}
	}
		
	// 실제 대미지를 입히기
	public void Damage(float dmg, bool isIgnoreDef)
	{		
		if( unitState == UNITSTATE.DEATH ) return;
		
		// This runs before the evasion roll, so even a miss wakes a sleeping unit.
		if( sleeping ) sleeping = false;
		
		// 회피율 계산
		var ran = Random.Range(0f, 100f);
		
		if( ran < statSc.LCK )
		{
			// 회피했다.
			StartCoroutine( csHUDManager.Inst.HUDUpdate( chTf, Color.magenta, "MISS") );			
			return; // 여기서 함수 끝냄
		}
		
		// 데미지 감소율 계산
		dmg *= 1 - statSc.ReduceDmg;
		
		// 방어력 무시가 아니라면?
		if(!isIgnoreDef)
		{
			// 각종 방어력 합쳐주기
			dmg -= statSc.DEF - armorPenetQuant + bufDef;
			
			// 1보다 작으면 1으로 만들기
			if(dmg < 1) dmg = 1;
		}
		
		// Example: 50 damage with ReduceDmg 0.2 becomes 40. DEF 15 minus armorPenetQuant 5 takes
		// off 10, leaving 30. The floor of 1 applies only when defence counts.
		var damageQuant = Mathf.RoundToInt(dmg);
		
		statSc.CHP -= damageQuant;
		
		// 버프가 걸려있다면; 방어력 버프
		if(isBuffed)
		{	
			RemoveBuffDefence();			
		}
		
		// Hp가 없으면 죽음
		if(statSc.CHP <= 0)
		{			
			statSc.CHP = 0;
			Death ();			
		}
		else
		{					
			UpdateHP();			
		}			
	}
	
	void RemoveBuffDefence()
	{
		isBuffed = false;
		bufGo.SetActive(false);
		bufDef = 0;
	}
	
	// 캐릭터 사망 처리
	void Death()
	{
		if( unitState == UNITSTATE.DEATH ) return;		
		unitState = UNITSTATE.DEATH;		
		
		// 가비지 컬렉터 부하를 높이지 않고 Grid에서 Null처리만 해준다.
		csSampleGrid.Inst.GridUnits[loc] = null;
		
		// Only the Enemy and Player tags change counters. When the enemy count reaches 0,
		// MoveForward runs on csBattleManager if it exists, otherwise on csSpecial.
		switch (tag)
		{
		// 만약 캐릭터가 몬스터라면
		case "Enemy":
			csBattleStat.Inst.NumOfEnemy--;
			
			// 캐릭터가 몬스터라면 골드 획득
			csBattleStat.Inst.gold += statSc.Gold;
			csBattleStat.Inst.GoldUpdate();
			
			//생성하기
			CreateGoldSprite();
			
			// 몬스터가 0라면 전진
			if( csBattleStat.Inst.NumOfEnemy == 0 )
			{
				if( csBattleManager.Inst )
				{
					csBattleManager.Inst.StartCoroutine("MoveForward");
				}
				else if( csSpecial.Inst )
				{
					csSpecial.Inst.StartCoroutine("MoveForward");
				}
			}
		break;
		
		// 만약 캐릭터가 아군이라면
		case "Player":
			csBattleStat.Inst.NumOfPlayer--;
			if( csBattleStat.Inst.NumOfPlayer == 0 )
			{			
				// 게임 종료				
				csBattleStat.Inst.ShowResult("Loss");
			}
		break;
		}
		
		gameObject.SetActive(false);		
	}
	
	public void UpdateHP()
	{		
		float chp = statSc.CHP;		
		float mhp = statSc.MHP;
		float ratio = chp / mhp;
		
		// The clip width is CHP/MHP, e.g. 30/120 shows a quarter of the bar; Heal doesn't cap CHP,
		// so the ratio can exceed 1.
		hpSpr.ClipRect = new Rect(0f, 0f, ratio, 1f);		
	}
	
	void CreateGoldSprite()
	{
		var gold = statSc.Gold;
		
		Transform goldTf = csObjectPool.Inst.GetObj(2);
		goldTf.gameObject.SetActive(true);
			
		// Sprite tier by Gold: above 100 is gold, 51 to 100 silver and 1 to 50 copper; at 0 or
		// less the pooled object shows with no SetAnim call.
		if( gold > 100)
		{	
			gold -= 100;
			goldTf.SendMessage("SetAnim", "gold", SendMessageOptions.DontRequireReceiver);
		}
		else if (gold > 50)
		{
			gold -= 50;
			goldTf.SendMessage("SetAnim", "silver", SendMessageOptions.DontRequireReceiver);
		}
		else if (gold > 0)
		{
			gold -= 10;
			goldTf.SendMessage("SetAnim", "copper", SendMessageOptions.DontRequireReceiver);
		}
		
		goldTf.localPosition = chTf.position;
	}
	
	public Transform GetRightHand()
	{
		return rightHandTf;
	}
	
	public csStat GetStatSc()
	{
		return statSc;
	}
	
	public void Heal(int healQuant)
	{
		statSc.CHP += healQuant;
		
		UpdateHP();
		
		StartCoroutine( csHUDManager.Inst.HUDUpdate( chTf, Color.green, healQuant.ToString()) );
	}
}
