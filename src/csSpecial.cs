/// <summary>
/// Runs a special battle mode. It spawns the party and either a single boss or waves of six pooled
/// enemies, and it turns each tap into a check against a five-panel queue that decides whether the
/// players or the enemies strike. On a win it rolls loot and saves it. Start deploys the units, and
/// the boss's entrance tween then calls ReadyToBattle, which fills the panel queue and sets the
/// shared csBattleStat state to FIGHT. MoveForward advances the wave counter and then redeploys
/// enemies, respawns the boss with more HP, or finishes through MoveForward2, which records the
/// clear and hands out rewards. Nearly every branch keys off csData.Inst.Special: 8 and above means
/// enemy waves, 5 and 6 add boss respawns, and other values mean one boss fight.
/// </summary>
public class csSpecial : UnityEngine.MonoBehaviour {
    /// <summary>
    /// ReadyToBattle sets this so it runs its setup once per deployment, and returns at once while
    /// it is true. MoveForward clears it again after deploying a fresh wave in Special 8+ modes.
    /// </summary>
    public bool isReady;
    /// <summary>
    /// Queue of the five visible panels. Index 0 is the front panel that the next tap is judged
    /// against. ReadyToBattle fills the empty slots, and ExcuteBlock shifts the queue forward by
    /// one after every tap and refills the last slot.
    /// </summary>
    [UnityEngine.HideInInspector] public csPanel[] panelScs = new csPanel[5];
    #region value
    /// <summary>
    /// Local positions for panel slots 0 to 4 in the normal layout. They step down 72 units at a
    /// time from y 36 to y -252, so slot 0, the front of the queue, is at the top.
    /// </summary>
    readonly UnityEngine.Vector2[] panelVecs = new UnityEngine.Vector2[] {
        new UnityEngine.Vector2(0, 36), new UnityEngine.Vector2(0, -36), new UnityEngine.Vector2(0, -108),new UnityEngine.Vector2(0, -180),new UnityEngine.Vector2(0, -252)
    };
    /// <summary>
    /// The same five positions in reverse order, used when csData.Inst.IsDownward is set. Slot 0
    /// then sits at y -252 at the bottom, the same height Start moves tappedPanel to in that
    /// layout.
    /// </summary>
    readonly UnityEngine.Vector2[] panelVecs2 = new UnityEngine.Vector2[] {
        new UnityEngine.Vector2(0, -252), new UnityEngine.Vector2(0, -180), new UnityEngine.Vector2(0, -108), new UnityEngine.Vector2(0, -36),new UnityEngine.Vector2(0, 36)
    };
    /// <summary>
    /// Player units created by DeployPlayer, in the order they were deployed.
    /// </summary>
    BetterList<csUnit> players = new BetterList<csUnit>();
    /// <summary>
    /// Loot ids rolled by CreateTreasure. The value -1 marks gold; any other value is an item id,
    /// shown with sprite csWords.itmStr plus the id. Every branch that adds here also adds to
    /// treasureQuants, so the two lists stay index-aligned.
    /// </summary>
    BetterList<int> treasures = new BetterList<int>();
    /// <summary>
    /// Amount for the entry at the same index in treasures: a gold sum for -1 entries, otherwise an
    /// item count.
    /// </summary>
    BetterList<int> treasureQuants = new BetterList<int>();

    /// <summary>
    /// Set by MoveForward2 when the fight is won; BackBtn reads it to decide whether to open the
    /// invite scene.
    /// </summary>
    bool victory;
    [UnityEngine.SerializeField]
    int vicNum ;
    [UnityEngine.SerializeField]
    int monsterNum ;
    /// <summary>
    /// Boss unit taken from pool 3 by DeployEnemy; RespawnEnemy reuses the same object for the
    /// later boss phases.
    /// </summary>
    csUnit bossSc;

    [UnityEngine.SerializeField]
    UISprite[] treasureSprs;
    [UnityEngine.SerializeField]
    UILabel[] treasureLbls;

    [UnityEngine.SerializeField]
    UILabel waveLbl;
    [UnityEngine.SerializeField]
    UnityEngine.GameObject pauseBox;
    [UnityEngine.SerializeField]
    UISprite tappedPanel;

    /// <summary>
    /// Skill attack component on the same GameObject. Awake fetches it, and ExcuteBlock starts its
    /// SkillAttack coroutine when the skill gauge fills.
    /// </summary>
    csSkillAttack skAtkSc;
    /// <summary>
    /// Cache behind the Inst property.
    /// </summary>
    static csSpecial inst;
    #endregion

    #region property

    /// <summary>
    /// Read-only view of vicNum for other scripts; only MoveForward changes the value.
    /// </summary>
    public int VicNum {
        get {
            return vicNum;
        }
    }
    /// <summary>
    /// Exposes the player list and lets callers replace it. DeployPlayer adds to whatever list the
    /// field holds when Start runs.
    /// </summary>
    public BetterList<csUnit> Players {
        get {
            return players;
        }
        set {
            players = value;
        }
    }

    /// <summary>
    /// Lazy accessor: it calls FindObjectOfType only while the cache is null, so only the first
    /// access after a load pays for the search. It returns null if the scene has no csSpecial.
    /// </summary>
    public static csSpecial Inst {
        get {
            if (inst == null)
                inst = UnityEngine.GameObject.FindObjectOfType<csSpecial>();
            return inst;
        }
    }
    #endregion

    #region function
    // Use this for initialization
    void Awake() {
        // Special modes 8 and 9 pre-fill object pool 7 with pooledAmount inactive copies of its
        // prefab, and DeployEnemy later pulls enemies from that pool six at a time. The loop reads
        // pooledObjects[i] right after adding, so it relies on the list starting empty; only then
        // is index i the object just added.
        skAtkSc = GetComponent<csSkillAttack>();
        switch (csData.Inst.Special) {
            case 8:
                for (int i = 0; i < csObjectPool.Inst.poolList[7].pooledAmount; i++) {
                    UnityEngine.GameObject pObj = UnityEngine.Object.Instantiate(csObjectPool.Inst.poolList[7].pooledObject) as UnityEngine.GameObject;
                    csObjectPool.Inst.poolList[7].pooledObjects.Add(pObj.transform);
                    csObjectPool.Inst.poolList[7].pooledObjects[i].gameObject.SetActive(false);
                }
                break;
            // Same pre-fill as case 8.
            case 9:
                for (int i = 0; i < csObjectPool.Inst.poolList[7].pooledAmount; i++) {
                    UnityEngine.GameObject pObj = UnityEngine.Object.Instantiate(csObjectPool.Inst.poolList[7].pooledObject) as UnityEngine.GameObject;
                    csObjectPool.Inst.poolList[7].pooledObjects.Add(pObj.transform);
                    csObjectPool.Inst.poolList[7].pooledObjects[i].gameObject.SetActive(false);
                }
                break;
        }
    }

    void Start() {
        // Enemies are placed before players. In boss modes this call also starts the entrance
        // tween whose completion calls ReadyToBattle.
        DeployEnemy();
        DeployPlayer();
        // Refreshes the gold display held by csBattleStat before the fight starts.
        csBattleStat.Inst.GoldUpdate();
        // MapMove is started by name, and ReadyToBattle stops it with StopCoroutine on the same
        // name; renaming one breaks the other.
        csMapManager.Inst.StartCoroutine("MapMove");
        // Reports a "Battle" screen view to the Android analytics singleton.
        SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("Battle");
        // When sound effects are muted, stops whatever csSoundManager is playing.
        if (csData.Inst.IsSFXMute)
            csSoundManager.Inst.StopSound();
        // In the downward layout the tap indicator goes to y -252, the position of panel slot 0 in
        // panelVecs2.
        if (csData.Inst.IsDownward)
            tappedPanel.transform.localPosition = UnityEngine.Vector3.up * -252;
        // Forces a garbage collection once all spawning is done, before the fight starts.
        System.GC.Collect();
    }

    /// <summary>
    /// Creates the player units, sets their animation, weapon and stats, and registers each one in
    /// players and in the csGrid slot it stands on. It also appends one entry per unit to
    /// csBattleStat's charInfo and wpnInfo strings.
    /// </summary>
    void DeployPlayer() {
        // Special 9 deploys exactly one character, and only in grid slot 4. It is the first index
        // from 1 to MaxChar whose TRUE_ID flag is 1 and whose CLASS value is -1; the break stops
        // the search there. If no index matches, no player is deployed.
        if (csData.Inst.Special == 9) {
            for (int i = 1; i <= csData.Inst.MaxChar; i++) {
                int isTrue = csData.Inst.GetInt(csWords.TRUE_ID + i);
                if (isTrue == 1) {
                    int classID = csData.Inst.GetInt(csWords.CLASS + i);
                    if (classID == -1) {
                        // NumOfPlayer counts the units deployed, for csBattleStat.
                        csBattleStat.Inst.NumOfPlayer++;
                        int wpnSpr = csData.Inst.GetInt(csWords.WEAPON_SPRITE + i);
                        // Each unit appends a "/"-terminated entry. For example, star value 3 at
                        // level 12 appends "3_12/" to charInfo, and weapon level 5 appends "5/" to
                        // wpnInfo.
                        string charLvl = csData.Inst.GetStar(classID) + "_" + csData.Inst.GetInt(csWords.LEVEL + i) + "/";
                        csBattleStat.Inst.charInfo += charLvl;
                        charLvl = csData.Inst.GetInt(csWords.WEAPON_LEVEL + i) + "/";
                        csBattleStat.Inst.wpnInfo += charLvl;
                        // Instantiates the shared player prefab at grid position 4 and registers
                        // it both in players and in GridUnits[4]. Targeting and the grid scans in
                        // this class then find it.
                        UnityEngine.GameObject pObj = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Unit/p")) as UnityEngine.GameObject;
                        UnityEngine.Transform pTf = pObj.transform;
                        pTf.localPosition = csGrid.Inst.GridVecs[4];
                        csUnit pUnit = pObj.GetComponent<csUnit>();
                        players.Add(pUnit);
                        csGrid.Inst.GridUnits[4] = pUnit;
                        // The animation clip name is the class id followed by csWords.ani.
                        pUnit.TkAnim.Play(classID + csWords.ani);
                        pUnit.loc = 4;
                        // The weapon prefab is chosen by the stored WEAPON_SPRITE value, so 7
                        // loads "Weapon/w_7". It is parented to the unit's right hand with zero
                        // local offset so it moves with the hand.
                        pObj = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Weapon/w_" + wpnSpr)) as UnityEngine.GameObject;
                        pTf = pObj.transform;
                        pTf.parent = pUnit.GetRightHand();
                        pTf.localPosition = UnityEngine.Vector3.zero;
                        pUnit.classID = classID;
                        // Stats are set from the character index i rather than from explicit
                        // values.
                        pUnit.GetStatSc().SetStat(i);
                        break;
                    }
                }
            }
        } else
            for (int i = 0; i < 6; i++) {
                // Other modes scan the six player grid slots 0 to 5. The key csWords.LOCATION +
                // slot holds the character number standing there, and a value of 0 or less leaves
                // that slot empty. For example, if LOCATION + 2 holds 3, character 3 is placed in
                // grid slot 2 and its CLASS, LEVEL and WEAPON keys are read with suffix 3.
                int unitNum = csData.Inst.GetInt(csWords.LOCATION + i);
                if (unitNum > 0) {
                    csBattleStat.Inst.NumOfPlayer++;
                    int classID = csData.Inst.GetInt(csWords.CLASS + unitNum);
                    int wpnSpr = csData.Inst.GetInt(csWords.WEAPON_SPRITE + unitNum);
                    string charLvl = csData.Inst.GetStar(classID) + "_" + csData.Inst.GetInt(csWords.LEVEL + unitNum) + "/";
                    csBattleStat.Inst.charInfo += charLvl;
                    charLvl = csData.Inst.GetInt(csWords.WEAPON_LEVEL + unitNum) + "/";
                    csBattleStat.Inst.wpnInfo += charLvl;
                    UnityEngine.GameObject pObj = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Unit/p")) as UnityEngine.GameObject;
                    UnityEngine.Transform pTf = pObj.transform;
                    // Same creation steps as the Special 9 branch, but the grid slot is the loop
                    // index and the data keys use the character number.
                    pTf.localPosition = csGrid.Inst.GridVecs[i];
                    csUnit pUnit = pObj.GetComponent<csUnit>();
                    players.Add(pUnit);
                    csGrid.Inst.GridUnits[i] = pUnit;
                    pUnit.TkAnim.Play(classID + csWords.ani);
                    pUnit.loc = i;
                    pObj = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Weapon/w_" + wpnSpr)) as UnityEngine.GameObject;
                    pTf = pObj.transform;
                    pTf.parent = pUnit.GetRightHand();
                    pTf.localPosition = UnityEngine.Vector3.zero;
                    pUnit.classID = classID;
                    // SetStat takes the character number, not the grid slot.
                    pUnit.GetStatSc().SetStat(unitNum);
                }
            }
    }

    /// <summary>
    /// Spawns the enemy side. Special 8 and above places a wave of six pooled regular enemies;
    /// other modes place one boss and slide it into position.
    /// </summary>
    public void DeployEnemy() {
        // The wave path returns without a tween and without calling ReadyToBattle. It fills grid
        // slots 6 to 11, the slots EnemyAttack scans in these modes.
        if (csData.Inst.Special >= 8) {
            for (int i = 6; i < 12; i++) {
                // Each enemy comes from pool 7, which Awake pre-filled, and is placed 10 units to
                // the right of its grid position.
                UnityEngine.Transform eTf = csObjectPool.Inst.GetObj(7);
                eTf.localPosition = csGrid.Inst.GridVecs[i] + UnityEngine.Vector3.right * 10;
                eTf.gameObject.SetActive(true);
                // The monster id cycles through 0..329 by spawn count. For example, monsterNum 335
                // gives id 5 and the clip 1005 + csWords.ani.
                int monsterID = monsterNum % 330;
                csUnit eUnit = eTf.GetComponent<csUnit>();
                eUnit.TkAnim.Play((monsterID + 1000) + csWords.ani);
                eUnit.loc = i;
                // Base stats come from enemy row 0 and grow with monsterNum. For example,
                // monsterNum 4 adds 120 HP, 8 attack, 4 defense and 4 gold to row 0's values,
                // while luck stays at the base. int.Parse and float.Parse throw if a column does
                // not hold a number of the expected kind.
                string[] baseStats = csData.Inst.GetEnemyStat(0);
                string[] monStats = csData.Inst.GetEnemyStat(monsterID);
                int mHp = int.Parse(baseStats[0]) + monsterNum * 30;
                int mAtk = int.Parse(baseStats[1]) + monsterNum * 2;
                int mDef = int.Parse(baseStats[2]) + monsterNum;
                int mLck = int.Parse(baseStats[3]);
                int mGold = int.Parse(baseStats[4]) + monsterNum;
                // Columns 5 to 21 of the monster's own row are passed through unchanged, in the
                // same order, to the 22-value SetStat overload.
                int mSleep = int.Parse(monStats[5]);
                int mParal = int.Parse(monStats[6]);
                int mBerser = int.Parse(monStats[7]);
                float mAddDmg = float.Parse(monStats[8]);
                float mCri = float.Parse(monStats[9]);
                float mHeal = float.Parse(monStats[10]);
                float mPoison = float.Parse(monStats[11]);
                float mBleed = float.Parse(monStats[12]);
                int mDouatk = int.Parse(monStats[13]);
                int mRowatk = int.Parse(monStats[14]);
                int mColatk = int.Parse(monStats[15]);
                int mIgnatk = int.Parse(monStats[16]);
                int mImmSleep = int.Parse(monStats[17]);
                int mImmParal = int.Parse(monStats[18]);
                int mImmBerser = int.Parse(monStats[19]);
                int mImmPoison = int.Parse(monStats[20]);
                int mImmBleed = int.Parse(monStats[21]);
                csStat mStatSc = eUnit.GetStatSc();
                mStatSc.SetStat(mHp, mAtk, mDef, mLck, mGold, mSleep, mParal, mBerser, mAddDmg, mCri, mHeal, mPoison, mBleed, mDouatk, mRowatk, mColatk, mIgnatk, mImmSleep, mImmParal, mImmBerser, mImmPoison, mImmBleed);
                // UpdateHP is called only after SetStat, so it sees the new stats.
                eUnit.UpdateHP();
                // NumOfEnemy rises once per spawned enemy, so a full wave adds six.
                csBattleStat.Inst.NumOfEnemy++;
                // The increment comes after use, so the very first enemy uses monsterNum's
                // starting value: 0 unless the inspector sets one.
                monsterNum++;
            }
            return;
        }
        // Boss modes take the boss from pool 3 and start it 10 units to the right of grid slot 8.
        UnityEngine.Transform bossTf = csObjectPool.Inst.GetObj(3);
        bossTf.localPosition = csGrid.Inst.GridVecs[8] + UnityEngine.Vector3.right * 10;
        bossTf.gameObject.SetActive(true);
        bossSc = bossTf.GetComponent<csUnit>();
        // Special 5 starts on clip "3005_0". Special 6 uses clip 3006 and doubles the sprite
        // scale. Any other value uses 3000 + Special, so Special 3 plays "3003" + csWords.ani.
        if (csData.Inst.Special == 5) {
            bossSc.TkAnim.Play("3005_0" + csWords.ani);
        } else if (csData.Inst.Special == 6) {
            bossSc.TkAnim.Play((csData.Inst.Special + 3000) + csWords.ani);
            tk2dSprite bossSpr = bossTf.GetComponentInChildren<tk2dSprite>();
            bossSpr.scale = UnityEngine.Vector3.one * 2;
        } else {
            bossSc.TkAnim.Play((csData.Inst.Special + 3000) + csWords.ani);
        }
        // Registers the boss in slot 8. EnemyAttack reads this slot in boss modes, and
        // RespawnEnemy registers the boss there again.
        csGrid.Inst.GridUnits[8] = bossSc;
        bossSc.loc = 8;
        // Boss stats come from row Special - 1, so Special 1 reads row 0. This 17-value SetStat
        // overload receives no immunity columns.
        string[] eachStats = csData.Inst.GetSpecialBossStat(csData.Inst.Special - 1);
        int hp = int.Parse(eachStats[0]);
        int atk = int.Parse(eachStats[1]);
        int def = int.Parse(eachStats[2]);
        int lck = int.Parse(eachStats[3]);
        int gold = int.Parse(eachStats[4]);
        int sleep = int.Parse(eachStats[5]);
        int paral = int.Parse(eachStats[6]);
        int berser = int.Parse(eachStats[7]);
        float addDmg = float.Parse(eachStats[8]);
        float cri = float.Parse(eachStats[9]);
        float heal = float.Parse(eachStats[10]);
        float poison = float.Parse(eachStats[11]);
        float bleed = float.Parse(eachStats[12]);
        int douatk = int.Parse(eachStats[13]);
        int rowatk = int.Parse(eachStats[14]);
        int colatk = int.Parse(eachStats[15]);
        int ignatk = int.Parse(eachStats[16]);
        csStat statSc = bossSc.GetStatSc();
        statSc.SetStat(hp, atk, def, gold, lck, sleep, paral, berser, addDmg, cri, heal, poison, bleed, douatk, rowatk, colatk, ignatk);
        bossSc.UpdateHP();
        csBattleStat.Inst.NumOfEnemy++;
        // Slides the boss onto slot 8 over 2 seconds using csBattleStat's ease type. Its
        // completion calls ReadyToBattle, which is what switches the battle to FIGHT.
        LeanTween.move(bossTf.gameObject, csGrid.Inst.GridVecs[8], 2f).setEase(csBattleStat.Inst.easeMoveType).setOnComplete(ReadyToBattle);
    }

    // Update is called once per frame
    void Update() {
        // Nothing happens once the game is OVER. Otherwise Escape, or the quit flag set by Quit,
        // pauses the game: the flag is cleared so it fires once, timeScale drops to a tiny
        // positive value, and pauseBox is shown.
        switch (csBattleStat.Inst.gState) {
            case csBattleStat.GAME_STATE.OVER:
                break;
            default:
                if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape) || quit) {
                    quit = false;
                    UnityEngine.Time.timeScale = 0.000000001f;
                    pauseBox.SetActive(true);
                }
                // While the game is paused (timeScale below 0.5), Update returns before reading
                // taps; ResumeBtn restores a timeScale of 1.
                if (UnityEngine.Time.timeScale < 0.5f) return;
                TouchBlock();
                break;
        }
    }

    /// <summary>
    /// Turns the first touch into a LEFT or RIGHT block choice for ExcuteBlock.
    /// </summary>
    void TouchBlock() {
        // Taps are ignored while units move between waves.
        if (csBattleStat.Inst.gState == csBattleStat.GAME_STATE.MOVE) return;
        if (UnityEngine.Input.touchCount > 0) {
            // Only the first touch's Began phase counts, so holding or dragging a finger does not
            // repeat a tap.
            if (UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Began) {
                // Viewport coordinates run from 0 to 1, starting at the bottom-left. Taps above
                // 70% of the screen height are dropped, and the rest split at half the width. For
                // example, a touch at (0.3, 0.2) executes LEFT and one at (0.8, 0.5) executes
                // RIGHT.
                var touchPos = (UnityEngine.Vector2)UnityEngine.Camera.main.ScreenToViewportPoint(UnityEngine.Input.GetTouch(0).position);
                if (touchPos.y > 0.7f)
                    return;
                    if (touchPos.x < 0.5f) {
                        ExcuteBlock(csPanel.BLOCKLOC.LEFT);
                    } else {
                        ExcuteBlock(csPanel.BLOCKLOC.RIGHT);
                    }
            }
        }
    }

    /// <summary>
    /// Starts the fighting phase once the enemy side is in place. The boss tween's completion calls
    /// it.
    /// </summary>
    public void ReadyToBattle() {
        // The guard keeps a second call from creating extra panels or restarting TimeCal.
        if (isReady)
            return;
        isReady = true;
        // Creates a panel for every empty slot and calls TurnUpdate once per panel created. On the
        // first call all five slots are empty, so five panels are made for slots 0 to 4. Later
        // calls only refill gaps.
        for (int i = 0; i < panelScs.Length; i++)
            if (!panelScs[i]) {
                csBattleStat.Inst.TurnUpdate();
                csPanel p;
                CreatePanel(i, out p);
                panelScs[i] = p;
            }
        // Stops the animations of the player units present in grid slots 0 to 5.
        for (int i = 0; i < 6; i++)
            if (csGrid.Inst.GridUnits[i]) {
                csGrid.Inst.GridUnits[i].TkAnim.Stop();
            }
        // Starts the TimeCal timer on csGaugeManager and stops the map scrolling that Start began,
        // then sets FIGHT.
        csGaugeManager.Inst.StartCoroutine("TimeCal");
        csMapManager.Inst.StopCoroutine("MapMove");
        csBattleStat.Inst.gState = csBattleStat.GAME_STATE.FIGHT;
    }

    /// <summary>
    /// Runs after a wave or boss phase is cleared. It moves the battle into MOVE and then chooses
    /// between a new wave, a boss respawn or victory.
    /// </summary>
    System.Collections.IEnumerator MoveForward() {
        // For example, after the first clear vicNum is 1 and the label reads 2. The MOVE state
        // blocks taps in TouchBlock and attacks in Attack during the transition.
        vicNum++;
        waveLbl.text = (vicNum + 1) + "";
        csBattleStat.Inst.gState = csBattleStat.GAME_STATE.MOVE;
        // Frees memory and unused assets, then waits for the end of the frame before choosing the
        // next step.
        System.GC.Collect();
        UnityEngine.Resources.UnloadUnusedAssets();
        yield return new UnityEngine.WaitForEndOfFrame();
        // Special 8+ always deploys a new wave and clears isReady. Special 5 respawns the boss
        // once, after the first clear. Special 6 respawns it after the first and second clears.
        // Any other mode, and later clears of 5 and 6, ends in MoveForward2. For example, Special
        // 6 respawns at vicNum 1 and 2 and wins at vicNum 3. Each respawn path stops TimeCal, and
        // RespawnEnemy restarts it.
        if (csData.Inst.Special >= 8) {
            csGaugeManager.Inst.StopCoroutine("TimeCal");
            DeployEnemy();
            isReady = false;
        } else if (csData.Inst.Special == 5 && vicNum == 1) {
            csGaugeManager.Inst.StopCoroutine("TimeCal");
            StartCoroutine("RespawnEnemy");
        }else if (csData.Inst.Special == 6 && vicNum < 3) {
            csGaugeManager.Inst.StopCoroutine("TimeCal");
            StartCoroutine("RespawnEnemy");
        } else {
            MoveForward2();
        }
    }

    /// <summary>
    /// Finishes a won battle: it shows the result, rolls and pays out loot, and saves the clear
    /// level.
    /// </summary>
    void MoveForward2() {
        // victory lets BackBtn route to the invite scene. CreateTreasure must run before
        // DisplayTreasure, because DisplayTreasure reads the lists it fills.
        victory = true;
        csBattleStat.Inst.ShowResult("Victory");
        CreateTreasure();
        DisplayTreasure();
        // The saved clear level only ever rises: winning Special 3 after Special 5 was cleared
        // leaves the stored value at 5.
        if (csData.Inst.GetInt(csWords.SPECIAL_CLEAR) < csData.Inst.Special) {
            csData.Inst.Set(csWords.SPECIAL_CLEAR, csData.Inst.Special);
        }
    }

    /// <summary>
    /// Shows each rolled reward in the icon and label slot with the same index and adds it to the
    /// saved data.
    /// </summary>
    public void DisplayTreasure() {
        // Gold entries add to csData.Inst.Gold in memory. Item entries read the stored count under
        // ITEM_QUANT + id, add the amount and write it back; for example, 2 of an item with 3
        // stored writes 5. If nothing was rolled, only the gold save below runs.
        for (int i = 0; i < treasures.size; i++) {
            if (treasures[i] == -1) {
                treasureSprs[i].spriteName = "gold";
                treasureLbls[i].text = treasureQuants[i].ToString();
                csData.Inst.Gold += treasureQuants[i];
            } else {
                treasureSprs[i].spriteName = csWords.itmStr + treasures[i];
                treasureLbls[i].text = treasureQuants[i].ToString();
                int quant = csData.Inst.GetInt(csWords.ITEM_QUANT + treasures[i]);
                quant += treasureQuants[i];
                csData.Inst.Set(csWords.ITEM_QUANT + treasures[i], quant);
            }
        }
        // Gold is written to the GOLD key once, after all entries are added.
        csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);
    }

    /// <summary>
    /// Rolls loot for the current Special value into treasures and treasureQuants. Each case makes
    /// six independent rolls. A roll below 0.3 gives nothing (30%), 0.3 to 0.4 gives equipment or a
    /// jewel (10%), 0.4 to 0.7 gives gold (30%), and the rest gives a rune (30%). On average that
    /// is 4.2 entries per call. Special values without a case add nothing.
    /// </summary>
    public void CreateTreasure() {
        switch (csData.Inst.Special) {
            // Within the 10% band, a second roll picks equipment or jewel. A third roll picks the
            // kind: below 0.25 ring, below 0.5 neck, below 0.75 potion, and the rest ring again,
            // so rings come up half the time. A tier roll then picks the id range. Integer
            // Random.Range excludes its upper bound, so RANGE[1] itself is never drawn.
            case 1:
                for (int i = 0; i < 6; i++) {
                    float ran = UnityEngine.Random.Range(0f, 1f);
                    if (ran < 0.3f) {
                        continue;
                    }
                    // Case 1 gives equipment 95% and a jewel 5% of the time; the tier roll gives
                    // tier 0 below 0.9 and tier 1 otherwise.
                    if (ran < 0.4f) {
                        ran = UnityEngine.Random.Range(0f, 1f);
                        if (ran < 0.95f) {
                            ran = UnityEngine.Random.Range(0f, 1f);
                            if (ran < 0.25f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.9) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                }
                            } else if (ran < 0.5f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.9) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK0_RANGE[0], csData.Inst.NECK0_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK1_RANGE[0], csData.Inst.NECK1_RANGE[1]));
                                }
                            } else if (ran < 0.75f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.9) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI0_RANGE[0], csData.Inst.POTI0_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI1_RANGE[0], csData.Inst.POTI1_RANGE[1]));
                                }
                            } else {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.9) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                }
                            }
                            // Equipment always comes with quantity 1.
                            treasureQuants.Add(1);
                        } else {
                            // Adding 1 to the exclusive upper bound lets every id from
                            // JEWEL_RANGE[0] through JEWEL_RANGE[1] come up equally often. The top
                            // id is then stored as 150 instead.
                            int jewId = UnityEngine.Random.Range(csData.Inst.JEWEL_RANGE[0], csData.Inst.JEWEL_RANGE[1] + 1);
                            if (jewId == csData.Inst.JEWEL_RANGE[1]) {
                                treasures.Add(150);
                                treasureQuants.Add(1);
                            } else {
                                treasures.Add(jewId);
                                treasureQuants.Add(1);
                            }
                        }
                        continue;
                    } else if (ran < 0.7f) {
                        treasures.Add(-1);
                        // Gold for case 1 is 580 to 1169, since the integer upper bound is
                        // exclusive.
                        treasureQuants.Add(UnityEngine.Random.Range(580, 1170));
                        continue;
                    } else {
                        // A rune's item id is its type from GetRuneType (0 to 8). Its quantity is
                        // GetItemQuant() + 3, giving 8 (60%), 9 (30%) or 10 (10%).
                        treasures.Add(GetRuneType());
                        treasureQuants.Add(GetItemQuant() + 3);
                        continue;
                    }
                }
                break;
            case 2:
                // Case 2 has the same layout with a 93/7 equipment/jewel split. The tier
                // thresholds 0.451, 0.767 and 0.95 give tier 0 45.1%, tier 1 31.6%, tier 2 18.3%
                // and tier 3 5%.
                for (int i = 0; i < 6; i++) {
                    float ran = UnityEngine.Random.Range(0f, 1f);
                    if (ran < 0.3f) {
                        continue;
                    }
                    if (ran < 0.4f) {
                        ran = UnityEngine.Random.Range(0f, 1f);
                        if (ran < 0.93f) {
                            ran = UnityEngine.Random.Range(0f, 1f);
                            if (ran < 0.25f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.451) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else if (ran < 0.767) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                } else if (ran < 0.95) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING2_RANGE[0], csData.Inst.RING2_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING3_RANGE[0], csData.Inst.RING3_RANGE[1]));
                                }
                            } else if (ran < 0.5f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.451) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK0_RANGE[0], csData.Inst.NECK0_RANGE[1]));
                                } else if (ran < 0.767) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK1_RANGE[0], csData.Inst.NECK1_RANGE[1]));
                                } else if (ran < 0.95) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK2_RANGE[0], csData.Inst.NECK2_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK3_RANGE[0], csData.Inst.NECK3_RANGE[1]));
                                }
                            } else if (ran < 0.75f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.451) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI0_RANGE[0], csData.Inst.POTI0_RANGE[1]));
                                } else if (ran < 0.767) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI1_RANGE[0], csData.Inst.POTI1_RANGE[1]));
                                } else if (ran < 0.95) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI2_RANGE[0], csData.Inst.POTI2_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI3_RANGE[0], csData.Inst.POTI3_RANGE[1]));
                                }
                            } else {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.451) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else if (ran < 0.767) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                } else if (ran < 0.95) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING2_RANGE[0], csData.Inst.RING2_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING3_RANGE[0], csData.Inst.RING3_RANGE[1]));
                                }
                            }
                            treasureQuants.Add(1);
                        } else {
                            int jewId = UnityEngine.Random.Range(csData.Inst.JEWEL_RANGE[0], csData.Inst.JEWEL_RANGE[1] + 1);
                            if (jewId == csData.Inst.JEWEL_RANGE[1]) {
                                treasures.Add(150);
                                treasureQuants.Add(1);
                            } else {
                                treasures.Add(jewId);
                                treasureQuants.Add(1);
                            }
                        }
                        continue;
                    } else if (ran < 0.7f) {
                        treasures.Add(-1);
                        // Gold for case 2 is 1080 to 2169.
                        treasureQuants.Add(UnityEngine.Random.Range(1080, 2170));
                        continue;
                    } else {
                        treasures.Add(GetRuneType());
                        treasureQuants.Add(GetItemQuant() + 3);
                        continue;
                    }
                }
                break;
            case 3:
                // Case 3 splits 91/9. The thresholds 0.39, 0.685, 0.885 and 0.99 give five tiers
                // at 39%, 29.5%, 20%, 10.5% and 1%.
                for (int i = 0; i < 6; i++) {
                    float ran = UnityEngine.Random.Range(0f, 1f);
                    if (ran < 0.3f) {
                        continue;
                    }
                    if (ran < 0.4f) {
                        ran = UnityEngine.Random.Range(0f, 1f);
                        if (ran < 0.91f) {
                            ran = UnityEngine.Random.Range(0f, 1f);
                            if (ran < 0.25f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.39) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else if (ran < 0.685) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                } else if (ran < 0.885) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING2_RANGE[0], csData.Inst.RING2_RANGE[1]));
                                } else if (ran < 0.99) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING3_RANGE[0], csData.Inst.RING3_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING4_RANGE[0], csData.Inst.RING4_RANGE[1]));
                                }
                            } else if (ran < 0.5f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.39) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK0_RANGE[0], csData.Inst.NECK0_RANGE[1]));
                                } else if (ran < 0.685) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK1_RANGE[0], csData.Inst.NECK1_RANGE[1]));
                                } else if (ran < 0.885) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK2_RANGE[0], csData.Inst.NECK2_RANGE[1]));
                                } else if (ran < 0.99) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK3_RANGE[0], csData.Inst.NECK3_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK4_RANGE[0], csData.Inst.NECK4_RANGE[1]));
                                }
                            } else if (ran < 0.75f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.39) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI0_RANGE[0], csData.Inst.POTI0_RANGE[1]));
                                } else if (ran < 0.685) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI1_RANGE[0], csData.Inst.POTI1_RANGE[1]));
                                } else if (ran < 0.885) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI2_RANGE[0], csData.Inst.POTI2_RANGE[1]));
                                } else if (ran < 0.99) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI3_RANGE[0], csData.Inst.POTI3_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI4_RANGE[0], csData.Inst.POTI4_RANGE[1]));
                                }
                            } else {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.39) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else if (ran < 0.685) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                } else if (ran < 0.885) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING2_RANGE[0], csData.Inst.RING2_RANGE[1]));
                                } else if (ran < 0.99) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING3_RANGE[0], csData.Inst.RING3_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING4_RANGE[0], csData.Inst.RING4_RANGE[1]));
                                }
                            }
                            treasureQuants.Add(1);
                        } else {
                            int jewId = UnityEngine.Random.Range(csData.Inst.JEWEL_RANGE[0], csData.Inst.JEWEL_RANGE[1] + 1);
                            if (jewId == csData.Inst.JEWEL_RANGE[1]) {
                                treasures.Add(150);
                                treasureQuants.Add(1);
                            } else {
                                treasures.Add(jewId);
                                treasureQuants.Add(1);
                            }
                        }
                        continue;
                    } else if (ran < 0.7f) {
                        treasures.Add(-1);
                        // Gold for case 3 is 1530 to 3069.
                        treasureQuants.Add(UnityEngine.Random.Range(1530, 3070));
                        continue;
                    } else {
                        treasures.Add(GetRuneType());
                        treasureQuants.Add(GetItemQuant() + 3);
                        continue;
                    }
                }
                break;
            case 4:
                // Case 4 splits 90/10 and uses the same five-tier chances as case 3.
                for (int i = 0; i < 6; i++) {
                    float ran = UnityEngine.Random.Range(0f, 1f);
                    if (ran < 0.3f) {
                        continue;
                    }
                    if (ran < 0.4f) {
                        ran = UnityEngine.Random.Range(0f, 1f);
                        if (ran < 0.9f) {
                            ran = UnityEngine.Random.Range(0f, 1f);
                            if (ran < 0.25f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.39) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else if (ran < 0.685) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                } else if (ran < 0.885) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING2_RANGE[0], csData.Inst.RING2_RANGE[1]));
                                } else if (ran < 0.99) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING3_RANGE[0], csData.Inst.RING3_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING4_RANGE[0], csData.Inst.RING4_RANGE[1]));
                                }
                            } else if (ran < 0.5f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.39) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK0_RANGE[0], csData.Inst.NECK0_RANGE[1]));
                                } else if (ran < 0.685) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK1_RANGE[0], csData.Inst.NECK1_RANGE[1]));
                                } else if (ran < 0.885) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK2_RANGE[0], csData.Inst.NECK2_RANGE[1]));
                                } else if (ran < 0.99) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK3_RANGE[0], csData.Inst.NECK3_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK4_RANGE[0], csData.Inst.NECK4_RANGE[1]));
                                }
                            } else if (ran < 0.75f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.39) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI0_RANGE[0], csData.Inst.POTI0_RANGE[1]));
                                } else if (ran < 0.685) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI1_RANGE[0], csData.Inst.POTI1_RANGE[1]));
                                } else if (ran < 0.885) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI2_RANGE[0], csData.Inst.POTI2_RANGE[1]));
                                } else if (ran < 0.99) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI3_RANGE[0], csData.Inst.POTI3_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI4_RANGE[0], csData.Inst.POTI4_RANGE[1]));
                                }
                            } else {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.39) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else if (ran < 0.685) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                } else if (ran < 0.885) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING2_RANGE[0], csData.Inst.RING2_RANGE[1]));
                                } else if (ran < 0.99) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING3_RANGE[0], csData.Inst.RING3_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING4_RANGE[0], csData.Inst.RING4_RANGE[1]));
                                }
                            }
                            treasureQuants.Add(1);
                        } else {
                            int jewId = UnityEngine.Random.Range(csData.Inst.JEWEL_RANGE[0], csData.Inst.JEWEL_RANGE[1] + 1);
                            if (jewId == csData.Inst.JEWEL_RANGE[1]) {
                                treasures.Add(150);
                                treasureQuants.Add(1);
                            } else {
                                treasures.Add(jewId);
                                treasureQuants.Add(1);
                            }
                        }
                        continue;
                    } else if (ran < 0.7f) {
                        treasures.Add(-1);
                        // Gold for case 4 is 1780 to 3569.
                        treasureQuants.Add(UnityEngine.Random.Range(1780, 3570));
                        continue;
                    } else {
                        treasures.Add(GetRuneType());
                        treasureQuants.Add(GetItemQuant() + 3);
                        continue;
                    }
                }
                break;
            case 5:
                // Case 5 rolls exactly as case 4 does, including the gold range.
                for (int i = 0; i < 6; i++) {
                    float ran = UnityEngine.Random.Range(0f, 1f);
                    if (ran < 0.3f) {
                        continue;
                    }
                    if (ran < 0.4f) {
                        ran = UnityEngine.Random.Range(0f, 1f);
                        if (ran < 0.9f) {
                            ran = UnityEngine.Random.Range(0f, 1f);
                            if (ran < 0.25f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.39) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else if (ran < 0.685) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                } else if (ran < 0.885) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING2_RANGE[0], csData.Inst.RING2_RANGE[1]));
                                } else if (ran < 0.99) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING3_RANGE[0], csData.Inst.RING3_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING4_RANGE[0], csData.Inst.RING4_RANGE[1]));
                                }
                            } else if (ran < 0.5f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.39) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK0_RANGE[0], csData.Inst.NECK0_RANGE[1]));
                                } else if (ran < 0.685) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK1_RANGE[0], csData.Inst.NECK1_RANGE[1]));
                                } else if (ran < 0.885) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK2_RANGE[0], csData.Inst.NECK2_RANGE[1]));
                                } else if (ran < 0.99) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK3_RANGE[0], csData.Inst.NECK3_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK4_RANGE[0], csData.Inst.NECK4_RANGE[1]));
                                }
                            } else if (ran < 0.75f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.39) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI0_RANGE[0], csData.Inst.POTI0_RANGE[1]));
                                } else if (ran < 0.685) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI1_RANGE[0], csData.Inst.POTI1_RANGE[1]));
                                } else if (ran < 0.885) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI2_RANGE[0], csData.Inst.POTI2_RANGE[1]));
                                } else if (ran < 0.99) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI3_RANGE[0], csData.Inst.POTI3_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI4_RANGE[0], csData.Inst.POTI4_RANGE[1]));
                                }
                            } else {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.39) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else if (ran < 0.685) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                } else if (ran < 0.885) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING2_RANGE[0], csData.Inst.RING2_RANGE[1]));
                                } else if (ran < 0.99) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING3_RANGE[0], csData.Inst.RING3_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING4_RANGE[0], csData.Inst.RING4_RANGE[1]));
                                }
                            }
                            treasureQuants.Add(1);
                        } else {
                            int jewId = UnityEngine.Random.Range(csData.Inst.JEWEL_RANGE[0], csData.Inst.JEWEL_RANGE[1] + 1);
                            if (jewId == csData.Inst.JEWEL_RANGE[1]) {
                                treasures.Add(150);
                                treasureQuants.Add(1);
                            } else {
                                treasures.Add(jewId);
                                treasureQuants.Add(1);
                            }
                        }
                        continue;
                    } else if (ran < 0.7f) {
                        treasures.Add(-1);
                        treasureQuants.Add(UnityEngine.Random.Range(1780, 3570));
                        continue;
                    } else {
                        treasures.Add(GetRuneType());
                        treasureQuants.Add(GetItemQuant() + 3);
                        continue;
                    }
                }
                break;
            case 6:
                // Case 6 rolls exactly as cases 4 and 5 do.
                for (int i = 0; i < 6; i++) {
                    float ran = UnityEngine.Random.Range(0f, 1f);
                    if (ran < 0.3f) {
                        continue;
                    }
                    if (ran < 0.4f) {
                        ran = UnityEngine.Random.Range(0f, 1f);
                        if (ran < 0.9f) {
                            ran = UnityEngine.Random.Range(0f, 1f);
                            if (ran < 0.25f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.39) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else if (ran < 0.685) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                } else if (ran < 0.885) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING2_RANGE[0], csData.Inst.RING2_RANGE[1]));
                                } else if (ran < 0.99) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING3_RANGE[0], csData.Inst.RING3_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING4_RANGE[0], csData.Inst.RING4_RANGE[1]));
                                }
                            } else if (ran < 0.5f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.39) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK0_RANGE[0], csData.Inst.NECK0_RANGE[1]));
                                } else if (ran < 0.685) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK1_RANGE[0], csData.Inst.NECK1_RANGE[1]));
                                } else if (ran < 0.885) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK2_RANGE[0], csData.Inst.NECK2_RANGE[1]));
                                } else if (ran < 0.99) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK3_RANGE[0], csData.Inst.NECK3_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK4_RANGE[0], csData.Inst.NECK4_RANGE[1]));
                                }
                            } else if (ran < 0.75f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.39) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI0_RANGE[0], csData.Inst.POTI0_RANGE[1]));
                                } else if (ran < 0.685) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI1_RANGE[0], csData.Inst.POTI1_RANGE[1]));
                                } else if (ran < 0.885) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI2_RANGE[0], csData.Inst.POTI2_RANGE[1]));
                                } else if (ran < 0.99) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI3_RANGE[0], csData.Inst.POTI3_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI4_RANGE[0], csData.Inst.POTI4_RANGE[1]));
                                }
                            } else {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.39) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else if (ran < 0.685) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                } else if (ran < 0.885) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING2_RANGE[0], csData.Inst.RING2_RANGE[1]));
                                } else if (ran < 0.99) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING3_RANGE[0], csData.Inst.RING3_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING4_RANGE[0], csData.Inst.RING4_RANGE[1]));
                                }
                            }
                            treasureQuants.Add(1);
                        } else {
                            int jewId = UnityEngine.Random.Range(csData.Inst.JEWEL_RANGE[0], csData.Inst.JEWEL_RANGE[1] + 1);
                            if (jewId == csData.Inst.JEWEL_RANGE[1]) {
                                treasures.Add(150);
                                treasureQuants.Add(1);
                            } else {
                                treasures.Add(jewId);
                                treasureQuants.Add(1);
                            }
                        }
                        continue;
                    } else if (ran < 0.7f) {
                        treasures.Add(-1);
                        treasureQuants.Add(UnityEngine.Random.Range(1780, 3570));
                        continue;
                    } else {
                        treasures.Add(GetRuneType());
                        treasureQuants.Add(GetItemQuant() + 3);
                        continue;
                    }
                }
                break;
            case 9:
                // Special 9 picks its table from vicNum in bands of five. Its 10% band has no
                // jewel branch and goes straight to choosing the kind. Runes get no +3 bonus, so
                // their quantity is 5, 6 or 7. Below 5 cleared waves only tier 0 drops.
                if (vicNum < 5) {
                    for (int i = 0; i < 6; i++) {
                        float ran = UnityEngine.Random.Range(0f, 1f);
                        if (ran < 0.3f) {
                            continue;
                        }
                        if (ran < 0.4f) {
                            ran = UnityEngine.Random.Range(0f, 1f);
                            if (ran < 0.25f) {
                                treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                            } else if (ran < 0.5f) {
                                treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK0_RANGE[0], csData.Inst.NECK0_RANGE[1]));
                            } else if (ran < 0.75f) {
                                treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI0_RANGE[0], csData.Inst.POTI0_RANGE[1]));
                            } else {
                                treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                            }
                            treasureQuants.Add(1);
                        } else if (ran < 0.7f) {
                            treasures.Add(-1);
                            // Gold scales with waves: 50 × vicNum up to 100 × (vicNum + 1) - 1.
                            // For example, vicNum 3 gives 150 to 399, and vicNum 0 can give 0.
                            treasureQuants.Add(UnityEngine.Random.Range(50 * (vicNum), 100 * (vicNum + 1)));
                        } else {
                            treasures.Add(GetRuneType());
                            treasureQuants.Add(GetItemQuant());
                        }
                    }
                } else if (vicNum < 10) {
                    // Waves 5 to 9 give tier 0 90% and tier 1 10% of the time.
                    for (int i = 0; i < 6; i++) {
                        float ran = UnityEngine.Random.Range(0f, 1f);
                        if (ran < 0.3f) {
                            continue;
                        }
                        if (ran < 0.4f) {
                            // The first argument is a float, so this resolves to the float
                            // overload, the same as the other rolls.
                            ran = UnityEngine.Random.Range(0f, 1);
                            if (ran < 0.25f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.9) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                }
                            } else if (ran < 0.5f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.9) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK0_RANGE[0], csData.Inst.NECK0_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK1_RANGE[0], csData.Inst.NECK1_RANGE[1]));
                                }
                            } else if (ran < 0.75f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.9) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI0_RANGE[0], csData.Inst.POTI0_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI1_RANGE[0], csData.Inst.POTI1_RANGE[1]));
                                }
                            } else {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.9) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                }
                            }
                            treasureQuants.Add(1);
                        } else if (ran < 0.7f) {
                            treasures.Add(-1);
                            treasureQuants.Add(UnityEngine.Random.Range(50 * (vicNum), 100 * (vicNum + 1)));
                        } else {
                            treasures.Add(GetRuneType());
                            treasureQuants.Add(GetItemQuant());
                        }
                    }
                } else if (vicNum < 15) {
                    // Waves 10 to 14 give tiers 0, 1 and 2 at 70%, 20% and 10%.
                    for (int i = 0; i < 6; i++) {
                        float ran = UnityEngine.Random.Range(0f, 1f);
                        if (ran < 0.3f) {
                            continue;
                        }
                        if (ran < 0.4f) {
                            ran = UnityEngine.Random.Range(0f, 1f);
                            if (ran < 0.25f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.7) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else if (ran < 0.9) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING2_RANGE[0], csData.Inst.RING2_RANGE[1]));
                                }
                            } else if (ran < 0.5f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.7) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK0_RANGE[0], csData.Inst.NECK0_RANGE[1]));
                                } else if (ran < 0.9) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK1_RANGE[0], csData.Inst.NECK1_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK2_RANGE[0], csData.Inst.NECK2_RANGE[1]));
                                }
                            } else if (ran < 0.75f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.7) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI0_RANGE[0], csData.Inst.POTI0_RANGE[1]));
                                } else if (ran < 0.9) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI1_RANGE[0], csData.Inst.POTI1_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI2_RANGE[0], csData.Inst.POTI2_RANGE[1]));
                                }
                            } else {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.7) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else if (ran < 0.9) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING2_RANGE[0], csData.Inst.RING2_RANGE[1]));
                                }
                            }
                            treasureQuants.Add(1);
                        } else if (ran < 0.7f) {
                            treasures.Add(-1);
                            treasureQuants.Add(UnityEngine.Random.Range(50 * (vicNum), 100 * (vicNum + 1)));
                        } else {
                            treasures.Add(GetRuneType());
                            treasureQuants.Add(GetItemQuant());
                        }
                    }
                } else if (vicNum < 20) {
                    // Waves 15 to 19 use the four-tier chances of case 2.
                    for (int i = 0; i < 6; i++) {
                        float ran = UnityEngine.Random.Range(0f, 1f);
                        if (ran < 0.3f) {
                            continue;
                        }
                        if (ran < 0.4f) {
                            ran = UnityEngine.Random.Range(0f, 1f);
                            if (ran < 0.25f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.451) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else if (ran < 0.767) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                } else if (ran < 0.95) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING2_RANGE[0], csData.Inst.RING2_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING3_RANGE[0], csData.Inst.RING3_RANGE[1]));
                                }
                            } else if (ran < 0.5f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.451) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK0_RANGE[0], csData.Inst.NECK0_RANGE[1]));
                                } else if (ran < 0.767) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK1_RANGE[0], csData.Inst.NECK1_RANGE[1]));
                                } else if (ran < 0.95) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK2_RANGE[0], csData.Inst.NECK2_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK3_RANGE[0], csData.Inst.NECK3_RANGE[1]));
                                }
                            } else if (ran < 0.75f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.451) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI0_RANGE[0], csData.Inst.POTI0_RANGE[1]));
                                } else if (ran < 0.767) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI1_RANGE[0], csData.Inst.POTI1_RANGE[1]));
                                } else if (ran < 0.95) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI2_RANGE[0], csData.Inst.POTI2_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI3_RANGE[0], csData.Inst.POTI3_RANGE[1]));
                                }
                            } else {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.451) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else if (ran < 0.767) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                } else if (ran < 0.95) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING2_RANGE[0], csData.Inst.RING2_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING3_RANGE[0], csData.Inst.RING3_RANGE[1]));
                                }
                            }
                            treasureQuants.Add(1);
                        } else if (ran < 0.7f) {
                            treasures.Add(-1);
                            treasureQuants.Add(UnityEngine.Random.Range(50 * (vicNum), 100 * (vicNum + 1)));
                        } else {
                            treasures.Add(GetRuneType());
                            treasureQuants.Add(GetItemQuant());
                        }
                    }
                } else if (vicNum < 25) {
                    // Waves 20 to 24 use the five-tier chances of case 3.
                    for (int i = 0; i < 6; i++) {
                        float ran = UnityEngine.Random.Range(0f, 1f);
                        if (ran < 0.3f) {
                            continue;
                        }
                        if (ran < 0.4f) {
                            ran = UnityEngine.Random.Range(0f, 1f);
                            if (ran < 0.25f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.39) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else if (ran < 0.685) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                } else if (ran < 0.885) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING2_RANGE[0], csData.Inst.RING2_RANGE[1]));
                                } else if (ran < 0.99) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING3_RANGE[0], csData.Inst.RING3_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING4_RANGE[0], csData.Inst.RING4_RANGE[1]));
                                }
                            } else if (ran < 0.5f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.39) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK0_RANGE[0], csData.Inst.NECK0_RANGE[1]));
                                } else if (ran < 0.685) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK1_RANGE[0], csData.Inst.NECK1_RANGE[1]));
                                } else if (ran < 0.885) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK2_RANGE[0], csData.Inst.NECK2_RANGE[1]));
                                } else if (ran < 0.99) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK3_RANGE[0], csData.Inst.NECK3_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK4_RANGE[0], csData.Inst.NECK4_RANGE[1]));
                                }
                            } else if (ran < 0.75f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.39) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI0_RANGE[0], csData.Inst.POTI0_RANGE[1]));
                                } else if (ran < 0.685) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI1_RANGE[0], csData.Inst.POTI1_RANGE[1]));
                                } else if (ran < 0.885) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI2_RANGE[0], csData.Inst.POTI2_RANGE[1]));
                                } else if (ran < 0.99) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI3_RANGE[0], csData.Inst.POTI3_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI4_RANGE[0], csData.Inst.POTI4_RANGE[1]));
                                }
                            } else {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.39) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else if (ran < 0.685) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                } else if (ran < 0.885) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING2_RANGE[0], csData.Inst.RING2_RANGE[1]));
                                } else if (ran < 0.99) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING3_RANGE[0], csData.Inst.RING3_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING4_RANGE[0], csData.Inst.RING4_RANGE[1]));
                                }
                            }
                            treasureQuants.Add(1);
                        } else if (ran < 0.7f) {
                            treasures.Add(-1);
                            treasureQuants.Add(UnityEngine.Random.Range(50 * (vicNum), 100 * (vicNum + 1)));
                        } else {
                            treasures.Add(GetRuneType());
                            treasureQuants.Add(GetItemQuant());
                        }
                    }
                } else if (vicNum >= 25) {
                    // From 25 waves on there are six tiers: 33%, 26%, 19.7%, 13.4%, 7.1% and 0.8%.
                    for (int i = 0; i < 6; i++) {
                        float ran = UnityEngine.Random.Range(0f, 1f);
                        if (ran < 0.3f) {
                            continue;
                        }
                        if (ran < 0.4f) {
                            ran = UnityEngine.Random.Range(0f, 1f);
                            if (ran < 0.25f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.33) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else if (ran < 0.59) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                } else if (ran < 0.787) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING2_RANGE[0], csData.Inst.RING2_RANGE[1]));
                                } else if (ran < 0.921) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING3_RANGE[0], csData.Inst.RING3_RANGE[1]));
                                } else if (ran < 0.992) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING4_RANGE[0], csData.Inst.RING4_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING5_RANGE[0], csData.Inst.RING5_RANGE[1]));
                                }
                            } else if (ran < 0.5f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.33) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK0_RANGE[0], csData.Inst.NECK0_RANGE[1]));
                                } else if (ran < 0.59) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK1_RANGE[0], csData.Inst.NECK1_RANGE[1]));
                                } else if (ran < 0.787) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK2_RANGE[0], csData.Inst.NECK2_RANGE[1]));
                                } else if (ran < 0.921) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK3_RANGE[0], csData.Inst.NECK3_RANGE[1]));
                                } else if (ran < 0.992) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK4_RANGE[0], csData.Inst.NECK4_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.NECK5_RANGE[0], csData.Inst.NECK5_RANGE[1]));
                                }
                            } else if (ran < 0.75f) {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.33) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI0_RANGE[0], csData.Inst.POTI0_RANGE[1]));
                                } else if (ran < 0.59) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI1_RANGE[0], csData.Inst.POTI1_RANGE[1]));
                                } else if (ran < 0.787) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI2_RANGE[0], csData.Inst.POTI2_RANGE[1]));
                                } else if (ran < 0.921) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI3_RANGE[0], csData.Inst.POTI3_RANGE[1]));
                                } else if (ran < 0.992) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI4_RANGE[0], csData.Inst.POTI4_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.POTI5_RANGE[0], csData.Inst.POTI5_RANGE[1]));
                                }
                            } else {
                                ran = UnityEngine.Random.Range(0f, 1f);
                                if (ran < 0.33) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING0_RANGE[0], csData.Inst.RING0_RANGE[1]));
                                } else if (ran < 0.59) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING1_RANGE[0], csData.Inst.RING1_RANGE[1]));
                                } else if (ran < 0.787) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING2_RANGE[0], csData.Inst.RING2_RANGE[1]));
                                } else if (ran < 0.921) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING3_RANGE[0], csData.Inst.RING3_RANGE[1]));
                                } else if (ran < 0.992) {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING4_RANGE[0], csData.Inst.RING4_RANGE[1]));
                                } else {
                                    treasures.Add(UnityEngine.Random.Range(csData.Inst.RING5_RANGE[0], csData.Inst.RING5_RANGE[1]));
                                }
                            }
                            treasureQuants.Add(1);
                        } else if (ran < 0.7f) {
                            treasures.Add(-1);
                            treasureQuants.Add(UnityEngine.Random.Range(50 * (vicNum), 100 * (vicNum + 1)));
                        } else {
                            treasures.Add(GetRuneType());
                            treasureQuants.Add(GetItemQuant());
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Brings the boss back for its next phase. It reactivates the boss, flickers between two clips
    /// over 1.2 seconds of scaled time (0.5 + 0.3 + 0.2 + 0.1 + 0.1), and registers it in slot 8
    /// again. It then gives the boss boosted HP and gold from row Special - 1, sets FIGHT and
    /// restarts TimeCal.
    /// </summary>
    System.Collections.IEnumerator RespawnEnemy() {
        switch (csData.Inst.Special) {
            case 5:
                // The object is activated before the flicker so the clips are visible.
                bossSc.gameObject.SetActive(true);
                yield return new UnityEngine.WaitForSeconds(0.5f);
                bossSc.TkAnim.Play("3005_1" + csWords.ani);
                yield return new UnityEngine.WaitForSeconds(0.3f);
                bossSc.TkAnim.Play("3005_0" + csWords.ani);
                yield return new UnityEngine.WaitForSeconds(0.2f);
                bossSc.TkAnim.Play("3005_1" + csWords.ani);
                yield return new UnityEngine.WaitForSeconds(0.1f);
                bossSc.TkAnim.Play("3005_0" + csWords.ani);
                yield return new UnityEngine.WaitForSeconds(0.1f);
                bossSc.TkAnim.Play("3005_1" + csWords.ani);
                csGrid.Inst.GridUnits[8] = bossSc;
                string[] eachStats = csData.Inst.GetSpecialBossStat(csData.Inst.Special - 1);
                // Special 5's single respawn gets three times the row's HP and gold; a row HP of
                // 1000 becomes 3000. All other stats stay as in the row.
                int hp = int.Parse(eachStats[0]) * 3;
                int atk = int.Parse(eachStats[1]);
                int def = int.Parse(eachStats[2]);
                int lck = int.Parse(eachStats[3]);
                int gold = int.Parse(eachStats[4]) * 3;
                int sleep = int.Parse(eachStats[5]);
                int paral = int.Parse(eachStats[6]);
                int berser = int.Parse(eachStats[7]);
                float addDmg = float.Parse(eachStats[8]);
                float cri = float.Parse(eachStats[9]);
                float heal = float.Parse(eachStats[10]);
                float poison = float.Parse(eachStats[11]);
                float bleed = float.Parse(eachStats[12]);
                int douatk = int.Parse(eachStats[13]);
                int rowatk = int.Parse(eachStats[14]);
                int colatk = int.Parse(eachStats[15]);
                int ignatk = int.Parse(eachStats[16]);
                csStat statSc = bossSc.GetStatSc();
                statSc.SetStat(hp, atk, def, gold, lck, sleep, paral, berser, addDmg, cri, heal, poison, bleed, douatk, rowatk, colatk, ignatk);
                break;
            case 6:
                // Case 6 reuses the locals declared in case 5: C# scopes them to the whole switch
                // block, and each one is assigned here before it is read.
                if (vicNum == 1) {
                    bossSc.gameObject.SetActive(true);
                    yield return new UnityEngine.WaitForSeconds(0.5f);
                    bossSc.TkAnim.Play("3006_0" + csWords.ani);
                    yield return new UnityEngine.WaitForSeconds(0.3f);
                    bossSc.TkAnim.Play("3006" + csWords.ani);
                    yield return new UnityEngine.WaitForSeconds(0.2f);
                    bossSc.TkAnim.Play("3006_0" + csWords.ani);
                    yield return new UnityEngine.WaitForSeconds(0.1f);
                    bossSc.TkAnim.Play("3006" + csWords.ani);
                    yield return new UnityEngine.WaitForSeconds(0.1f);
                    bossSc.TkAnim.Play("3006_0" + csWords.ani);
                    csGrid.Inst.GridUnits[8] = bossSc;
                    eachStats = csData.Inst.GetSpecialBossStat(csData.Inst.Special - 1);
                    // The first respawn (vicNum 1) doubles the row's HP and gold.
                    hp = int.Parse(eachStats[0]) * 2;
                    gold = int.Parse(eachStats[4]) * 2;
                } else {
                    bossSc.gameObject.SetActive(true);
                    yield return new UnityEngine.WaitForSeconds(0.5f);
                    bossSc.TkAnim.Play("3006_1" + csWords.ani);
                    yield return new UnityEngine.WaitForSeconds(0.3f);
                    bossSc.TkAnim.Play("3006_0" + csWords.ani);
                    yield return new UnityEngine.WaitForSeconds(0.2f);
                    bossSc.TkAnim.Play("3006_1" + csWords.ani);
                    yield return new UnityEngine.WaitForSeconds(0.1f);
                    bossSc.TkAnim.Play("3006_0" + csWords.ani);
                    yield return new UnityEngine.WaitForSeconds(0.1f);
                    bossSc.TkAnim.Play("3006_1" + csWords.ani);
                    csGrid.Inst.GridUnits[8] = bossSc;
                    eachStats = csData.Inst.GetSpecialBossStat(csData.Inst.Special - 1);
                    // The second respawn (vicNum 2) triples the row's HP and gold.
                    hp = int.Parse(eachStats[0]) * 3;
                    gold = int.Parse(eachStats[4]) * 3;
                }
                // The remaining stats are read unchanged from the same row for either phase.
                atk = int.Parse(eachStats[1]);
                def = int.Parse(eachStats[2]);
                lck = int.Parse(eachStats[3]);
                sleep = int.Parse(eachStats[5]);
                paral = int.Parse(eachStats[6]);
                berser = int.Parse(eachStats[7]);
                addDmg = float.Parse(eachStats[8]);
                cri = float.Parse(eachStats[9]);
                heal = float.Parse(eachStats[10]);
                poison = float.Parse(eachStats[11]);
                bleed = float.Parse(eachStats[12]);
                douatk = int.Parse(eachStats[13]);
                rowatk = int.Parse(eachStats[14]);
                colatk = int.Parse(eachStats[15]);
                ignatk = int.Parse(eachStats[16]);
                statSc = bossSc.GetStatSc();
                statSc.SetStat(hp, atk, def, gold, lck, sleep, paral, berser, addDmg, cri, heal, poison, bleed, douatk, rowatk, colatk, ignatk);
                break;
        }
        // After either case, UpdateHP sees the new stats and NumOfEnemy counts the returning boss
        // again. FIGHT re-enables taps, and TimeCal resumes after MoveForward stopped it.
        bossSc.UpdateHP();
        csBattleStat.Inst.NumOfEnemy++;
        csBattleStat.Inst.gState = csBattleStat.GAME_STATE.FIGHT;
        csGaugeManager.Inst.StartCoroutine("TimeCal");
    }

    /// <summary>
    /// Pause hook for UI: it only sets the flag, and the pause itself happens on the next Update.
    /// </summary>
    public void Quit() {
        quit = true;
    }
    #endregion

    #region inner fuction
    /// <summary>
    /// Takes a panel from pool 0, parents it under the panel holder and places it at slot i's
    /// position for the current layout, then activates it. The caller stores the returned component
    /// in panelScs[i].
    /// </summary>
    void CreatePanel(int i, out csPanel csp) {
        UnityEngine.Transform panelTf = csObjectPool.Inst.GetObj(0);
        panelTf.parent = csPanelHolder.Inst.GetPanelHolderTf();
        // Setting a parent keeps the world transform, so the local position and scale are set
        // afterwards to fit the holder.
        panelTf.localPosition = csData.Inst.IsDownward ? panelVecs2[i] : panelVecs[i];
        panelTf.localScale = UnityEngine.Vector3.one;
        panelTf.gameObject.SetActive(true);
        csp = panelTf.GetComponent<csPanel>();
    }

    /// <summary>
    /// Handles one tap. Turn counts every tap. A tap matching the front panel's blockLoc raises
    /// Highest and SccssTap, refreshes the turn display, plays sound 0, turns the indicator green
    /// and resets LimitTime to MaxLimitTime. It then fills the skill gauge and lets that panel's
    /// players attack. A wrong tap plays sound 1, resets the skill gauge, runs CalcHighest, turns
    /// the indicator red and lets the enemies attack.
    /// </summary>
    void ExcuteBlock(csPanel.BLOCKLOC blockLoc) {
        csBattleStat.Inst.Turn++;
        csPanel fPanelSc = panelScs[0];
        if (blockLoc == fPanelSc.blockLoc) {
            csBattleStat.Inst.Highest++;
            csBattleStat.Inst.TurnUpdate();
            csBattleStat.Inst.SccssTap++;
            csSoundManager.Inst.PlaySound(0, false, 1f);
            // The color is compared first, so it is only assigned when it changes.
            if (tappedPanel.color != UnityEngine.Color.green) {
                tappedPanel.color = UnityEngine.Color.green;
            }
            csGaugeManager.Inst.LimitTime = csData.Inst.MaxLimitTime;
            float skillGauge;
            csGaugeManager.Inst.SkillGaugeUpdate(out skillGauge);
            // A gauge at 1 or more starts SkillAttack and resets the gauge, so one full gauge
            // gives one skill.
            if (skillGauge >= 1) {
                skAtkSc.StartCoroutine("SkillAttack");
                csGaugeManager.Inst.SkillGuageInit();
            }
            // The front panel is passed in so PlayerAttack uses the units listed on it.
            StartCoroutine("PlayerAttack", fPanelSc); 
        } else {
            csSoundManager.Inst.PlaySound(1, false, 1f);
            csGaugeManager.Inst.SkillGuageInit();
            csGaugeManager.Inst.CalcHighest();
            if (tappedPanel.color != UnityEngine.Color.red) {
                tappedPanel.color = UnityEngine.Color.red;
            }
            StartCoroutine("EnemyAttack");
        }
        // The rest runs after either outcome. BlockArrange copies slot 4 into slot 3, and only
        // then does CreatePanel overwrite slot 4, so the queue stays full with no duplicates.
        fPanelSc.gameObject.SetActive(false);
        BlockArrange();
        csPanel csp;
        CreatePanel(panelScs.Length - 1, out csp);
        panelScs[panelScs.Length - 1] = csp;
    }

    /// <summary>
    /// Makes one unit attack. pore is passed to GetTarget: this class uses 0 for player units and 1
    /// for enemies. No attack happens during MOVE, and a target of -1 means there is nothing to
    /// hit.
    /// </summary>
    void Attack(int pore, csUnit cu) {
        if (csBattleStat.Inst.gState == csBattleStat.GAME_STATE.MOVE) return;
        int targetLoc = csBattleStat.Inst.GetTarget(pore);
        if (targetLoc == -1)
            return;
        cu.Attack(targetLoc);
    }

    /// <summary>
    /// Enemy response to a wrong tap.
    /// </summary>
    System.Collections.IEnumerator EnemyAttack() {
        // After the frame ends, boss modes let the boss in slot 8 attack if it is present. Wave
        // modes let each enemy present in slots 6 to 11 attack in turn. Yielding a plain value
        // such as 2 makes Unity resume on the next frame, so the attacks are one frame apart.
        yield return new UnityEngine.WaitForEndOfFrame();
        if (csData.Inst.Special < 8) {
            if (csGrid.Inst.GridUnits[8]) {
                Attack(1, csGrid.Inst.GridUnits[8]);
                yield return 2;
            }
        } else {
            for (int i = 6; i < 12; i++)
                if (csGrid.Inst.GridUnits[i]) {
                    Attack(1, csGrid.Inst.GridUnits[i]);
                    yield return 2;
                }
        }
    }

    /// <summary>
    /// Player response to a correct tap.
    /// </summary>
    System.Collections.IEnumerator PlayerAttack(csPanel panelSc) {
        // Takes the panel's units as an array, waits for the end of the frame, then has each one
        // attack, one unit per frame.
        csUnit[] units = panelSc.playerScs.ToArray();
        yield return new UnityEngine.WaitForEndOfFrame();
        for (int i = 0; i < units.Length; i++) {
            Attack(0, units[i]);
            yield return new UnityEngine.WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Shifts the panel queue forward. Each slot i from 1 to 4 moves into slot i - 1 and to that
    /// slot's position for the current layout. Slot 4 still points to the same panel as slot 3
    /// until ExcuteBlock replaces it; for example, panels A B C D E become B C D E E.
    /// </summary>
    void BlockArrange() {
        for (int i = 1; i < panelScs.Length; i++) {
            csPanel tempPanelSc = panelScs[i];
            panelScs[i - 1] = tempPanelSc;
            tempPanelSc.panelTf.localPosition = csData.Inst.IsDownward ? panelVecs2[i - 1] : panelVecs[i - 1];
        }
    }

    /// <summary>
    /// Picks a rune type from cumulative thresholds: 0 22.8%, 1 19.1%, 2 16.4%, 3 13.7%, 4 11%, 5
    /// 8.3%, 6 5.6%, 7 2.9% and 8 0.2%.
    /// </summary>
    int GetRuneType() {
        float _f = UnityEngine.Random.Range(0f, 1f);
        if (_f < 0.228) {
            return 0;
        } else if (_f < 0.419) {
            return 1;
        } else if (_f < 0.583) {
            return 2;
        } else if (_f < 0.72) {
            return 3;
        } else if (_f < 0.83) {
            return 4;
        } else if (_f < 0.913) {
            return 5;
        } else if (_f < 0.969) {
            return 6;
        } else if (_f < 0.998) {
            return 7;
        } else {
            return 8;
        }
    }

    /// <summary>
    /// Returns 5 (60%), 6 (30%) or 7 (10%), an average of 5.5. CreateTreasure adds 3 to it in cases
    /// 1 to 6.
    /// </summary>
    int GetItemQuant() {
        float _f = UnityEngine.Random.Range(0f, 1f);
        if (_f < 0.6f) {
            return 5;
        } else if (_f < 0.9f) {
            return 6;
        } else {
            return 7;
        }
    }

    #region buttons
    /// <summary>
    /// Set by Quit and cleared by Update when it opens the pause box.
    /// </summary>
    bool quit;
    /// <summary>
    /// Leaves the battle. timeScale persists across scene loads, so it is restored to 1 first. The
    /// invite scene opens only when Special is not 5, this battle was won, and the saved
    /// SPECIAL_INVITE value is below SPECIAL_CLEAR; for example, invite 2 with clear 3 after a win
    /// goes to invite. Otherwise Special is reset to 0 and the setting scene loads.
    /// </summary>
    public void BackBtn() {

        UnityEngine.Time.timeScale = 1;
        if (csData.Inst.Special != 5 && csData.Inst.GetInt(csWords.SPECIAL_INVITE) < csData.Inst.GetInt(csWords.SPECIAL_CLEAR) && victory) {
            UnityEngine.Application.LoadLevel("invite");
        } else {
            csData.Inst.Special = 0;
            UnityEngine.Application.LoadLevel("setting");
        }

    }

    /// <summary>
    /// Restores normal speed after the near-zero pause and hides the pause box.
    /// </summary>
    public void ResumeBtn() {
        UnityEngine.Time.timeScale = 1;
        pauseBox.SetActive(false);
    }

    /// <summary>
    /// Frees memory and unused assets, then reloads the current scene to restart the battle from
    /// scratch.
    /// </summary>
    public void ReplayBtn() {
        System.GC.Collect();
        UnityEngine.Resources.UnloadUnusedAssets();
        UnityEngine.Application.LoadLevel(UnityEngine.Application.loadedLevel);
    }

    /// <summary>
    /// Asks csAdManager to show the "rewardedVideoZone" ad.
    /// </summary>
    public void ShowAd() {
        csAdManager.Inst.ShowAd("rewardedVideoZone");
    }
    #endregion

    #endregion
}
