/*
 * Rolls random rewards for each wave and grants them when the run ends. Each CreateTreasure call
 * draws one number in [0,1]; if it clears a stage-based cutoff, it shows a chest and stores the
 * number. TreasureResult later turns each stored number into a reward code and amount in two
 * parallel lists. Code -1 is gold; other codes are item ids. It then fills the matching UI slots
 * and adds the amounts to csData. CreateTreasure must therefore run before TreasureResult.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Timers;
	
public class csTreasureManager : MonoBehaviour 
{
	/// <summary>
	/// Slot i shows entry i of treasures, so each array needs at least as many slots as rewards are
	/// rolled.
	/// </summary>
	[SerializeField] UISprite[] treasureSprs;
	[SerializeField] UILabel[] treasureLbls;
	
	static csTreasureManager inst;
	/// <summary>
	/// Found lazily with FindObjectOfType on first access and cached after that.
	/// </summary>
	public static csTreasureManager Inst
	{
		get
		{
			if( inst == null )
				inst = FindObjectOfType<csTreasureManager>();
			return inst;
		}
	}
	
	/// <summary>
	/// Raw chest rolls, kept so the reward kind is decided only at the end.
	/// </summary>
	BetterList<float> treasureNums = new BetterList<float>();
	/// <summary>
	/// Parallel to treasureQuants: the same index holds a reward code and its amount.
	/// </summary>
	List<int> treasures = new List<int>();
	List<int> treasureQuants = new List<int>();
	
	public void TreasureResult()
	{
		foreach( var num in treasureNums)
		{
			// Stages 2 and 6 only store rolls of 0.3 or more, so this first band really covers 0.3
			// to 0.4.
			if( csData.Inst.Stage == 2 || csData.Inst.Stage == 6)
				{
					if( num < 0.4f)
						{
							if( csData.Inst.Chapter < 9 )
								RootItem();
							else
								{
									var rdm = UnityEngine.Random.Range(0.0f , 1.0f);
									
									if( rdm < 0.95f)
									{
										RootItem();
									}
									else
										{
											// The int Range excludes its max, so the +1 makes the
											// top value reachable; rolling exactly that value
											// yields code 150 instead.
											var result = UnityEngine.Random.Range( csData.Inst.JEWEL_RANGE[0] , csData.Inst.JEWEL_RANGE[1] +1);
											if( result == csData.Inst.JEWEL_RANGE[1] ) 
												{
													treasures.Add(150);
													treasureQuants.Add (1);
												}
											else
												{
													treasures.Add(result);
													treasureQuants.Add (1);
												}
										}
								}
						}
					else if( num < 0.7f)
						{
							treasures.Add(-1);
							// Example: chapter 2, stage 3, wave 1 gives 100+60+10=170 up to
							// 300+90+15=405 exclusive, so 170 to 404 gold.
							treasureQuants.Add(UnityEngine.Random.Range(50*csData.Inst.Chapter+csData.Inst.Stage*20+csBattleManager.Inst.Wave*10 , 100*(csData.Inst.Chapter+1)+csData.Inst.Stage*30+csBattleManager.Inst.Wave *15 ));
						}
					else
						{
							treasures.Add(GetRuneType());
							// The stage bonus truncates: stage 2 adds 1 and stage 6 adds 3.
							treasureQuants.Add(GetItemQuant()+ (int)(csData.Inst.Stage*0.5f));
						}
				}
			else
				{
					// Other stages store rolls of 0.35 or more, so stones come from 0.35 to 0.4,
					// RootItem from 0.4 to 0.5, gold from 0.5 to 0.8, and runes above that.
					if( num < 0.4)
						{
							treasures.Add(UnityEngine.Random.Range( csData.Inst.STONE_RANGE[0] , csData.Inst.STONE_RANGE[1]));
							treasureQuants.Add(1);
						}
					else if( num < 0.5f )
						RootItem();
					else if( num < 0.8f)
						{
							treasures.Add(-1);
							treasureQuants.Add(UnityEngine.Random.Range(50*csData.Inst.Chapter+csData.Inst.Stage*20+csBattleManager.Inst.Wave*10 , 100*(csData.Inst.Chapter+1)+csData.Inst.Stage*30+csBattleManager.Inst.Wave *15 ));
					
						}
					else
						{
							treasures.Add(GetRuneType());
							treasureQuants.Add(GetItemQuant());
						}
				}
		}
		
		// Second pass: the code value alone picks the sprite and the saved counter, so stone ids
		// must not overlap -1.
		for( int i = 0 ; i < treasures.Count ; i++)
		{
			if( treasures[i] == -1 )
			{
				treasureSprs[i].spriteName = "gold";
				treasureLbls[i].text = treasureQuants[i].ToString();
				// Gold is only summed in memory here and persisted once after the loop.
				csData.Inst.Gold += treasureQuants[i];
			}
			else if( treasures[i] >= csData.Inst.STONE_RANGE[0] &&  treasures[i] < csData.Inst.STONE_RANGE[1] )
			{
				treasureSprs[i].spriteName = "scroll";
				treasureLbls[i].text = treasureQuants[i].ToString();
				// Adds to the saved per-item count, keyed by ITEM_QUANT plus the id.
				int val = csData.Inst.GetInt(csWords.ITEM_QUANT+treasures[i]);
				val += treasureQuants[i];
				csData.Inst.Set(csWords.ITEM_QUANT + treasures[i] , val );
			}
			else
			{
				treasureSprs[i].spriteName = csWords.itmStr + treasures[i];
				treasureLbls[i].text = treasureQuants[i].ToString();
				
				int val = csData.Inst.GetInt(csWords.ITEM_QUANT+treasures[i]);
				val += treasureQuants[i];
				csData.Inst.Set(csWords.ITEM_QUANT + treasures[i] , val );
			}
		}
		
		
		csData.Inst.Set(csWords.GOLD , csData.Inst.Gold );
	}

	public void CreateTreasure( int wave)
	{
		// The float Range includes both ends, so num can be exactly 1.
		var num = UnityEngine.Random.Range(0.0f , 1.0f);	
		if( csData.Inst.Stage == 2 || csData.Inst.Stage == 6 )
			{
				if( num  < 0.3f)
				{}
				else
				{
					ChestPop();
					treasureNums.Add(num);
				}
			}
		else
			{
				if( num < 0.35f )	
				{}
				else
				{
					ChestPop();
					treasureNums.Add(num);
				}
			}
	}
	
	void ChestPop()
	{
		// Takes the pooled object at index 6 and places it at grid position 8.
		var tf = csObjectPool.Inst.GetObj(6);
		tf.position = csGrid.Inst.GridVecs[8];
		tf.gameObject.SetActive(true);
	}
	
	void RootItem()
	{
		float rdm = UnityEngine.Random.Range(0.0f , 1.0f);
		// Chapter 0 has no ring, necklace or potion drops, so it gives runes instead.
		if( csData.Inst.Chapter < 1 )
		{
			treasures.Add(GetRuneType());
			treasureQuants.Add(GetItemQuant());
			return;
		}
		
		// chance thresholds of the higher item tiers for the current chapter
		double[] levels;
		if( csData.Inst.Chapter < 6 )
			levels = new double[] { };
		else if( csData.Inst.Chapter < 12 )
			levels = new double[] { 0.9 };
		else if( csData.Inst.Chapter < 18 )
			levels = new double[] { 0.7 , 0.9 };
		else if( csData.Inst.Chapter < 24 )
			levels = new double[] { 0.451 , 0.767 , 0.95 };
		else
			levels = new double[] { 0.39 , 0.685 , 0.885 , 0.99 };
		
		var rings = new int[][] { csData.Inst.RING0_RANGE , csData.Inst.RING1_RANGE , csData.Inst.RING2_RANGE , csData.Inst.RING3_RANGE , csData.Inst.RING4_RANGE };
		var necks = new int[][] { csData.Inst.NECK0_RANGE , csData.Inst.NECK1_RANGE , csData.Inst.NECK2_RANGE , csData.Inst.NECK3_RANGE , csData.Inst.NECK4_RANGE };
		var potis = new int[][] { csData.Inst.POTI0_RANGE , csData.Inst.POTI1_RANGE , csData.Inst.POTI2_RANGE , csData.Inst.POTI3_RANGE , csData.Inst.POTI4_RANGE };
		
		int[][] ranges;
		// Rings take both the first and the last quarter, giving rings 50% and necklaces and
		// potions 25% each.
		if( rdm < 0.25f )
			ranges = rings;
		else if( rdm < 0.5f )
			ranges = necks;
		else if( rdm < 0.75f )
			ranges = potis;
		else
			ranges = rings;
		
		// Tier falls back to levels.Length when the roll clears every cutoff. For example, with
		// chapter 15 cutoffs {0.7, 0.9}, rolls of 0.5, 0.8 and 0.95 give tiers 0, 1 and 2.
		// Chapters 1–5 always get tier 0, and chapter 24 and up can reach tier 4, the last of the
		// five ranges.
		int tier = levels.Length;
		if( levels.Length > 0 )
		{
			var val = UnityEngine.Random.Range(0.0f , 1.0f);
			for( int i = 0 ; i < levels.Length ; i++)
			{
				if( val < levels[i] )
				{
					tier = i;
					break;
				}
			}
		}
		
		// The int Range excludes ranges[tier][1].
		treasures.Add(UnityEngine.Random.Range( ranges[tier][0] , ranges[tier][1]));
		treasureQuants.Add (1);
	}
	
	int GetRuneType()
	{
		var rdm = UnityEngine.Random.Range(0.0f , 1.0f);
		// Each chapter up to 8 adds one higher rune type with a small top share; chapter 9 and up
		// reuse the chapter 8 table, so the highest type is 8.
		switch(csData.Inst.Chapter)
		{
		case 0:
			{
				return 0;
			}
		case 1:
			{
				if( rdm < 0.8) return 0;
				else  return 1;
			}
		case 2:
			{
				if( rdm < 0.6) return 0;
				else if( rdm < 0.9 ) return 1;
				else return 2;
			}
		case 3:
			{
				if( rdm < 0.4) return 0;
				else if( rdm < 0.7) return 1;
				else if( rdm < 0.9) return 2;
				else return 3;
			}
		case 4:
			{
				if( rdm < 0.39) return 0;
				else if( rdm < 0.685) return 1;
				else if( rdm < 0.885) return 2;
				else if( rdm < 0.99) return 3;
				else return 4;
			}
		case 5:
			{
				if( rdm < 0.33) return 0;
				else if( rdm < 0.59) return 1;
				else if( rdm < 0.787) return 2;
				else if( rdm < 0.921) return 3;
				else if( rdm < 0.992) return 4;
				else return 5;
			}
		case 6:
			{
				if( rdm < 0.289) return 0;
				else if( rdm < 0.520) return 1;
				else if( rdm < 0.706) return 2;
				else if( rdm < 0.847) return 3;
				else if( rdm < 0.943) return 4;
				else if( rdm < 0.994) return 5;
				else return 6;
			}
		case 7:
			{
				if( rdm < 0.258) return 0;
				else if( rdm < 0.466) return 1;
				else if( rdm < 0.640) return 2;
				else if( rdm < 0.780) return 3;
				else if( rdm < 0.886) return 4;
				else if( rdm < 0.958) return 5;
				else if( rdm < 0.996) return 6;
				else return 7;
			}
		case 8:
			{
				if( rdm < 0.228) return 0;
				else if( rdm < 0.419) return 1;
				else if( rdm < 0.583) return 2;
				else if( rdm < 0.720) return 3;
				else if( rdm < 0.830) return 4;
				else if( rdm < 0.913) return 5;
				else if( rdm < 0.969) return 6;
				else if( rdm < 0.998) return 7;
				else return 8;
			}
		default:
			{
				if( rdm < 0.228) return 0;
				else if( rdm < 0.419) return 1;
				else if( rdm < 0.583) return 2;
				else if( rdm < 0.720) return 3;
				else if( rdm < 0.830) return 4;
				else if( rdm < 0.913) return 5;
				else if( rdm < 0.969) return 6;
				else if( rdm < 0.998) return 7;
				else return 8;
			}
		}
	}
	
	int GetItemQuant()
	{
		var rdm = UnityEngine.Random.Range(0.0f , 1.0f);
		// Gives 3 with 60% chance, 4 with 30% and 5 with 10%.
		if(rdm < 0.6f) return 3;
		else if( rdm < 0.9f) return 4;
		else return 5;
	}
}
