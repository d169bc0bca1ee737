/*
 * Upgrades the weapon of the mercenary cached in the csMercManager on the same object when the
 * upgrade button is pressed. The rabbitFoot flag, set through SetRabbitFoot, forces perfect gains
 * but needs a stock of item 150; if that stock is empty, only an info label is shown. A weapon at
 * level 99 is left alone, and a level equal to ten times the weapon's star count opens the
 * transformer box instead. Otherwise gold is spent, and the new level and stats are saved to
 * csData and pushed back to the mercenary's display.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class csWeaponManager : MonoBehaviour {

	private csMercManager mercSc;
	private ObscuredBool rabbitFoot;

	void Awake( ) {
		mercSc = GetComponent<csMercManager>( );
	}

	public void SetRabbitFoot( bool boolean ) {
		rabbitFoot = boolean;
	}

	public void UpgradeBtn( ) {
		// The stock is read before anything else, so an empty stock with the flag on blocks the
		// upgrade even when gold would suffice.
		int rf = csData.Inst.GetInt( csWords.ITEM_QUANT+150 );
		if( rabbitFoot == true && rf <= 0 ) {
			csLobbyManager.Inst.SetInfoLabel( StringUID.INFO_RABBITFOOT );
		}
		else {
			if( mercSc.CasheMrcTmplt.GetWeaponLevel( ) >= 99 ) {
				return;
			}
			else {
				int id = mercSc.CasheMrcTmplt.GetID( );
				int sprite = mercSc.CasheMrcTmplt.GetWeaponSprite( );
				float[] stats = mercSc.CasheMrcTmplt.GetTrueStats( );

				// blessed / cursed numbers
				int blessedORcurced = 0;
				string value = csData.Inst.GetString( csWords.WEAPON_TRAIT + id );
				string[] str = value.Split( '/' );
				for(int i=0; i<str.Length; ++i ) {
					if( str[i] == "31" ) {
						blessedORcurced = 1;
						break;
					}
					else if( str[i] == "40" ) {
						blessedORcurced = -1;
						break;
					}
				}

				int star = csData.Inst.GetWeaponStar( sprite );
				// With 3 stars the weapon stops leveling at 30 and goes to the transformer, whose
				// value is looked up at index star-1, here 2.
				if( mercSc.CasheMrcTmplt.GetWeaponLevel( ) == star*10 ) {
					mercSc.TransformerBox.PreSetWeapon( id, star, stats, blessedORcurced );
					mercSc.TransformerBox.SetState( (int) csTransformer.TRANS.WEAPON );
					mercSc.TransformerBox.SetWeaponSprite( sprite, sprite+10 );
					mercSc.TransformerBox.SetValue( csData.Inst.GetWeaponValue( star-1 ) );
					mercSc.TransformerBox.SetActive( true );
					csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.TRANSFORM;
				}
				else {
					int weaponLevel = mercSc.CasheMrcTmplt.GetWeaponLevel( );
					// The cost is looked up from the level before it is incremented.
					int cost = csData.Inst.GetWeaponLevelUpCost( weaponLevel );
					if( csData.Inst.Gold < cost ) {
						csLobbyManager.Inst.SetInfoLabel( StringUID.INFO_GOLD );
					}
					else {
						// Gold is deducted in memory, the lobby display refreshed, then the new
						// total is saved under GOLD.
						csData.Inst.Gold -= cost;
						csLobbyManager.Inst.GoldUpdate( );
						csData.Inst.Set( csWords.GOLD, csData.Inst.Gold );

						++weaponLevel;
						mercSc.SetWeaponCost( weaponLevel );
						mercSc.SetWeaponLevel( weaponLevel );
						mercSc.CasheMrcTmplt.SetWeaponLevel( weaponLevel );
						csData.Inst.Set( csWords.WEAPON_LEVEL+id, weaponLevel );

						// Indices 4 and 5 are the weapon's attack and defense, saved below under
						// WEAPON_ATK and WEAPON_DEF; each helper also sets that stat's result
						// label.
						stats[4] += WPATIncremnet( blessedORcurced );
						stats[5] += WPDFIncremnet( blessedORcurced );

						// One item is used up only when an upgrade actually goes through.
						if( rabbitFoot == true ) {
							--rf;
							csData.Inst.Set( csWords.ITEM_QUANT+150, rf );
						}

						csData.Inst.Set( csWords.WEAPON_ATK+id, stats[4] );
						csData.Inst.Set( csWords.WEAPON_DEF+id, stats[5] );

						mercSc.CasheMrcTmplt.SetWeaponStat( stats[4], stats[5] );
						mercSc.CasheMrcTmplt.SetDisplay( );
						// stats now holds the displayed values, and all six are sent to the
						// mercenary's labels.
						stats = mercSc.CasheMrcTmplt.GetDisplayedStats( );
						mercSc.SetStat( stats[0], stats[1], stats[2], stats[3], stats[4], stats[5] );

						// The coroutine is started by name on mercSc, so it must be defined on
						// csMercManager.
						mercSc.StartCoroutine( "ResultLblStoper" );
					}
				}
			}
		}
	}

	/// <summary>
	/// Attack gain is 5 with the rabbit foot or a blessed weapon and 3 with a cursed one; otherwise
	/// a roll below 0.3 gives 3, below 0.95 gives 4, and anything else gives 5, about 30%, 65% and
	/// 5%.
	/// </summary>
	private int WPATIncremnet( int blessedORcurced ) {
		if( rabbitFoot == true ) {
			mercSc.SetResultLabel( 4, Color.yellow, "perfect" );
			return 5;
		}
		else {
			if( blessedORcurced == 1 ) {
				mercSc.SetResultLabel( 4, Color.yellow, "perfect" );
				return 5;
			}
			else if( blessedORcurced == -1 ) {
				mercSc.SetResultLabel( 4, Color.red, "bad" );
				return 3;
			}
			else {
				float rand = Random.Range( 0f, 1f );
				if( rand < 0.3f ) {
					mercSc.SetResultLabel( 4, Color.red, "bad" );
					return 3;
				}
				else if( rand < 0.95f ) {
					mercSc.SetResultLabel( 4, Color.green, "good" );
					return 4;
				}
				else {
					mercSc.SetResultLabel( 4, Color.yellow, "perfect" );
					return 5;
				}
			}
		}
	}

	/// <summary>
	/// Defense uses the same rules with gains of 3, 1 and 1 to 3, but it is rolled separately from
	/// attack, so one upgrade can be good on attack and bad on defense.
	/// </summary>
	private int WPDFIncremnet( int blessedORcurced ) {
		if( rabbitFoot == true ) {
			mercSc.SetResultLabel( 5, Color.yellow, "perfect" );
			return 3;
		}
		else {
			if( blessedORcurced == 1 ) {
				mercSc.SetResultLabel( 5, Color.yellow, "perfect" );
				return 3;
			}
			else if( blessedORcurced == -1 ) {
				mercSc.SetResultLabel( 5, Color.red, "bad" );
				return 1;
			}
			else {
				float rand = Random.Range( 0f, 1f );
				if( rand < 0.3f ) {
					mercSc.SetResultLabel( 5, Color.red, "bad" );
					return 1;
				}
				else if( rand < 0.95f ) {
					mercSc.SetResultLabel( 5, Color.green, "good" );
					return 2;
				}
				else {
					mercSc.SetResultLabel( 5, Color.yellow, "perfect" );
					return 3;
				}
			}
		}
	}
}
