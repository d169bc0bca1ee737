/*
 * Holds the per-battle counters (units, kills, deaths, taps, gold) and the shared game state that
 * csBattleManager and other scripts check before acting on input or attacks. It also picks random
 * attack targets from the grid, updates the gold and turn labels, and animates the award label. At
 * the end of a battle, ShowResult merges the counters into the saved totals, sends them to
 * analytics and shows the result box. Whether a battle or a special scene is running is told by
 * which of csBattleManager.Inst and csSpecial.Inst is found.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class csBattleStat : MonoBehaviour {

	private int numOfPlayer;
	public int NumOfPlayer {
		get { return numOfPlayer; }
		set { numOfPlayer = value; }
	}
	private int numOfEnemy;
	public int NumOfEnemy {
		get { return numOfEnemy; }
		set { numOfEnemy = value; }
	}
	private int kill;
	public int Kill {
		get { return kill; }
		set { kill = value; }
	}
	private int death;
	public int Death {
		get { return death; }
		set { death = value; }
	}
	private int turn;
	public int Turn {
		get { return turn; }
		set { turn = value; }
	}
	public ObscuredInt gold;
	private int sccssTap;
	public int SccssTap {
		get { return sccssTap; }
		set { sccssTap = value; }
	}
	private int highest;
	public int Highest {
		get { return highest; }
		set { highest = value; }
	}
	
	public enum GAME_STATE {FIGHT, MOVE, OVER, SHOP, TUTORIAL};
	/// <summary>
	/// Starts as MOVE, so taps are ignored until ReadyToBattle sets FIGHT.
	/// </summary>
	public GAME_STATE gState = GAME_STATE.MOVE;
	public LeanTweenType easeMoveType = LeanTweenType.linear;

	#region Components
	[SerializeField]
	private UILabel	goldLabel;
	[SerializeField]
	private UILabel	resultGDLabel;
	[SerializeField]
	private UILabel turnLabel;
	[SerializeField]
	private UILabel victoryLbl;
	[SerializeField]
	private UILabel awardLbl;

	#endregion

	#region GameObjects
	[SerializeField]
	private GameObject resultBox;
	[SerializeField]
	private GameObject nextBtn;
	#endregion

	[HideInInspector]
	public string charInfo = "";
	[HideInInspector]
	public string wpnInfo = "";

	private static csBattleStat inst;
	public static csBattleStat Inst {
		get {
			if(inst == null) inst = FindObjectOfType(typeof(csBattleStat)) as csBattleStat;
			return inst;
		}
	}

	private void Awake () {
		GameObject go = GameObject.FindWithTag("Destroy");
		go.SetActive(false);
	}

	/// <summary>
	/// The label springs to y 0 over one second, waits one second, springs to y 1000 over one
	/// second, and is hidden one second after that, through GemEnd1 to GemEnd3.
	/// </summary>
	public void DisplayAward (int num) {
		awardLbl.gameObject.SetActive(true);
		awardLbl.text = "+" + num.ToString();
		LeanTween.moveLocalY(awardLbl.gameObject, 0, 1).setEase(LeanTweenType.easeSpring).setOnComplete(GemEnd1);
	}

	private void GemEnd1 () {
		Invoke("GemEnd2", 1f);
	}

	private void GemEnd2 () {
		LeanTween.moveLocalY(awardLbl.gameObject, 1000, 1).setEase(LeanTweenType.easeSpring);
		Invoke("GemEnd3", 1f);
	}

	private void GemEnd3 () {
		awardLbl.gameObject.SetActive(false);
	}

	public void GoldUpdate () {
		goldLabel.text = gold.ToString("0");
	}

	public void TurnUpdate () {
		if(gState == GAME_STATE.OVER) return;
		// Shows highest plus one, the number the next correct tap would reach.
		turnLabel.text = (highest+1).ToString();
	}

	private int trgtUnit;
	/// <summary>
	/// Slot offsets 0 to 5 that GetTarget reorders in place; the order carries over between calls.
	/// </summary>
	private int[] drawHolder = new int[6]{0, 1, 2, 3, 4, 5};

	/// <summary>
	/// pORe 0 picks an enemy slot (offset plus 6) and any other value picks a player slot. Each
	/// missed offset is swapped to the end of the draw range, which then shrinks by one, so no
	/// offset is drawn twice. For example, a miss on offset 2 swaps it with offset 5 and the next
	/// draw is among the first five. Once six offsets have missed, a linear scan returns the first
	/// occupied slot or -1.
	/// </summary>
	public int GetTarget (int pORe) {
		int hit = 0;
		
		if(pORe == 0) {
			while(true) {
				int drawn = Random.Range(0, drawHolder.Length - hit);
				trgtUnit = drawHolder[drawn];
				if(csGrid.Inst.GridUnits[trgtUnit + 6]) return trgtUnit + 6;
				else {
					if(hit == 6) {
						for(int i=6 ; i<drawHolder.Length * 2 ; i++) {
							if(csGrid.Inst.GridUnits[i]) {
								return i;
							}
						}
						return -1;
					} else {
						hit += 1;
						int temp = drawHolder[drawHolder.Length - hit];
						drawHolder[drawHolder.Length - hit] = drawHolder[drawn];
						drawHolder[drawn] = temp;
					}
				}
			}
		} else {
			while(true) {
				int drawn = Random.Range(0, drawHolder.Length - hit);
				trgtUnit = drawHolder[drawn];
				if(csGrid.Inst.GridUnits[trgtUnit]) return trgtUnit;
				else {
					if(hit == 6) {
						for(int i=0 ; i<drawHolder.Length ; i++) {
							if(csGrid.Inst.GridUnits[i]) {
								return i;
							}
						}
						return -1;
					} else {
						hit += 1;
						int temp = drawHolder[drawHolder.Length - hit];
						drawHolder[drawHolder.Length - hit] = drawHolder[drawn];
						drawHolder[drawn] = temp;
					}
				}
			}
		}
	}

	public void ShowResult(string str) {
		// An interstitial ad is offered at most once every 180 seconds, and only if one is ready.
		if(Time.time - csData.Inst.adTime > (3 * 60)) {
			csData.Inst.adTime = Time.time;
			if(csAdManager.Inst.GetReadyToPopAd()) {
				csAdManager.Inst.ShowAd("defaultVideoAndPictureZone");
			}
		}

		//GUI
		csGooglePlusButton.Inst.ShowBtn();
		gState = GAME_STATE.OVER;
		// The saved gold before this battle's gold is added, so gd below is the amount gained.
		int preGold = csData.Inst.Gold;
		csGaugeManager.Inst.StopCoroutine("TimeCal");
		csGaugeManager.Inst.CalcHighest();
		csData.Inst.Set(csWords.HIGHEST, csGaugeManager.Inst.preHighest);
		// Kills, deaths, taps and successful taps are each added to their saved totals, and the
		// summed value is stored back.
		kill += csData.Inst.GetInt(csWords.KILL);
		csData.Inst.Set(csWords.KILL, kill);
		death += csData.Inst.GetInt(csWords.DEATH);
		csData.Inst.Set(csWords.DEATH, death);
		csData.Inst.DiscoverMedal();
		csData.Inst.Gold += gold;
		resultGDLabel.text = gold.ToString("0") + csWords.gdStr;
		int gd = csData.Inst.Gold - preGold;
		if(csBattleManager.Inst) {
			csTreasureManager.Inst.TreasureResult(); 
			// Any result other than "Victory" hides the next-stage button.
			if(str != "Victory") {
				nextBtn.SetActive(false);
			}
		} else if(csSpecial.Inst) {
			if(csData.Inst.Special == 9) {
				csSpecial.Inst.CreateTreasure();
				csSpecial.Inst.DisplayTreasure();
			}
		}
		

		if(csBattleManager.Inst) {
			SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent(csData.Inst.Chapter + "/" + csData.Inst.Stage, "Unit : " + charInfo, "Weapon : " + wpnInfo, csBattleStat.Inst.Turn,
			                         "Gold : " + gd.ToString(), str);
		} else if(csSpecial.Inst) {
			SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Special : " + csData.Inst.Special, "Unit : " + charInfo, "Weapon : " + wpnInfo, csBattleStat.Inst.Turn,
			                         "Gold : " + gd.ToString(), str);
		}
		Inst.Turn += csData.Inst.GetInt(csWords.TOTAL_TAP);
		csData.Inst.Set(csWords.TOTAL_TAP, Inst.Turn);
		sccssTap += csData.Inst.GetInt(csWords.SUCCESS_TAP);
		csData.Inst.Set(csWords.SUCCESS_TAP, sccssTap);

		switch(str) {
		case "Victory":
			victoryLbl.gradientTop = Color.yellow;
			csSoundManager.Inst.PlaySound(4, false, 1.0f);
			break;
		case "Loss":
			victoryLbl.gradientTop = Color.red;
			csSoundManager.Inst.PlaySound(5, false, 1.0f);
			break;
		}
		victoryLbl.text = str;
		victoryLbl.gameObject.SetActive(true);
		
		// Specials 8 and 9 keep a best wave count, and the leaderboard receives it plus one.
		if(csData.Inst.Special == 8 || csData.Inst.Special == 9) {
			int best = csData.Inst.GetInt(csWords.INFINITE_WAVE);
			if(csSpecial.Inst.VicNum > best) {
				best = csSpecial.Inst.VicNum;
				csData.Inst.Set(csWords.INFINITE_WAVE, best);
				csGooglePlay.Inst.SummitScore("YOUR_LEADERBOARD_ID", best+1);
			}
		}

		csAdManager.Inst.CreateBannerBottomCenter();
		// The result box appears 1.75 seconds later, after the victory label and sound.
		Invoke("Result", 1.75f);
	}
		
	private void Result () {
		resultBox.SetActive(true);
	}
}
