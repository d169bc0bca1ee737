/*
 * Runs one battle of six waves. Start places the player's saved units on grid slots 0–5 and
 * enemies on slots 6–11. Each wave then goes through ReadyToBattle, tap handling and MoveForward.
 * During a fight, five panels wait in the panelScs queue, and each tap on the left or right half
 * of the screen is checked against the front panel. A match makes that panel's player units
 * attack, and a miss makes the enemies attack. The csBattleStat game state gates Update, taps and
 * attacks, while the wave counter decides which enemies, shop and result come next.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;
using System;
using CodeStage.AntiCheat.ObscuredTypes;


public class csBattleManager : MonoBehaviour {

	public bool isReady = false;
	private ObscuredInt sellPrice;
	
	/// <summary>
	/// Counts waves started and is raised only in ReadyToBattle. It is 0 for the enemies placed in
	/// Start and 5 for the enemies placed after the fifth fight, which are the ones the boss checks
	/// in DeployEnemy match. A sixth fight then ends in victory in MoveForward2.
	/// </summary>
	private int wave;
	public int Wave {
		get { return wave; }
	}

	[HideInInspector]
	public csPanel[] panelScs = new csPanel[5];
	/// <summary>
	/// Local positions of the five queue slots, front slot first.
	/// </summary>
	private readonly Vector2[] panelVecs = new Vector2[]{	
		new Vector2(0, 36),	new Vector2(0, -36), new Vector2(0, -108), new Vector2(0, -180), new Vector2(0, -252)};
	/// <summary>
	/// The same five positions in reverse order, used when IsDownward, so the front panel sits at
	/// -252 where Start moves tappedPanel.
	/// </summary>
	private readonly Vector2[] panelVecs2 = new Vector2[]{
		new Vector2(0, -252), new Vector2(0, -180), new Vector2(0, -108), new Vector2(0, -36), new Vector2(0, 36)};

	private BetterList<csUnit> players = new BetterList<csUnit>();
	public BetterList<csUnit> Players {
		get { return players; }
		set { players = value; }
	}

	#region All GameObjects & Components
	[SerializeField]
	private GameObject pauseBox;
	[SerializeField]
	private GameObject shopBox;
	[SerializeField]
	private GameObject shopBtn;

	[SerializeField]
	private UISprite	tappedPanel;
	[SerializeField]
	private UILabel waveLbl;
	#endregion

	private csSkillAttack skAtkSc;

	private static csBattleManager inst;
	/// <summary>
	/// Found lazily with FindObjectOfType and stays null in scenes without this component;
	/// ShowResult relies on that to tell a battle scene from a special one.
	/// </summary>
	public static csBattleManager Inst {
		get {
			if(inst == null) inst = FindObjectOfType(typeof(csBattleManager)) as csBattleManager;
			return inst;
		}
	}

	private void Awake () {
		// The skill attack component must sit on the same GameObject; ExcuteBlock starts its
		// SkillAttack coroutine.
		skAtkSc = GetComponent<csSkillAttack>();
		// The tutorial object is kept only when the TUTORIAL flag is 1 and the current language is
		// not English.
		if(csData.Inst.GetInt(csWords.TUTORIAL) != 1 || Linguist.instance.currentLanguage == LanguageUID.ENGLISH){
			GameObject go = GameObject.FindWithTag("Tutorial");
			Destroy(go);
		}
	}

	private void Start () {
		// Enemies are placed before players; the map scrolls through MapMove until ReadyToBattle
		// stops it.
		DeployEnemy();
		DeployPlayer();
		csBattleStat.Inst.GoldUpdate();
		csMapManager.Inst.StartCoroutine("MapMove");

		if(csData.Inst.IsSFXMute) csSoundManager.Inst.StopSound();
		if(csData.Inst.IsDownward) {
			// Keeps the tap indicator on the front slot when the queue is drawn downward, matching
			// panelVecs2[0].
			tappedPanel.transform.localPosition = Vector3.up * -252;
		}
		if(csData.Inst.Chapter >= 3) {
			// From chapter 3 on, a shop keeper appears with a 40% chance (a roll below 0.4 out of
			// 0 to 1), checked just after Start.
			Invoke("ShopKeeper", 0.01f);
		}

		GC.Collect();
	}

	private void ShopKeeper () {
		float random = Random.Range(0f, 1f);
		if(random < 0.4f) {
			csShop.Inst.ShopKeeper();
		}
	}
	/// <summary>
	/// Reads six saved location keys. A value of 0 or less leaves that slot empty; otherwise it is
	/// a unit number whose class, level and weapon keys are read.
	/// </summary>
	private void DeployPlayer () {
		for(int i=0 ; i<6 ; i++){
			int unitNum = csData.Inst.GetInt(csWords.LOCATION + i);
			if(unitNum <= 0) continue;
			int myClass = csData.Inst.GetInt(csWords.CLASS + unitNum);
			int wpnSpriteNum = csData.Inst.GetInt(csWords.WEAPON_SPRITE + unitNum);

			csBattleStat.Inst.NumOfPlayer++;

			// Builds the "star_level/" text for analytics in ShowResult; for example, star 3 and
			// level 12 add "3_12/".
			string charSt = csData.Inst.GetStar(myClass) + "_" + csData.Inst.GetInt(csWords.LEVEL + unitNum) + "/";
			csBattleStat.Inst.charInfo += charSt ;

			charSt = csData.Inst.GetInt(csWords.WEAPON_LEVEL + unitNum) + "/";
			csBattleStat.Inst.wpnInfo += charSt ;

			// Each unit is a new instance of Unit/p placed on grid slot i and registered in both
			// players and GridUnits[i].
			GameObject plagoIns = Instantiate(Resources.Load("Unit/p")) as GameObject;
			Transform charTf = plagoIns.transform;
			charTf.localPosition = csGrid.Inst.GridVecs[i];
			csUnit unitSc = charTf.GetComponent<csUnit>();
			players.Add(unitSc);
			csGrid.Inst.GridUnits[i] = unitSc;
			unitSc.TkAnim.Play(myClass + csWords.ani);
			unitSc.loc = i;
			
			// The weapon prefab is parented to the unit's right hand with zero local offset, so it
			// follows the hand.
			plagoIns = Instantiate(Resources.Load("Weapon/w_" + wpnSpriteNum)) as GameObject;
			charTf = plagoIns.transform;
			charTf.parent = unitSc.GetRightHand();
			charTf.localPosition = Vector3.zero;

			unitSc.classID = myClass;
			unitSc.GetStatSc().SetStat(unitNum);
		}
	}

	/// <summary>
	/// Fills enemy slots 6 to 11 from the object pool, except that slot 10 gets a boss on stages 2
	/// and 6 in the last wave.
	/// </summary>
	public void DeployEnemy () {
		// For example, chapter 2, stage 3 gives 23.
		int basicLevel = csData.Inst.Stage + csData.Inst.Chapter * 10;

		for(int i=6 ; i<12 ; i++) {
			
			// Slots 6 to 9 have already received normal enemies by the time i reaches 10, and the
			// break below leaves slot 11 empty in the boss wave.
			if(csData.Inst.Stage == 2 && wave == 5 && i == 10) {
				// Bosses are instantiated from Unit/b rather than taken from the pool.
				GameObject unitIn = Instantiate(Resources.Load("Unit/b")) as GameObject;
				Transform unitTf = unitIn.transform;
				unitTf.localPosition = csGrid.Inst.GridVecs[i] + Vector3.right * 13;
				csUnit unitSc = unitTf.GetComponent<csUnit>();
				unitSc.TkAnim.Play((1001 + csData.Inst.Chapter * 10 + csData.Inst.Stage) + csWords.ani);
				unitSc.loc = i;
				unitSc.IsBoss = true;

				// For example, chapter 1, stage 2 reads enemy row 13 and gets four times its hp.
				string[] unitStat = csData.Inst.GetEnemyStat(csData.Inst.Chapter * 10 + csData.Inst.Stage + 1);
				// A boss's hp, attack, defence and gold come from an enemy row scaled by fixed
				// multipliers, and the rest from a separate boss row, two per chapter.
				int hp = int.Parse(unitStat[0]) * 4;
				int atk = int.Parse(unitStat[1]) * 2;
				int def = int.Parse(unitStat[2]) * 2;
				int gold = int.Parse(unitStat[4]) * 3;
				
				unitStat = csData.Inst.GetBossStat(csData.Inst.Chapter * 2);
				int lck = int.Parse(unitStat[0]);
				int sleep = int.Parse(unitStat[1]);
				int paral = int.Parse(unitStat[2]);
				int berser = int.Parse(unitStat[3]);
				float addDmg = float.Parse(unitStat[4]);
				float cri = float.Parse(unitStat[5]);
				float heal = float.Parse(unitStat[6]);
				float poison = float.Parse(unitStat[7]);
				float bleed = float.Parse(unitStat[8]);
				int douatk = int.Parse(unitStat[9]);
				int rowatk = int.Parse(unitStat[10]);
				int colatk = int.Parse(unitStat[11]);
				int ignatk = int.Parse(unitStat[12]);

				unitSc.GetStatSc().SetStat(hp, atk, def, gold, lck, sleep, paral, berser, addDmg, cri, 
				                           heal, poison, bleed, douatk, rowatk, colatk, ignatk);
				unitSc.UpdateHP();
				csBattleStat.Inst.NumOfEnemy++;
				// Ends the loop so the boss is the last enemy placed this wave.
				break;
			}
			// The stage 6 boss uses the second boss row of the chapter (Chapter*2+1) and a gold
			// multiplier of 4 instead of 3.
			if(csData.Inst.Stage == 6 && wave == 5 && i == 10) {
				GameObject unitIn = Instantiate(Resources.Load("Unit/b")) as GameObject;
				Transform unitTf = unitIn.transform;
				unitTf.localPosition = csGrid.Inst.GridVecs[i] + Vector3.right * 13;
				csUnit unitSc = unitTf.GetComponent<csUnit>();
				// The animation number equals the stat row below plus 1000; chapter 1, stage 6
				// gives animation 1019 and row 19.
				unitSc.TkAnim.Play((1000 + csData.Inst.Chapter * 10 + csData.Inst.Stage + 3) + csWords.ani);
				unitSc.loc = i;
				unitSc.IsBoss = true;
				
				string[] unitStat = csData.Inst.GetEnemyStat(csData.Inst.Chapter * 10 + csData.Inst.Stage + 3);
				int hp = int.Parse(unitStat[0]) * 4;
				int atk = int.Parse(unitStat[1]) * 2;
				int def = int.Parse(unitStat[2]) * 2;
				int gold = int.Parse(unitStat[4]) * 4;
				
				unitStat = csData.Inst.GetBossStat(csData.Inst.Chapter * 2 + 1);
				int lck = int.Parse(unitStat[0]);
				int sleep = int.Parse(unitStat[1]);
				int paral = int.Parse(unitStat[2]);
				int berser = int.Parse(unitStat[3]);
				float addDmg = float.Parse(unitStat[4]);
				float cri = float.Parse(unitStat[5]);
				float heal = float.Parse(unitStat[6]);
				float poison = float.Parse(unitStat[7]);
				float bleed = float.Parse(unitStat[8]);
				int douatk = int.Parse(unitStat[9]);
				int rowatk = int.Parse(unitStat[10]);
				int colatk = int.Parse(unitStat[11]);
				int ignatk = int.Parse(unitStat[12]);
				
				unitSc.GetStatSc().SetStat(hp, atk, def, gold, lck, sleep, paral, berser, addDmg, cri, 
				                           heal, poison, bleed, douatk, rowatk, colatk, ignatk);
				unitSc.UpdateHP();
				csBattleStat.Inst.NumOfEnemy++;
				break;
			}

			// Pool index 3 holds normal enemies; like bosses, they are shifted 13 units right of
			// their grid slot.
			Transform unitTfm = csObjectPool.Inst.GetObj(3);
			unitTfm.localPosition = csGrid.Inst.GridVecs[i] + Vector3.right * 13;
			unitTfm.gameObject.SetActive(true);
			
			// The integer Range excludes its maximum, so the id runs from basicLevel to basicLevel
			// plus half the wave rounded down. Waves 0 and 1 give only basicLevel; wave 4 gives
			// basicLevel to basicLevel+2.
			int unitID = Random.Range(basicLevel, basicLevel + (int)(wave * 0.5f) + 1);
			csUnit unitSC = unitTfm.GetComponent<csUnit>();
			// The sprite number is the stat row plus 1000, the same scheme the bosses use.
			unitSC.TkAnim.Play((unitID + 1000) + csWords.ani);
			unitSC.loc = i;
			
			// A normal enemy row has 22 columns; columns 17 to 21 are immunities, which the boss
			// stat calls do not pass.
			string[] stat = csData.Inst.GetEnemyStat(unitID);
			int _hp                         = int.Parse(stat[0]);
			int _atk                        = int.Parse(stat[1]);
			int _def                        = int.Parse(stat[2]);
			int _lck                        = int.Parse(stat[3]);
			int _gold                       = int.Parse(stat[4]);
			int _sleep                      = int.Parse(stat[5]);
			int _paral                      = int.Parse(stat[6]);
			int _berser                     = int.Parse(stat[7]);
			float _addDmg                   = float.Parse(stat[8]);
			float _cri                      = float.Parse(stat[9]);
			float _heal                     = float.Parse(stat[10]);
			float _poison                   = float.Parse(stat[11]);
			float _bleed                    = float.Parse(stat[12]);
			int _douatk                     = int.Parse(stat[13]);
			int _rowatk                     = int.Parse(stat[14]);
			int _colatk                     = int.Parse(stat[15]);
			int _ignatk                     = int.Parse(stat[16]);
			int _immSleep                   = int.Parse(stat[17]);
			int _immParal                   = int.Parse(stat[18]);
			int _immBerser                  = int.Parse(stat[19]);
			int _immPoison                  = int.Parse(stat[20]);
			int _immBleed                   = int.Parse(stat[21]);

			csStat unitStatSc = unitSC.GetStatSc();
			unitStatSc.SetStat(_hp, _atk, _def, _lck, _gold, _sleep, _paral, _berser, _addDmg, _cri, 
			                   _heal, _poison, _bleed, _douatk, _rowatk, _colatk, _ignatk, _immSleep, _immParal, _immBerser,
			                   _immPoison, _immBleed);
			// HP is refreshed only after SetStat, so the display uses the new stats.
			unitSC.UpdateHP();
			csBattleStat.Inst.NumOfEnemy++;
		}
	}

	/// <summary>
	/// Lets a button do what the escape key does: on the next Update it closes the shop in SHOP
	/// state or opens the pause box otherwise.
	/// </summary>
	public void Quit(){
		quit = true;
	}

	private bool quit = false;

	/// <summary>
	/// In OVER and TUTORIAL states all input is ignored, and in SHOP state only closing the shop is
	/// handled.
	/// </summary>
	private void Update () {
		if(csBattleStat.Inst.gState == csBattleStat.GAME_STATE.OVER) return;

		else if(csBattleStat.Inst.gState == csBattleStat.GAME_STATE.TUTORIAL) return;
		else if(csBattleStat.Inst.gState == csBattleStat.GAME_STATE.SHOP) {
			if(Input.GetKeyDown("escape") || quit) {
				quit = false;
				ShopBtn();
			}
			return;
		}
		if(Input.GetKeyDown("escape") || quit) {
			quit = false;
			// Time is slowed almost to a stop instead of zero; the check below then skips taps
			// until ResumeBtn sets the scale back to 1.
			Time.timeScale = 0.000000001f;
			pauseBox.SetActive(true);
		}

		if(Time.timeScale < 0.5f) return;
		TouchBlock();
	}

	/// <summary>
	/// Only touches that begin this frame count. A touch in the top 30% of the viewport returns at
	/// once, which also drops any later touches from the same frame.
	/// </summary>
	private void TouchBlock () {
		if(csBattleStat.Inst.gState == csBattleStat.GAME_STATE.MOVE) return;

		if(Input.touchCount > 0) {
			for(int i=0 ; i<Input.touchCount ; i++) {
				Touch touch = Input.GetTouch(i);
				if(touch.phase != TouchPhase.Began) continue;
				Vector2 touchVec = Camera.main.ScreenToViewportPoint(touch.position);
				if(touchVec.y > 0.7f) {
					return;
				}
				if(touchVec.x < 0.5f) ExcuteBlock(csPanel.BLOCKLOC.LEFT);
				else ExcuteBlock(csPanel.BLOCKLOC.RIGHT);
			}
		}
	}

	/// <summary>
	/// The isReady flag makes repeat calls within one wave do nothing; MoveForward2 clears it for
	/// the next wave.
	/// </summary>
	public void ReadyToBattle () {
		if(isReady) return;
		isReady = true;
		
		// Only empty slots get a new panel, so the first wave creates all five and later waves
		// keep the panels left from the previous fight.
		for(int i=0 ; i<panelScs.Length ; i++) {
			if(!panelScs[i]){
				csBattleStat.Inst.TurnUpdate();
				csPanel cs;
				CreatePanel(i, out cs);
				panelScs[i] = cs;
			}
		}
		for(int i=0 ; i<6 ; i++) {
			if(csGrid.Inst.GridUnits[i])
				csGrid.Inst.GridUnits[i].TkAnim.Stop();
		}
		
		csGaugeManager.Inst.StartCoroutine("TimeCal");
		csMapManager.Inst.StopCoroutine("MapMove");
		csBattleStat.Inst.gState = csBattleStat.GAME_STATE.FIGHT;

		wave++;
		waveLbl.text = wave.ToString() + "/6";
	}

	/// <summary>
	/// Setting MOVE first stops TouchBlock and Attack from acting while the party advances.
	/// </summary>
	private IEnumerator MoveForward () {
		csBattleStat.Inst.gState = csBattleStat.GAME_STATE.MOVE;
		GC.Collect();
		Resources.UnloadUnusedAssets();
		yield return new WaitForEndOfFrame();

		// The shop can appear only after the third wave, and only when the shop keeper came up at
		// Start.
		if(wave == 3 && csShop.Inst.isShopHere) {
			csShop.Inst.isMeetShop = true;
			csShop.Inst.StartCoroutine("ShopMove");
			shopBtn.SetActive(true);
		}

		MoveForward2();
	}
	private void MoveForward2() {
		csTreasureManager.Inst.CreateTreasure(wave);
		
		// After the sixth wave, the clear progress is raised but never lowered. Chapter 1, stage 3
		// stores 15. Stage 6 gives 8 past the chapter base, so chapter 1 stores 21 instead, the
		// start of the next chapter.
		if(wave >= 6) {
			int stage = csData.Inst.Chapter * 10 + csData.Inst.Stage + 2;
			int progress = csData.Inst.GetInt(csWords.CLEAR_STAGE);
			if(stage > progress) {
				if(stage - csData.Inst.Chapter * 10 == 8) {
					csData.Inst.Set(csWords.CLEAR_STAGE, csData.Inst.Chapter * 10 + 11);
				} else csData.Inst.Set(csWords.CLEAR_STAGE, stage);
			}

			csBattleStat.Inst.ShowResult("Victory");
		} else {
			// With waves left, the animations, map scroll and next enemies resume, the gauge timer
			// stops, and isReady is cleared so ReadyToBattle can run again.
			for(int i=0 ; i<6 ; i++) {
				if(csGrid.Inst.GridUnits[i])
					csGrid.Inst.GridUnits[i].TkAnim.Play();
			}
			csMapManager.Inst.StartCoroutine("MapMove");
			csGaugeManager.Inst.StopCoroutine("TimeCal");
			Inst.DeployEnemy();
			Inst.isReady = false;
		}
	}

	/// <summary>
	/// Takes a panel from pool index 0, reparents it under the panel holder and places it at queue
	/// slot i.
	/// </summary>
	private void CreatePanel (int i, out csPanel csp) {
		Transform panelTf = csObjectPool.Inst.GetObj(0);
		panelTf.parent = csPanelHolder.Inst.GetPanelHolderTf();
		panelTf.localPosition = (csData.Inst.IsDownward)? panelVecs2[i] : panelVecs[i];
		// The scale is reset to one after reparenting.
		panelTf.localScale = Vector3.one;
		panelTf.gameObject.SetActive(true);
		csp = panelTf.GetComponent<csPanel>();
	}

	private void ExcuteBlock (csPanel.BLOCKLOC blockLoc) {
		// Turn counts every tap, hit or miss, and is added to the saved tap total in ShowResult.
		csBattleStat.Inst.Turn++;
		csPanel panelSc = panelScs[0];
		if(blockLoc == panelSc.blockLoc) {
			csBattleStat.Inst.Highest++;
			csBattleStat.Inst.TurnUpdate();
			csBattleStat.Inst.SccssTap++;
			csSoundManager.Inst.PlaySound(0, false, 1.0f);
			if(tappedPanel.color != Color.green) {
				tappedPanel.color = Color.green;
			}
			// A correct tap refills the time limit to its maximum and adds to the skill gauge; a
			// full gauge (1 or more) fires the skill attack and empties the gauge.
			csGaugeManager.Inst.LimitTime = csData.Inst.MaxLimitTime;
			float skillGauge;
			csGaugeManager.Inst.SkillGaugeUpdate(out skillGauge);
			if(skillGauge >= 1) {
				skAtkSc.StartCoroutine("SkillAttack");
				csGaugeManager.Inst.SkillGuageInit();
			}
			StartCoroutine("PlayerAttack", panelSc);
		} else {
			csSoundManager.Inst.PlaySound(1, false, 1.0f);
			// A miss empties the skill gauge and ends the current streak through CalcHighest.
			csGaugeManager.Inst.SkillGuageInit();
			csGaugeManager.Inst.CalcHighest();
			if(tappedPanel.color != Color.red) {
				tappedPanel.color = Color.red;
			}
			StartCoroutine("EnemyAttack");
		}
		// The tapped panel is hidden, the queue moves up one slot, and a new panel fills the last
		// slot. BlockArrange leaves the last two entries holding the same panel until the next
		// line replaces it.
		panelSc.gameObject.SetActive(false);
		BlockArrange();
		csPanel cs;
		CreatePanel(panelScs.Length-1, out cs);
		panelScs[panelScs.Length-1] = cs;
	}
	
	/// <summary>
	/// pore 0 means a player unit attacks an enemy slot and 1 means an enemy attacks a player slot.
	/// Nothing happens while moving or when GetTarget finds no target (-1).
	/// </summary>
	private void Attack(int pore, csUnit cu) {
		if(csBattleStat.Inst.gState == csBattleStat.GAME_STATE.MOVE) return;
		int trgtUnit = csBattleStat.Inst.GetTarget(pore);
		if(trgtUnit == -1) return;
		cu.Attack(trgtUnit);
	}

	/// <summary>
	/// Empty slots are skipped, and after each attacker the coroutine yields a plain value, which
	/// waits one frame.
	/// </summary>
	private IEnumerator EnemyAttack () {
		yield return new WaitForEndOfFrame();
		for(int i=6 ; i<12 ; i++) {
			if(csGrid.Inst.GridUnits[i]) {
				Attack(1, csGrid.Inst.GridUnits[i]);
				yield return 2;
			}
		}
	}

	private IEnumerator PlayerAttack (csPanel panelSc) {
		// The panel's units are copied before the first yield, so the loop uses the units the
		// panel had when it was tapped even though the panel is deactivated right afterwards.
		csUnit[] units = panelSc.playerScs.ToArray();
		yield return new WaitForEndOfFrame();
		for(int i=0 ; i<units.Length ; i++) {
			Attack(0, units[i]);
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Shifts each panel one index and slot toward the front, leaving index 0's old panel to the
	/// caller to hide.
	/// </summary>
	private void BlockArrange () {
		for(int i=1 ; i<panelScs.Length ; i++) {
			csPanel panelSc = panelScs[i];
			panelScs[i-1] = panelSc;
			panelSc.panelTf.localPosition = (csData.Inst.IsDownward)? panelVecs2[i-1] : panelVecs[i-1];
		}
	}
	// Event Methods
	
	public void BackBtn () {
		// The time scale is global and survives a scene load, so it is reset to 1 before leaving a
		// paused game.
		Time.timeScale = 1;
		Application.LoadLevel("setting");
	}
	public void ResumeBtn () {
		Time.timeScale = 1;
		pauseBox.SetActive(false);
	}

	/// <summary>
	/// Advances to the next stage, wrapping from stage 6 to stage 0 of the next chapter. Then the
	/// SPECIAL_CLEAR value caps the chapter at 8, 17, 26 or 32; going past the cap steps back one
	/// chapter and returns to the setting scene.
	/// </summary>
	public void StartBtn () {
		GC.Collect();
		Resources.UnloadUnusedAssets();

		csData.Inst.Stage++;
		if(csData.Inst.Stage > 6){
			csData.Inst.Stage = 0;
			csData.Inst.Chapter++;
		}
		int now = csData.Inst.GetInt(csWords.SPECIAL_CLEAR);
		switch(now) {
		case 0:
			if(csData.Inst.Chapter > 8) {
				csData.Inst.Chapter -= 1;
				Application.LoadLevel("setting");
				return;
			}
			break;
		case 1:
			if(csData.Inst.Chapter > 17) {
				csData.Inst.Chapter -= 1;
				Application.LoadLevel("setting");
				return;
			}
			break;
		case 2:
			if(csData.Inst.Chapter > 26) {
				csData.Inst.Chapter -= 1;
				Application.LoadLevel("setting");
				return;
			}
			break;
		case 3:
			if(csData.Inst.Chapter > 32) {
				csData.Inst.Chapter -= 1;
				Application.LoadLevel("setting");
				return;
			}
			break;
		}
		// Stage 0 of a chapter opens the event scene when the saved EVENT value equals the
		// chapter; every other case goes through the load scene with "battle" as the target.
		if(csData.Inst.Stage == 0) {
			int event_ = csData.Inst.GetInt(csWords.EVENT);
			if(event_ == csData.Inst.Chapter) {
				Application.LoadLevel("event");
			} else {
				csData.Inst.sceneName = "battle";
				Application.LoadLevel("load");
			}
		} else {
			csData.Inst.sceneName = "battle";
			Application.LoadLevel("load");
		}
	}

	public void ReplayBtn () {
		GC.Collect();
		Resources.UnloadUnusedAssets();

		// Reloads the current scene, which resets every per-battle counter and object.
		Application.LoadLevel(Application.loadedLevel);
	}

	public void ShopBtn () {
		// Toggles between OVER and SHOP. Update calls this in SHOP state to close the shop, and
		// the OVER state it sets makes Update ignore input again.
		if(csBattleStat.Inst.gState == csBattleStat.GAME_STATE.OVER) {
			csBattleStat.Inst.gState = csBattleStat.GAME_STATE.SHOP;

			csShop.Inst.StartCoroutine("Arrange");

			shopBox.SetActive(true);
		} else {
			csBattleStat.Inst.gState = csBattleStat.GAME_STATE.OVER;

			shopBox.SetActive(false);
		}
	}

	public void ShowAd () {
		csAdManager.Inst.ShowAd("rewardedVideoZone");
	}

}
