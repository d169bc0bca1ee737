/*
 * Runs the lobby screen as one state machine: uiState records which panel is open, each button
 * handler toggles its panel and sets the state, and Update performs a back step when escape is
 * pressed or the quit flag is raised. Start reads saved values from csData to set the toggle
 * icons, hide special-stage locks, offer the rate popup and show the infinite-mode and kingsload
 * objects. Stage selection runs SelectStage, then the Unlock coroutine, then SelectStage2 or
 * SpecialBtn, and ends in Ready, which opens the deploy box. Other scripts reach the scene
 * instance through Inst.
 */
using UnityEngine;
using System.Collections;

public class csLobbyManager : MonoBehaviour {
    /// <summary>
    /// Each value names the panel that Update treats as open; Update has a case for every value
    /// except CREDIT and TUTORIAL, so escape does nothing here while in those two states.
    /// </summary>
    public enum UISTATE
    {
        CHAPTER,  // 챕터 선택
        STAGE,
        DEPLOY,  // 스테이지 선택 시 나오는 전투준비 박스
        MERC,
        MERC_VIEW,
        LOBBY,
        ITEM,
        TRANSFORM,
        CREDIT,
        QUIT,
        SOUND,
        SKILL,
        EQUIP,
        STAT,
        TUTORIAL,
        KINGMAKER,
        REDGEM
    };
    /// <summary>
    /// Starts at LOBBY; Awake may switch it to TUTORIAL, and the button handlers and Update move it
    /// between the panels.
    /// </summary>
    public UISTATE uiState = UISTATE.LOBBY;

    public UILabel goldLbl, addUnitGoldLbl, infoLbl, redgemLbl, awardLbl;
    public UISprite mscSpr, sfxSpr, blckDirSpr, awardSpr;

    //UI박스들
    [SerializeField]
    private GameObject deployBox;  // 스테이지 선택 시 나오는 전투준비 박스
    [SerializeField]
    private GameObject mercBox;  // 용병 선택 박스(용병 슬롯)
    [SerializeField]
    private GameObject chapterBox;  // 챕터 선택 박스
    [SerializeField]
    private GameObject stageBox;  // 스테이지 선택 박스
    [SerializeField]
    private GameObject itemBox;
    [SerializeField]
    private GameObject creditBox;
    [SerializeField]
    private GameObject quitBox;
    [SerializeField]
    private GameObject soundBox;
    [SerializeField]
    private GameObject skillBox;
    [SerializeField]
    private GameObject statBox;
    [SerializeField]
    private GameObject redgemBox;
    [SerializeField]
    private GameObject infiniteBtn;
    [SerializeField]
    private GameObject infiniteLbl;
    [SerializeField]
    private GameObject kingsload;
    /// <summary>
    /// Skill manager on the same GameObject, fetched in Awake; SkillBtn starts its arrange
    /// coroutine and the TRANSFORM back step checks its TransformerBox.
    /// </summary>
    private csSkillManager sklSc;
    private static csLobbyManager inst;

    /// <summary>
    /// 게임시작했을 때 클리어 갯수에 따라 활성화
    /// </summary>
    [SerializeField]
    private GameObject[] locks;
    /// <summary>
    /// Set by Quit and consumed by Update, which treats it like an escape press for the current
    /// state and clears it first, so one Quit call produces one back step.
    /// </summary>
    private bool quit;

    // 프로퍼티
    public GameObject MercBox
    {
        get{ return mercBox; }
    }
    public GameObject StageBox
    {
        get{ return stageBox; }
    }
    public GameObject ChapterBox
    {
        get{ return chapterBox; }
    }

    /// <summary>
    /// Finds the first csLobbyManager in the scene on first access and caches it; FindObjectOfType
    /// gives null when none exists, so callers get null before the lobby object is loaded.
    /// </summary>
    public static csLobbyManager Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csLobbyManager>();
            }
            return inst;
        }
    }

    //-------------------------------------------start UI--------------------------------------------------------

    void Awake()
    {
        sklSc = GetComponent<csSkillManager>();
        // 튜토리얼이 아직 하지 않았거나 영어라면 튜토리얼 비활성화
        if( csData.Inst.GetInt(csWords.TUTORIAL) == 1 && Linguist.instance.currentLanguage != LanguageUID.ENGLISH )
        {
            // Tutorial mode needs the saved TUTORIAL value to be exactly 1 and a language other
            // than English; in every other case the object tagged Tutorial is destroyed below.
            uiState = UISTATE.TUTORIAL;
        }
        else
        {
            GameObject go = GameObject.FindWithTag("Tutorial");
            Destroy(go);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Forces a garbage collection and unloads assets nothing references before the lobby UI is
        // filled in.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();

        // Icons mirror the saved toggles; SFXSpeaker, MusicSpeaker and BlockDirection set the same
        // sprite names when the player flips them.
        sfxSpr.spriteName = csData.Inst.IsSFXMute ? "audioOff" : "audioOn";
        mscSpr.spriteName = csData.Inst.IsMscMute ? "musicOff" : "musicOn";
        blckDirSpr.spriteName = csData.Inst.IsDownward ? "arrowDown" : "arrowUp";

        if (csData.Inst.IsMscMute)
        {
            csSoundManager.Inst.StopSound();
        }

        /// <summary>
        /// 재생중이면 멈추고 재생
        /// </summary>
        csSoundManager.Inst.PlaySound(0, true, 1f );

        /// <summary>
        /// 게임시작했을 때 클리어 갯수에 따라 활성화
        /// </summary>
        int x = csData.Inst.GetInt(csWords.SPECIAL_CLEAR);
        // Lock slots from index 7 on belong to the special stages: with SPECIAL_CLEAR x, locks[7]
        // through locks[6+x] are hidden, and the break stops at the array end, e.g. 10 locks and
        // x=5 hides indices 7, 8 and 9 only.
        if(x>0)
        {
            for(int i=0; i<x; i++)
            {
                if(i+7>locks.Length-1)
                {
                    break;
                }
                locks[i+7].SetActive(false);
            }
        }

        // The rate popup appears while CLEAR_STAGE exceeds the stored RATE threshold, which reads
        // 0 when never set, so it first shows after one clear; onRatePopUpClose then raises the
        // threshold.
        x = csData.Inst.GetInt(csWords.CLEAR_STAGE);
        // 게임 종료 x회째 부터 별점 요청
        if( x > PlayerPrefs.GetInt(csWords.RATE) )
        {
            string msg = (Linguist.instance.currentLanguage == LanguageUID.KOREAN) ? "노나메 용사에 리뷰를 남겨주세요. 높은 평점은 개발자에게 힘이 됩니다. 플레이해주셔서 감사합니다!" : "If you enjoy playing Noname Fighter, please take a moment to rate it. Thanks for your support!";
            string url = "market://details?id=com.examplestudio.nnmfghtr1";
            AndroidRateUsPopUp.Create("Rate Us", msg, url).ActionComplete += onRatePopUpClose;
        }

        // A positive ENDING value reveals the infinite-mode button and its label.
        x = csData.Inst.GetInt(csWords.ENDING);
        if (x > 0)
        {
            infiniteBtn.SetActive(true);
            infiniteLbl.SetActive(true);
        }

        // A positive IS_THERE_KING value activates the kingsload object; OpenKingsload does the
        // same on demand.
        x = csData.Inst.GetInt(csWords.IS_THERE_KING);
        if (x > 0)
        {
            kingsload.SetActive(true);
        }

        // GemUpdate takes the balance as an argument, so other scripts can refresh the label with
        // a new value without going through csData.
        GoldUpdate();
        GemUpdate( csData.Inst.Gem );
        csTapjoy.Inst.GetCurrencyBalance();

        csAdManager.Inst.CreateBannerBottomCenter();

        csGooglePlusButton.Inst.HideBtn();
    }

    /// <summary>
    /// Shows "+num" with an item sprite by tweening the shared award label to local y 0 over one
    /// second with a spring ease; the GemEnd chain then hides it.
    /// </summary>
    public void DisplayFoot( int num )
    {
        awardLbl.gameObject.SetActive(true);
        awardSpr.spriteName = csWords.itmStr+"150";
        awardLbl.text = "+"+num;
        LeanTween.moveLocalY(awardLbl.gameObject, 0f, 1f).setEase(LeanTweenType.easeSpring).setOnComplete(GemEnd1);
    }
    /// <summary>
    /// Same animation as DisplayFoot but with the red gem sprite; both share awardLbl and the
    /// GemEnd chain.
    /// </summary>
    public void DisplayAward(int num)
    {
        awardLbl.gameObject.SetActive(true);
        awardSpr.spriteName = "redgem";
        awardLbl.text = "+"+num;
        LeanTween.moveLocalY(awardLbl.gameObject, 0f, 1f).setEase(LeanTweenType.easeSpring).setOnComplete(GemEnd1);
    }
    /// <summary>
    /// The chain after the first tween: wait one second, slide the label to y 1000 over one second,
    /// then deactivate it a second later, so the award shows for about three seconds and ends at y
    /// 1000, from where the next call tweens it back to 0.
    /// </summary>
    void GemEnd1()
    {
        Invoke("GemEnd2", 1f);
    }
    void GemEnd2()
    {
        LeanTween.moveLocalY(awardLbl.gameObject, 1000f, 1f).setEase(LeanTweenType.easeSpring);
        Invoke("GemEnd3", 1f);
    }
    void GemEnd3()
    {
        awardLbl.gameObject.SetActive(false);
    }

    public void NKSeries()
    {
        Application.OpenURL(@"https://play.google.com/store/search?q=noname%20knight&c=apps");
    }
    /// <summary>
    /// RATED stores int.MaxValue so the check in Start can never pass again; REMIND raises the
    /// threshold by 10 clears and DECLINED by 152, e.g. a threshold of 5 becomes 15 or 157; any
    /// other result leaves it unchanged.
    /// </summary>
    void onRatePopUpClose(AndroidDialogResult result)
    {
        switch (result)
        {
            case AndroidDialogResult.RATED:
                PlayerPrefs.SetInt(csWords.RATE, int.MaxValue);
                break;
            case AndroidDialogResult.REMIND:
                int x = PlayerPrefs.GetInt(csWords.RATE);
                x += 10;
                PlayerPrefs.SetInt(csWords.RATE, x);
                break;
            case AndroidDialogResult.DECLINED:
                x = PlayerPrefs.GetInt(csWords.RATE);
                x += 152;
                PlayerPrefs.SetInt(csWords.RATE, x);
                break;
        }
    }
    /// <summary>
    /// The "0" format prints whole digits with no decimals or group separators.
    /// </summary>
    public void GoldUpdate()
    {
        goldLbl.text = csData.Inst.Gold.ToString("0");
    }
    public void GemUpdate(int redgem)
    {
        redgemLbl.text = redgem.ToString("0");
    }

    /// <summary>
    /// Each frame only the case for the current state runs; the back step either calls the same
    /// toggle the panel's button uses, which closes it because the state matches, or steps to a
    /// parent state: STAGE to CHAPTER, MERC_VIEW to MERC, EQUIP and KINGMAKER to MERC_VIEW, LOBBY
    /// to QUIT and QUIT to LOBBY.
    /// </summary>
    void Update()
    {
        switch (uiState)
        {
            case UISTATE.KINGMAKER:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    uiState = UISTATE.MERC_VIEW;
                    csMercManager.Inst.KingBox.SetActive(false);
                }
                break;
            case UISTATE.REDGEM:
                if(Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    RedgemBtn();
                }
                break;
            case UISTATE.SKILL:
                if(Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    SkillBtn();
                }
                break;
            case UISTATE.SOUND:
                if(Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    SoundBtn();
                }
                break;
            // The transform box can be opened from either the merc view or the skill panel;
            // whichever box is active decides the return state, and if neither is active the state
            // stays TRANSFORM.
            case UISTATE.TRANSFORM:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    if (csMercManager.Inst.TransformerBox.Box.activeSelf)
                    {
                        uiState = UISTATE.MERC_VIEW;
                        csMercManager.Inst.TransformerBox.SetActive(false);
                    }
                    else if (sklSc.TransformerBox.activeSelf)
                    {
                        uiState = UISTATE.SKILL;
                        sklSc.TransformerBox.SetActive(false);
                    }
                }
                break;
            case UISTATE.ITEM :
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    ItemBtn();
                }
                break;
            case UISTATE.CHAPTER:
                if(Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    ChapterBtn();
                }
                break;
            case UISTATE.STAGE:
                if(Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    stageBox.gameObject.SetActive(false);
                    uiState = UISTATE.CHAPTER;
                }
                break;
            case UISTATE.DEPLOY:
                if(Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    deployBox.gameObject.SetActive(false);
                    // Backing out of the deploy box saves the deployment and returns straight to
                    // LOBBY, since SelectStage2 and SpecialBtn already hid the chapter and stage
                    // boxes.
                    csDeployBoxManager.Inst.SaveDeploy();
                    uiState = UISTATE.LOBBY;
                }
                break;
            case UISTATE.MERC:
                if(Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    MercBtn();
                }
                break;
            case UISTATE.MERC_VIEW:
                if(Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    // Hides the object tagged Player if one is found and closes the character
                    // info; mercBox was never deactivated, so the merc list is shown again under
                    // MERC.
                    GameObject player = GameObject.FindWithTag("Player");
                    if (player)
                    {
                        player.SetActive(false);
                    }
                    csMercManager.Inst.CloseCharaInfo();
                    uiState = UISTATE.MERC;
                }
                break;
            // Back from the lobby opens the quit confirmation rather than exiting.
            case UISTATE.LOBBY:
                if(Input.GetKeyDown("escape")||quit)
                {
                    quit = false;
                    uiState = UISTATE.QUIT;
                    quitBox.SetActive(true);
                }
                break;
            case UISTATE.QUIT:
                if(Input.GetKeyDown("escape")||quit)
                {
                    // Cancelling resets isCloseReady and loads a fresh interstitial, so the next
                    // YesBtn press shows an ad again before the app can quit.
                    quit = false;
                    quitBox.SetActive(false);
                    csAdManager.Inst.isCloseReady = false;
                    csAdManager.Inst.LoadInterstitialAd();
                    uiState = UISTATE.LOBBY;
                }
                break;
            case UISTATE.EQUIP:
                if(Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    uiState = UISTATE.MERC_VIEW;
                    csItemManager.Inst.Init();
                    itemBox.SetActive(false);
                }
                break;
            case UISTATE.STAT:
                if(Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    StatisticBtn();
                }
                break;
        }
    }

    //------------------------------------------Google Ad Manager-----------------------------------------------
    // 전체 화면광고
    private void ShowInterstitialAd()
    {
        csAdManager.Inst.ShowInterstitialAd();
    }

    //---------------------------------------Buttons' onState-----------------------------

    //---------------others--------------
    public void BlockDirection()
    {
        // Flips the block direction, updates its icon and persists 1 for down and 0 for up under
        // BLOCK_DIR.
        if (csData.Inst.IsDownward)
        {
            csData.Inst.IsDownward = false;
            blckDirSpr.spriteName = "arrowUp";
            csData.Inst.Set(csWords.BLOCK_DIR, 0);
        }
        else
        {
            csData.Inst.IsDownward = true;
            blckDirSpr.spriteName = "arrowDown";
            csData.Inst.Set(csWords.BLOCK_DIR, 1);
        }
    }
    public void SFXSpeaker()
    {
        // Stored value 1 means sound effects are muted and 0 means they play.
        if (csData.Inst.IsSFXMute)
        {
            csData.Inst.IsSFXMute = false;
            sfxSpr.spriteName = "audioOn";
            csData.Inst.Set(csWords.SFX, 0);
        }
        else
        {
            csData.Inst.IsSFXMute = true;
            sfxSpr.spriteName = "audioOff";
            csData.Inst.Set(csWords.SFX, 1);
        }
    }
    public void MusicSpeaker()
    {
        // Besides persisting the mute flag, this stops or resumes the music that is playing.
        if (csData.Inst.IsMscMute == true)
        {
            csData.Inst.IsMscMute = false;
            mscSpr.spriteName = "musicOn";
            csSoundManager.Inst.ResumeSound();
            csData.Inst.Set(csWords.MUSIC, 0);
        }
        else
        {
            csData.Inst.IsMscMute = true;
            mscSpr.spriteName = "musicOff";
            csSoundManager.Inst.StopSound();
            csData.Inst.Set(csWords.MUSIC, 1);
        }
    }

    public void ItemBtn()
    {
        // Closing calls csItemManager.Init before hiding the box; opening starts the item
        // manager's arrange coroutine by name on that manager.
        if (uiState == UISTATE.ITEM)
        {
            uiState = UISTATE.LOBBY;
            csItemManager.Inst.Init();
            itemBox.SetActive(false);
        }
        else
        {
            uiState = UISTATE.ITEM;
            itemBox.SetActive(true);
            csItemManager.Inst.StartCoroutine("ArrangeItemInDplBox");
        }
    }

    public void SkillBtn()
    {
        if (uiState == UISTATE.SKILL)
        {
            uiState = UISTATE.LOBBY;
            skillBox.SetActive(false);
        }
        else
        {
            uiState = UISTATE.SKILL;
            skillBox.SetActive(true);
            sklSc.StartCoroutine("ArrangeSkillInDplBox");
        }
    }

    public void SoundBtn()
    {
        if (uiState == UISTATE.SOUND)
        {
            uiState = UISTATE.LOBBY;
            soundBox.SetActive(false);
        }
        else
        {
            uiState = UISTATE.SOUND;
            soundBox.SetActive(true);
        }
    }

    public void ChapterBtn()
    {
        if( uiState == UISTATE.CHAPTER )
        {
            uiState = UISTATE.LOBBY;
            chapterBox.SetActive(false);
        }
        else
        {
            uiState = UISTATE.CHAPTER;
            chapterBox.SetActive(true);
        }
    }

    public void MercBtn()
    {
        // Opening counts slots 1 to MaxChar whose TRUE_ID+i value is 1 and shows the hire cost as
        // count times 500, or MAX once all are hired; e.g. 3 of 8 hired gives 1500, coloured
        // yellow by the [ffff00]...[-] markup. Only Korean and English set this label.
        if(uiState == UISTATE.MERC)
        {
            uiState = UISTATE.LOBBY;
            mercBox.SetActive(false);
        }
        else
        {
            uiState = UISTATE.MERC;
            mercBox.SetActive(true);
            int cnt = 0;
            for(int i=1; i<=csData.Inst.MaxChar; i++)
            {
                if(csData.Inst.GetInt(csWords.TRUE_ID+i) == 1)
                {
                    cnt += 1;
                }
            }

            switch (Linguist.instance.currentLanguage)
            {
                case LanguageUID.KOREAN:
                    addUnitGoldLbl.text = cnt >= csData.Inst.MaxChar ? "MAX" : "고용 [ffff00]" + (cnt * 500).ToString("0") + "[-]";
                    break;
                case LanguageUID.ENGLISH:
                    addUnitGoldLbl.text = cnt >= csData.Inst.MaxChar ? "MAX" : "hire [ffff00]" + (cnt * 500).ToString("0") + "[-]";
                    break;
            }
            csMercManager.Inst.ArrangeCharaInMrcBox();
        }
    }

    public void SelectStage(GameObject go)
    {
        // Choosing a normal chapter clears any special mode left from SpecialBtn.
        if( csData.Inst.Special > 0 )
        {
            csData.Inst.Special = 0;
        }
        // 챕터 선택
        csData.Inst.Chapter = int.Parse(go.name);
        // stage setting
        for( int i=0; i<7; i++ )
        {
            // The first seven stage slots are locked again before Unlock reopens the ones this
            // chapter has earned, so locks from a previously viewed chapter do not carry over.
            locks[i].SetActive(true);
        }

        StartCoroutine("Unlock");
    }
    /// <summary>
    /// Waits until the end of the frame, then unlocks CLEAR_STAGE minus Chapter*10 slots, capped at
    /// 7; e.g. 23 clears give 7 slots in chapter 1, 3 in chapter 2 and none in chapter 3, where the
    /// count is negative and the loop does not run.
    /// </summary>
    IEnumerator Unlock()
    {
        yield return new WaitForEndOfFrame();
        // 게임시작했을 때 클리어 갯수에 따라 활성화
        int clr = csData.Inst.GetInt(csWords.CLEAR_STAGE);
        clr -= ( csData.Inst.Chapter * 10 );
        if(clr > 7)
        {
            clr = 7;
        }
        for(int i=0; i<clr; i++)
        {
            locks[i].SetActive(false);
        }
        stageBox.gameObject.SetActive(true);
        
        uiState = UISTATE.STAGE;
    }

    public void SelectStage2(UILabel lbl)
    {
        // Stage is zero-based: a button labelled "3" stores 2. The label text must parse as an
        // integer or int.Parse throws.
        csData.Inst.Stage = int.Parse(lbl.text) - 1;
        stageBox.gameObject.SetActive(false);
        chapterBox.SetActive(false);

        uiState = UISTATE.DEPLOY;
        Ready();
    }

    public void CreditBtn()
    {
        // The credits panel opens with its child named "Label" handed to CreditLabel for
        // scrolling.
        uiState = UISTATE.CREDIT;
        creditBox.SetActive(true);
        Transform tf = creditBox.transform;
        Transform labelTf = tf.FindChild("Label");
        StartCoroutine("CreditLabel", labelTf);
    }
    /// <summary>
    /// Moves the label up 0.2 units per second each frame until a mouse or touch press; then it
    /// hides the panel, puts the label back at y -800 for the next showing and sets the state to
    /// SOUND.
    /// </summary>
    IEnumerator CreditLabel(Transform lblTf)
    {
        do
        {
            if( Input.GetMouseButtonDown(0) )
            {
                creditBox.SetActive(false);
                lblTf.localPosition = new Vector3(0, -800f, 0);
                uiState = UISTATE.SOUND;
                yield break;
            }
            lblTf.Translate( Vector3.up * Time.deltaTime * 0.2f );
            yield return null;
        } while (true);
    }

    public void StatisticBtn()
    {
        // The stat panel hides the banner ad while open and shows it again on close; SetStatistic
        // fills the panel each time it opens.
        if(uiState == UISTATE.STAT)     // 스텟창 off
        {
            uiState = UISTATE.LOBBY;
            statBox.SetActive(false);
            csAdManager.Inst.ShowBanner();
        }
        else
        {
            uiState = UISTATE.STAT;
            statBox.SetActive(true);
            csStatistic.Inst.SetStatistic();
            csAdManager.Inst.HideBanner();
        }
    }
    public void RedgemBtn()
    {
        if (uiState == UISTATE.REDGEM)
        {
            uiState = UISTATE.LOBBY;
            redgemBox.SetActive(false);
        }
        else
        {
            uiState = UISTATE.REDGEM;
            redgemBox.SetActive(true);
        }
    }

    /// <summary>
    /// Quits only once csAdManager reports isCloseReady; until then each press shows an
    /// interstitial ad instead.
    /// </summary>
    public void YesBtn()
    {
        if(csAdManager.Inst.isCloseReady)
        {
            Application.Quit();
        }
        else
        {
            ShowInterstitialAd();
        }
    }

    public void SpecialBtn( GameObject go )
    {
        // The special mode number comes from the clicked object's name; modes 1 to 4 need at least
        // 91, 181, 271 and 331 cleared stages, and below that Special goes back to 0 and nothing
        // opens. E.g. 200 clears allows modes 1 and 2 but refuses mode 3; other numbers skip the
        // check.
        csData.Inst.Special = int.Parse(go.name);
        switch( csData.Inst.Special )
        {
            case 1:
                if( csData.Inst.GetInt(csWords.CLEAR_STAGE) < 91 )
                {
                    csData.Inst.Special = 0;
                    return;
                }
                break;
            case 2:
                if( csData.Inst.GetInt(csWords.CLEAR_STAGE) < 181 )
                {
                    csData.Inst.Special = 0;
                    return;
                }
                break;
            case 3:
                if( csData.Inst.GetInt(csWords.CLEAR_STAGE) < 271 )
                {
                    csData.Inst.Special = 0;
                    return;
                }
                break;
            case 4:
                if( csData.Inst.GetInt(csWords.CLEAR_STAGE) < 331 )
                {
                    csData.Inst.Special = 0;
                    return;
                }
                break;
        }

        chapterBox.SetActive(false);
        uiState = UISTATE.DEPLOY;
        Ready();
    }

    /////////------------------------------NOT UI-----------------------------------
    public void Ready()
    {
        // Callers set uiState to DEPLOY before this; the deploy manager's coroutine arranges the
        // characters in the box after it becomes active.
        deployBox.gameObject.SetActive(true);
        csDeployBoxManager.Inst.StartCoroutine("ArrangeCharaInDplBox");
    }
    public void SetInfoLabel(StringUID suid)
    {
        // Shows the localized message; InfoLblStoper stops any pending hide and starts a new one a
        // frame later, so the label stays for two seconds after the most recent call.
        infoLbl.gameObject.SetActive(true);
        infoLbl.text = Linguist.instance.GetString(suid);
        StartCoroutine("InfoLblStoper");
    }
    IEnumerator InfoLblStoper()
    {
        StopCoroutine("InfoLblHider");
        yield return new WaitForEndOfFrame();
        StartCoroutine("InfoLblHider");
    }
    IEnumerator InfoLblHider()
    {
        yield return new WaitForSeconds(2f);
        infoLbl.gameObject.SetActive(false);
    }

    public void Acheivement()
    {
        csGooglePlay.Inst.ShowAchievement();
    }
    public void Leaderboard()
    {
        csGooglePlay.Inst.ShowLeaderBoards();
    }

    public void Share()
    {
        // Only English and Korean start a share intent; other languages do nothing.
        switch (Linguist.instance.currentLanguage)
        {
            case LanguageUID.ENGLISH:
                AndroidSocialGate.StartShareIntent("SHARE", "So fun http://goo.gl/GPg5uU #nonamefighter");
                break;
            case LanguageUID.KOREAN:
                AndroidSocialGate.StartShareIntent("공유", "이거 꿀잼 http://goo.gl/GPg5uU #nonamefighter");
                break;
        }
    }

    public void ShowOfferWall()
    {
        csTapjoy.Inst.ShowOffer();
    }
    public void ShowAd()
    {
        // Requests a rewarded video for the named zone from csAdManager.
        csAdManager.Inst.ShowAd("rewardedVideoZone");
    }

    public void ItemBoxOpen()
    {
        itemBox.SetActive(true);
    }
    public void ItemBoxClose()
    {
        // Same steps as the EQUIP back step in Update: return to MERC_VIEW, reset the item manager
        // and hide the box.
        uiState = UISTATE.MERC_VIEW;
        csItemManager.Inst.Init();
        itemBox.SetActive(false);
    }
    public void OpenKingsload()
    {
        kingsload.SetActive(true);
    }

    // The official website
    public void Homepage()
    {
        Application.OpenURL("http://examplestudio.example/home");
    }
    public void Instagram()
    {
        Application.OpenURL("https://instagram.com/examplestudio");
    }
    public void Twitter()
    {
        Application.OpenURL("https://twitter.com/examplestudio");
    }
    public void Facebook()
    {
        Application.OpenURL("https://www.facebook.com/pages/ExampleStudio/100000000000000");
    }
    public void GooglePlayStore()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.nnmfghtr1");
    }
    public void OperaStore()
    {
        Application.OpenURL("http://apps.opera.com/noname_yonsa.html");
    }

    // QuitBox 관련
    public void Quit()
    {
        // Update acts on this flag on its next frame for whatever state is current.
        quit = true;
    }
}
