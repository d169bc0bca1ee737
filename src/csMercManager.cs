/*
 * Shows and manages the hired mercenaries in the lobby, with all merc data read from and written
 * to csData under per-merc keys built as a csWords prefix plus the merc id. Start builds one
 * pooled csMercTemplate row per hired merc, and ArrangeCharaInMrcBox must run afterwards to fill
 * those rows in id order. Clicking a row calls Select, which caches that template and fills the
 * detail panel. Promote, FireYes and the weapon-trait reset work on that cached template. Hiring
 * and firing add or remove rows and re-stack them 75 units apart from y = 180.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class csMercManager : MonoBehaviour
{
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
    private UILabel wpAtkLbl;
    [SerializeField]
    private UILabel wpDefLbl;
    [SerializeField]
    private UILabel ugoldLbl;
    [SerializeField]
    private UILabel wpgoldLbl;
    [SerializeField]
    private UILabel[] traitLbls;
    [SerializeField]
    private UILabel[] wpnTraitLbls;
    [SerializeField]
    private UILabel[] rltLbls;
    [SerializeField]
    private UISprite iconSpr;
    [SerializeField]
    private UISprite weaponSpr;
    [SerializeField]
    private UISprite stanceSpr;
    [SerializeField]
    private UISprite ringSpr;
    [SerializeField]
    private UISprite neckSpr;
    [SerializeField]
    private UISprite potiSpr;
    [SerializeField]
    private UISprite medalSpr;
    [SerializeField]
    private UISprite ring2Spr;
    [SerializeField]
    private GameObject[] stars;
    [SerializeField]
    private GameObject[] resetBtns;
    [SerializeField]
    private Transform charaInMrcBx;
    [SerializeField]
    private Transform windowTf;
    [SerializeField]
    private GameObject charaInfoBox;
    [SerializeField]
    private GameObject resetBtn;

    /// <summary>
    /// When true, every stat gain uses its top value and each level-up consumes one unit of item
    /// quantity 150. Promote refuses to run while this is set and that quantity is zero or less. It
    /// is set from outside through SetRabbitFoot.
    /// </summary>
    private ObscuredBool rabbitFoot;
    private csTransformer transformerBox;
    private csKingMaker kingBox;
    /// <summary>
    /// The merc whose details are open. Select or SetCashe sets it, and FireYes sets it back to
    /// null. Promote, FireYes, ResetedSkill and SetUnitCost dereference it, so each needs a
    /// selection first.
    /// </summary>
    private csMercTemplate casheMrcTmplt;

    private static csMercManager inst;

    /// <summary>
    /// One template per hired merc, in the order the rows are shown; a template's index sets its
    /// row height in the list.
    /// </summary>
    private List<csMercTemplate> mrcTemplates = new List<csMercTemplate>();
    /// <summary>
    /// Index of the weapon-trait reset button that was chosen, or -1 when none is chosen.
    /// ReadyToResetSkill parses it from the button's GameObject name.
    /// </summary>
    private int resetCode = -1;

    public csTransformer TransformerBox { get { return transformerBox; } }
    public csKingMaker KingBox { get { return kingBox; } }
    public csMercTemplate CasheMrcTmplt { get { return casheMrcTmplt; } }

    public UISprite RingSpr { get { return ringSpr; } }
    public UISprite NeckSpr { get { return neckSpr; } }
    public UISprite PotiSpr { get { return potiSpr; } }
    public UISprite MedalSpr { get { return medalSpr; } }
    public UISprite Ring2Spr { get { return ring2Spr; } }

    public GameObject CharaInfoBox { get { return charaInfoBox; } }
    public GameObject[] ResetBtns { get { return resetBtns; } }

    /// <summary>
    /// Lazily finds the single instance in the scene on first access and caches it.
    /// FindObjectOfType runs again only while the cached reference is null.
    /// </summary>
    public static csMercManager Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csMercManager>();
            }
            return inst;
        }
    }

    /// <summary>
    /// Both boxes must be components on this same GameObject, because Promote uses them without a
    /// null check.
    /// </summary>
    void Awake()
    {
        transformerBox = GetComponent<csTransformer>();
        kingBox = GetComponent<csKingMaker>();
    }

    void Start()
    {
        SettingInAdvance();
    }

    /// <summary>
    /// Counts the hired slots, then takes that many rows from the object pool and parents them
    /// under the list container. It fills no data and does not activate the rows.
    /// ArrangeCharaInMrcBox relies on this list having one template per hired merc.
    /// </summary>
    void SettingInAdvance()
    {
        int num = 0;
        // Merc ids run from 1 to MaxChar inclusive, and a stored TRUE_ID value of 1 marks that id
        // as hired.
        for (int i = 1; i <= csData.Inst.MaxChar; i++)
        {
            if (csData.Inst.GetInt(csWords.TRUE_ID + i) == 1)
            {
                num++;
            }
        }
        for (int j = 0; j < num; j++)
        {
            Transform posMercTmpTf = csObjectPool.Inst.GetObj(1);
            posMercTmpTf.parent = charaInMrcBx;
            posMercTmpTf.localScale = Vector3.one;
            
            csMercTemplate csmt = posMercTmpTf.GetComponent<csMercTemplate>();
            mrcTemplates.Add(csmt);
            UIButton uibtn = posMercTmpTf.GetComponent<UIButton>();
            // The delegate targets Select by name and has its single parameter preset to this
            // template, so a click on the row passes that row's own template to Select.
            EventDelegate ed = new EventDelegate(this, "Select");
            EventDelegate.Parameter para = new EventDelegate.Parameter();
            para.obj = csmt;
            para.expectedType = typeof(csMercTemplate);
            ed.parameters[0] = para;
            EventDelegate.Add(uibtn.onClick, ed);
        }
    }

    /// <summary>
    /// Walks ids from 1 to MaxChar and copies each hired merc's stored level, class, weapon,
    /// equipment and stats into the next free template, then shows the row. Unhired ids are skipped
    /// without using a template, so the nth hired id fills the nth template. The stored data must
    /// not name more hired mercs than mrcTemplates holds.
    /// </summary>
    public void ArrangeCharaInMrcBox()
    {
        int numTemplate = 0;
        // Rows start at y = 180 and step down 75 each, e.g. the third merc sits at 30.
        float locationY = 180f;
        for (int id = 1; id <= csData.Inst.MaxChar; id++)
        {
            if (csData.Inst.GetInt(csWords.TRUE_ID + id) == 1) //if is not false id
            {
                int lvl = csData.Inst.GetInt(csWords.LEVEL + id);
                int cls = csData.Inst.GetInt(csWords.CLASS + id);
                mrcTemplates[numTemplate].MrcTf.localPosition = new Vector2(0, locationY);
                mrcTemplates[numTemplate].SetID(id);
                mrcTemplates[numTemplate].SetLevel(lvl);
                mrcTemplates[numTemplate].SetClass(cls);
                mrcTemplates[numTemplate].SetStar(csData.Inst.GetStar(cls));

                int wT = csData.Inst.GetInt(csWords.WEAPON_SPRITE + id);
                int wL = csData.Inst.GetInt(csWords.WEAPON_LEVEL + id);
                mrcTemplates[numTemplate].SetWeaponSprite(wT);
                mrcTemplates[numTemplate].SetWeaponLevel(wL);
                mrcTemplates[numTemplate].SetWeaponStar(csData.Inst.GetWeaponStar(wT));
                // Equipment ids are passed in ring, necklace, second ring, medal, potion order; a
                // stored 0 means the slot is empty.
                mrcTemplates[numTemplate].SetEquipmentStat(
                    csData.Inst.GetInt(csWords.RING + id),
                    csData.Inst.GetInt(csWords.NECKLACE + id),
                    csData.Inst.GetInt(csWords.RING2 + id),
                    csData.Inst.GetInt(csWords.MEDAL + id),
                    csData.Inst.GetInt(csWords.POTION + id));

                mrcTemplates[numTemplate].SetTraits();
                mrcTemplates[numTemplate].SetWeaponStat(
                    csData.Inst.GetFloat(csWords.WEAPON_ATK + id),
                    csData.Inst.GetFloat(csWords.WEAPON_DEF + id));
                // Stats are passed in hp, atk, def, lck order; weapon stats were set just above.
                mrcTemplates[numTemplate].SetCharaStat(
                    csData.Inst.GetFloat(csWords.HP + id),
                    csData.Inst.GetFloat(csWords.ATK + id),
                    csData.Inst.GetFloat(csWords.DEF + id),
                    csData.Inst.GetFloat(csWords.LCK + id));

                mrcTemplates[numTemplate].SetDisplay();
                mrcTemplates[numTemplate].gameObject.SetActive(true);
                numTemplate++;
                locationY -= 75f;
            }
        }
    }

    /// <summary>
    /// Caches the clicked template, hides every weapon-trait reset button and the confirm button,
    /// and fills the detail panel from the template. Trait text and equipment icons are read
    /// directly from csData by the merc id. It also switches the lobby UI state to MERC_VIEW and
    /// reports that view to analytics.
    /// </summary>
    public void Select(csMercTemplate csmt)
    {
        casheMrcTmplt = csmt;
        for (int i = 0; i < resetBtns.Length; i++)
        {
            resetBtns[i].SetActive(false);
        }
        resetBtn.SetActive(false);

        charaInfoBox.SetActive(true);
        SetLevel(csmt.GetLevel());

        SetClass(csmt.GetClass());

        SetStar(csmt.GetStar());

        SetWeaponSprite(csmt.GetWeaponSprite());

        SetWeaponLevel(csmt.GetWeaponLevel());

        SetWeaponStar(csmt.GetWeaponStar());

        // The array holds hp, atk, def, lck, weapon atk and weapon def, in that order.
        float[] trueMrcStats = casheMrcTmplt.GetDisplayedStats();
        SetStat(trueMrcStats[0], trueMrcStats[1], trueMrcStats[2], trueMrcStats[3], trueMrcStats[4], trueMrcStats[5]);

        SetUnitCost(csmt.GetLevel());

        SetWeaponCost(csmt.GetWeaponLevel());

        csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.MERC_VIEW;
        SA_Singleton<AndroidGoogleAnalytics>.instance.SendView(csLobbyManager.Inst.uiState.ToString());

        // Traits are stored as one slash-separated string. An empty stored string splits into a
        // single empty element, which goes straight to SetTraitString and clears the labels; any
        // other string is first turned into display text.
        string traitStr = csData.Inst.GetString(csWords.TRAIT + csmt.GetID());
        string[] strs = traitStr.Split('/');
        if (strs[0] == string.Empty)
        {
            SetTraitString(strs);
        }
        else
        {
            strs = csData.Inst.GetTraitString(strs);
            SetTraitString(strs);
        }

        traitStr = csData.Inst.GetString(csWords.WEAPON_TRAIT + csmt.GetID());
        strs = traitStr.Split('/');
        if (strs[0] == string.Empty)
        {
            SetWeaponTraitString(strs);
        }
        else
        {
            for (int i = 0; i < strs.Length; i++)
            {
                // Only weapon traits whose stored value is one of these twelve values get a reset
                // button. The button for the trait at position i is resetBtns[i - 3], which
                // matches the resetCode + 3 offset that ResetedSkill writes to.
                if (strs[i] == "40" || strs[i] == "50" || strs[i] == "59" || strs[i] == "60"
                    || strs[i] == "69" || strs[i] == "70" || strs[i] == "78" || strs[i] == "79"
                    || strs[i] == "80" || strs[i] == "88" || strs[i] == "89" || strs[i] == "90")
                {
                    resetBtns[i - 3].SetActive(true);
                }
            }
            strs = csData.Inst.GetWeaponTraitString(strs);
            SetWeaponTraitString(strs);
        }

        int eqp = csData.Inst.GetInt(csWords.RING + csmt.GetID());
        // A stored 0 shows the "empty" sprite; any other id is appended to csWords.itmStr to form
        // the sprite name.
        ringSpr.spriteName = (eqp == 0) ? "empty" : csWords.itmStr + eqp;
        eqp = csData.Inst.GetInt(csWords.NECKLACE + csmt.GetID());
        neckSpr.spriteName = (eqp == 0) ? "empty" : csWords.itmStr + eqp;
        eqp = csData.Inst.GetInt(csWords.MEDAL + csmt.GetID());
        medalSpr.spriteName = (eqp == 0) ? "empty" : csWords.itmStr + eqp;
        eqp = csData.Inst.GetInt(csWords.POTION + csmt.GetID());
        potiSpr.spriteName = (eqp == 0) ? "empty" : csWords.itmStr + eqp;
        eqp = csData.Inst.GetInt(csWords.RING2 + csmt.GetID());
        ring2Spr.spriteName = (eqp == 0) ? "empty" : csWords.itmStr + eqp;

        // Keeps the stance toggle icon in step with the window's current side. It shows the weapon
        // sprite while the window sits near x = 0 and the class icon once StanceChangeBtn has
        // moved it to -1500.
        if (windowTf.localPosition.x > -1000)
        {
            stanceSpr.spriteName = weaponSpr.spriteName;
        }
        else
        {
            stanceSpr.spriteName = iconSpr.spriteName;
        }
    }

    /// <summary>
    /// Hires a new merc into the lowest free id, charging 500 gold for each merc already hired. It
    /// saves starting stats, clears any data left over from an earlier holder of that id, and adds
    /// a clickable row at the bottom of the list.
    /// </summary>
    public void HireBtn()
    {
        int num = 0;
        for (int i = 1; i <= csData.Inst.MaxChar; i++)
        {
            if (csData.Inst.GetInt(csWords.TRUE_ID + i) == 1)
            {
                num++;
            }
        }
        // The hire is refused once every id from 1 to MaxChar is taken; this also ensures the
        // free-id search below finds a slot.
        if (num >= csData.Inst.MaxChar) return; //Max check

        // The price is the current count times 500; with 3 mercs hired, the fourth costs 1500
        // gold.
        if (csData.Inst.Gold < num * 500) //gold check
        {
            csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_GOLD);
            return;
        }

        csData.Inst.Gold -= (num * 500); //gold move
        switch (Linguist.instance.currentLanguage)
        {
            case LanguageUID.KOREAN:
                // The label now shows the price of the next hire, (num + 1) * 500, or MAX when the
                // count after this hire reaches the cap.
                csLobbyManager.Inst.addUnitGoldLbl.text = (num + 1 >= csData.Inst.MaxChar) ? "MAX" : "고용 [ffff00]" + ((num + 1) * 500).ToString("0") + "[-]";
                break;
            case LanguageUID.ENGLISH:
                csLobbyManager.Inst.addUnitGoldLbl.text = (num + 1 >= csData.Inst.MaxChar) ? "MAX" : "hire [ffff00]" + ((num + 1) * 500).ToString("0") + "[-]";
                break;
        }
        csLobbyManager.Inst.GoldUpdate();
        csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);

        // The new row goes below the existing ones: with 4 templates, y = 180 - 300 = -120.
        float locationY = 180f;
        // Uses the template count rather than the hired count, so the row lands directly below the
        // last row already in the list.
        locationY -= mrcTemplates.Count * 75;

        Transform posMercTmpTf = csObjectPool.Inst.GetObj(1);
        posMercTmpTf.parent = charaInMrcBx;
        posMercTmpTf.localPosition = new Vector2(0, locationY);
        posMercTmpTf.localScale = Vector3.one;

        csMercTemplate csmt = posMercTmpTf.GetComponent<csMercTemplate>();
        mrcTemplates.Add(csmt);
        // Takes the first id whose TRUE_ID is 0. The check at the top guarantees that such an id
        // exists.
        int id = 0;
        for (int i = 1; i <= csData.Inst.MaxChar; i++)
        {
            if (csData.Inst.GetInt(csWords.TRUE_ID + i) == 0)
            {
                id = i;
                break;
            }
        }

        csmt.SetID(id);
        csmt.SetLevel(1);
        csmt.SetClass(0);
        csmt.SetStar(0);

        // The integer overload of Random.Range excludes its maximum, so the weapon sprite is 1 to
        // 10.
        csmt.SetWeaponSprite(Random.Range(1, 11));
        csmt.SetWeaponLevel(1);
        csmt.SetWeaponStar(1);
        csmt.SetEquipmentStat(0, 0, 0, 0, 0);

        csmt.SetTraits();
        csmt.SetWeaponStat(5, 1);
        csmt.SetCharaStat(55, 10, 3, 5);

        csmt.SetDisplay();

        csData.Inst.Set(csWords.TRUE_ID + id, 1);
        csData.Inst.Set(csWords.CLASS + id, 0);
        csData.Inst.Set(csWords.LEVEL + id, 1);
        csData.Inst.Set(csWords.HP + id, 55f);
        csData.Inst.Set(csWords.ATK + id, 10f);
        csData.Inst.Set(csWords.DEF + id, 3f);
        csData.Inst.Set(csWords.LCK + id, 5f);

        csData.Inst.Set(csWords.WEAPON_SPRITE + id, csmt.GetWeaponSprite());
        csData.Inst.Set(csWords.WEAPON_LEVEL + id, 1);
        csData.Inst.Set(csWords.WEAPON_ATK + id, 5f);
        csData.Inst.Set(csWords.WEAPON_DEF + id, 1f);

        // These Delete calls remove traits and equipment stored for a merc that held this id
        // before, so the new merc starts with none.
        csData.Inst.Delete(csWords.TRAIT + id);
        csData.Inst.Delete(csWords.WEAPON_TRAIT + id);
        csData.Inst.Delete(csWords.RING + id);
        csData.Inst.Delete(csWords.NECKLACE + id);
        csData.Inst.Delete(csWords.RING2 + id);
        csData.Inst.Delete(csWords.MEDAL + id);
        csData.Inst.Delete(csWords.POTION + id);
        csmt.gameObject.SetActive(true);

        UIButton uibtn = posMercTmpTf.GetComponent<UIButton>();
        EventDelegate ed = new EventDelegate(this, "Select");
        EventDelegate.Parameter para = new EventDelegate.Parameter();
        para.obj = csmt;
        para.expectedType = typeof(csMercTemplate);
        ed.parameters[0] = para;
        EventDelegate.Add(uibtn.onClick, ed);
    }

    /// <summary>
    /// Opens the fire confirmation object only when more than two mercs are hired, so the roster
    /// never drops below two.
    /// </summary>
    public void FireBtn(GameObject go)
    {
        int num = 0;
        for (int i = 1; i <= csData.Inst.MaxChar; i++)
        {
            if (csData.Inst.GetInt(csWords.TRUE_ID + i) == 1)
            {
                num++;
            }
        }
        if (num <= 2) return; //min check
        if (!go.activeSelf)
        {
            go.SetActive(true);
        }
    }

    /// <summary>
    /// Fires the selected merc after confirmation, repeating the minimum-of-two check. It frees the
    /// id, returns some equipment to the inventory, re-stacks the remaining rows and removes the
    /// merc from any of the six location slots. It then closes the panel and clears the selection.
    /// </summary>
    public void FireYes()
    {
        int num = 0;
        for (int i = 1; i <= csData.Inst.MaxChar; i++)
        {
            if (csData.Inst.GetInt(csWords.TRUE_ID + i) == 1)
            {
                num++;
            }
        }
        if (num <= 2) return;

        switch (Linguist.instance.currentLanguage)
        {
            case LanguageUID.KOREAN:
                // After firing there will be num - 1 mercs, so that count times 500 is the price
                // of the next hire.
                csLobbyManager.Inst.addUnitGoldLbl.text = "고용 [ffff00]" + ((num - 1) * 500).ToString("0") + "[-]";
                break;
            case LanguageUID.ENGLISH:
                csLobbyManager.Inst.addUnitGoldLbl.text = "hire [ffff00]" + ((num - 1) * 500).ToString("0") + "[-]";
                break;
        }

        int id = casheMrcTmplt.GetID();
        // Deleting the TRUE_ID key frees the id, so HireBtn can reuse it.
        csData.Inst.Delete(csWords.TRUE_ID + id);
        int quant = 0;

        // Each equipped ring, necklace or medal adds one back to that item's stored quantity.
        int eqp = csData.Inst.GetInt(csWords.RING + id);
        if (eqp != 0)
        {
            quant = csData.Inst.GetInt(csWords.ITEM_QUANT + eqp);
            quant++;
            csData.Inst.Set(csWords.ITEM_QUANT + eqp, quant);
        }
        eqp = csData.Inst.GetInt(csWords.NECKLACE + id);
        if (eqp != 0)
        {
            quant = csData.Inst.GetInt(csWords.ITEM_QUANT + eqp);
            quant++;
            csData.Inst.Set(csWords.ITEM_QUANT + eqp, quant);
        }
        eqp = csData.Inst.GetInt(csWords.MEDAL + id);
        if (eqp != 0)
        {
            quant = csData.Inst.GetInt(csWords.ITEM_QUANT + eqp);
            quant++;
            csData.Inst.Set(csWords.ITEM_QUANT + eqp, quant);
        }

        mrcTemplates.Remove(casheMrcTmplt);
        casheMrcTmplt.gameObject.SetActive(false);

        // Rows are re-stacked from 180 in 75-unit steps so no gap is left where the fired row was.
        float locationY = 180f;
        for (int i = 0; i < mrcTemplates.Count; i++)
        {
            mrcTemplates[i].MrcTf.localPosition = new Vector2(0, locationY);
            locationY -= 75f;
        }

        // Scans location slots 0 to 5 and deletes any slot that holds the fired merc's id.
        for (int i = 0; i < 6; i++)
        {
            int inLctMrc = csData.Inst.GetInt(csWords.LOCATION + i);
            if (id == inLctMrc)
            {
                csData.Inst.Delete(csWords.LOCATION + i);
                continue;
            }
        }

        // The first active object tagged "Player" is hidden, if one is found.
        GameObject go = GameObject.FindWithTag("Player");
        if (go) go.SetActive(false);

        CloseCharaInfo();

        csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.MERC;
        SA_Singleton<AndroidGoogleAnalytics>.instance.SendView(csLobbyManager.Inst.uiState.ToString());

        casheMrcTmplt = null;
    }

    public void SetRabbitFoot(bool boolean)
    {
        rabbitFoot = boolean;
    }

    /// <summary>
    /// Handles the level-up button for the selected merc and takes one of four paths. At MaxULevel
    /// + 10 nothing happens. At MaxULevel or above, it opens the king-maker when no king exists
    /// yet, or else levels up only a class -1 merc. Below MaxULevel it opens the transformer once
    /// IsPromotable allows it, or otherwise buys one level with gold.
    /// </summary>
    public void Promote()
    {
        // This quantity is read up front because both level-up paths later write num - 1 back when
        // rabbitFoot is set.
        int num = csData.Inst.GetInt(csWords.ITEM_QUANT + 150);
        if (rabbitFoot && num <= 0)
        {
            csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_RABBITFOOT);
            return;
        }

        if (casheMrcTmplt.GetLevel() >= csData.Inst.MaxULevel + 10) return;

        // Mercs at MaxULevel or above always return at the end of this block and never reach the
        // normal promote and level-up code below.
        if (casheMrcTmplt.GetLevel() >= csData.Inst.MaxULevel)
        {
            if (csData.Inst.GetInt(csWords.IS_THERE_KING) == 0) // do not have king
            {
                // The king-maker opens only when item quantities 9 through 17 are each above zero.
                // If any one is missing, the click does nothing and shows no message.
                if (csData.Inst.GetInt(csWords.ITEM_QUANT + 9) > 0 &&
                    csData.Inst.GetInt(csWords.ITEM_QUANT + 10) > 0 &&
                    csData.Inst.GetInt(csWords.ITEM_QUANT + 11) > 0 &&
                    csData.Inst.GetInt(csWords.ITEM_QUANT + 12) > 0 &&
                    csData.Inst.GetInt(csWords.ITEM_QUANT + 13) > 0 &&
                    csData.Inst.GetInt(csWords.ITEM_QUANT + 14) > 0 &&
                    csData.Inst.GetInt(csWords.ITEM_QUANT + 15) > 0 &&
                    csData.Inst.GetInt(csWords.ITEM_QUANT + 16) > 0 &&
                    csData.Inst.GetInt(csWords.ITEM_QUANT + 17) > 0)
                {
                    kingBox.SetUnitSprite(casheMrcTmplt.GetClass());
                    kingBox.PreSetUnit(casheMrcTmplt.GetID(), casheMrcTmplt.GetTrueStats());
                    kingBox.SetActive(true);
                    csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.KINGMAKER;
                    SA_Singleton<AndroidGoogleAnalytics>.instance.SendView(csLobbyManager.Inst.uiState.ToString());
                }
            }
            else
            {
                // Once a king exists, only a class -1 merc can level past MaxULevel, up to the
                // MaxULevel + 10 cap checked above. The steps match the normal level-up below.
                if (casheMrcTmplt.GetClass() == -1)
                {
                    int id = casheMrcTmplt.GetID();
                    int lvl = casheMrcTmplt.GetLevel();
                    int cost = csData.Inst.GetUnitLevelUpCost(lvl);

                    float[] stats = casheMrcTmplt.GetTrueStats();
                    if (csData.Inst.Gold < cost)
                    {
                        csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_GOLD);
                        return;
                    }

                    csData.Inst.Gold -= cost;
                    csLobbyManager.Inst.GoldUpdate();
                    csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);
                    ++lvl;
                    casheMrcTmplt.SetLevel(lvl);
                    SetLevel(lvl);
                    SetUnitCost(lvl);
                    csData.Inst.Set(csWords.LEVEL + id, lvl);
                    // Each Increment call adds to the stored stat and also writes its bad, good or
                    // perfect label. The order hp, atk, def matches result label indexes 0, 1 and
                    // 2.
                    stats[0] += HPIncrement();
                    stats[1] += ATIncremnet();
                    stats[2] += DFIncremnet();
                    if (rabbitFoot)
                    {
                        num--;
                        
                        csData.Inst.Set(csWords.ITEM_QUANT + 150, num);
                    }
                    csData.Inst.Set(csWords.HP + id, stats[0]);
                    csData.Inst.Set(csWords.ATK + id, stats[1]);
                    csData.Inst.Set(csWords.DEF + id, stats[2]);
                    casheMrcTmplt.SetCharaStat(stats[0], stats[1], stats[2], stats[3]);
                    casheMrcTmplt.SetDisplay();
                    stats = casheMrcTmplt.GetDisplayedStats();
                    SetStat(stats[0], stats[1], stats[2], stats[3], stats[4], stats[5]);

                    // Starting it by name lets ResultLblStoper stop an earlier hide timer, so the
                    // labels clear one second after the most recent level-up.
                    StartCoroutine("ResultLblStoper");
                }
            }
            return;
        }

        int idd = casheMrcTmplt.GetID();

        float[] trueMrcStats = casheMrcTmplt.GetTrueStats();

        if (IsPromotable())
        {
            int cls = casheMrcTmplt.GetClass();
            int star = csData.Inst.GetStar(cls);

            // A negative star from GetStar makes the transformer use the merc's own stored
            // CHARA_STAR value; otherwise the class's star is used. Both paths open the
            // transformer in the same way.
            if (star < 0)
            {
                star = csData.Inst.GetInt(csWords.CHARA_STAR + idd);
                transformerBox.PreSetUnit(idd, star, trueMrcStats);
                transformerBox.SetState(-1);
                transformerBox.SetUnitSprite(cls, -1);
                transformerBox.SetValue(csData.Inst.GetUnitValue(star));
                transformerBox.SetActive(true);
                csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.TRANSFORM;
                SA_Singleton<AndroidGoogleAnalytics>.instance.SendView(csLobbyManager.Inst.uiState.ToString());
            }
            else
            {
                transformerBox.PreSetUnit(idd, star, trueMrcStats);
                transformerBox.SetState(-1);
                transformerBox.SetUnitSprite(cls, -1);
                transformerBox.SetValue(csData.Inst.GetUnitValue(star));
                transformerBox.SetActive(true);
                csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.TRANSFORM;
                SA_Singleton<AndroidGoogleAnalytics>.instance.SendView(csLobbyManager.Inst.uiState.ToString());
            }
        }
        else
        {
            int lvl = casheMrcTmplt.GetLevel();
            int cost = csData.Inst.GetUnitLevelUpCost(lvl);

            if (csData.Inst.Gold < cost)
            {
                csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_GOLD);
                return;
            }

            // Gold is deducted, shown and saved before the level change, and the new level is
            // saved right away under LEVEL plus the id.
            csData.Inst.Gold -= cost;
            csLobbyManager.Inst.GoldUpdate();
            csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);
            ++lvl;
            casheMrcTmplt.SetLevel(lvl);
            SetLevel(lvl);
            SetUnitCost(lvl);
            csData.Inst.Set(csWords.LEVEL + idd, lvl);
            trueMrcStats[0] += HPIncrement();
            trueMrcStats[1] += ATIncremnet();
            trueMrcStats[2] += DFIncremnet();
            if (rabbitFoot)
            {
                num--;
                csData.Inst.Set(csWords.ITEM_QUANT + 150, num);
            }
            csData.Inst.Set(csWords.HP + idd, trueMrcStats[0]);
            csData.Inst.Set(csWords.ATK + idd, trueMrcStats[1]);
            csData.Inst.Set(csWords.DEF + idd, trueMrcStats[2]);
            // Luck (index 3) is not changed by a level-up. The panel is then refreshed from the
            // template's displayed stats rather than the raw ones.
            casheMrcTmplt.SetCharaStat(trueMrcStats[0], trueMrcStats[1], trueMrcStats[2], trueMrcStats[3]);
            casheMrcTmplt.SetDisplay();
            trueMrcStats = casheMrcTmplt.GetDisplayedStats();
            SetStat(trueMrcStats[0], trueMrcStats[1], trueMrcStats[2], trueMrcStats[3], trueMrcStats[4], trueMrcStats[5]);

            StartCoroutine("ResultLblStoper");
        }
    }

    /// <summary>
    /// Index 0, 1 or 2 selects the hp, atk or def result label.
    /// </summary>
    public void SetResultLabel(int num, Color clr, string str)
    {
        rltLbls[num].color = clr;
        rltLbls[num].text = str;
    }

    /// <summary>
    /// Returns the hp gain for one level-up. With rabbitFoot it is always 22. Otherwise a roll
    /// below 0.3 gives 18, below 0.95 gives 20, and the rest gives 22, which is about a 30/65/5
    /// percent split. ATIncremnet (2/3/4) and DFIncremnet (1/2/3) use the same thresholds.
    /// </summary>
    int HPIncrement()
    {
        if (rabbitFoot)
        {
            SetResultLabel(0, Color.yellow, "perfect");
            return 22;
        }

        float rate = Random.Range(0f, 1f);
        if (rate < 0.3f)
        {
            SetResultLabel(0, Color.red, "bad");
            return 18;
        }
        else if (rate < 0.95f)
        {
            SetResultLabel(0, Color.green, "good");
            return 20;
        }
        SetResultLabel(0, Color.yellow, "perfect");
        return 22;
    }

    int ATIncremnet()
    {
        if (rabbitFoot)
        {
            SetResultLabel(1, Color.yellow, "perfect");
            return 4;
        }

        float rate = Random.Range(0f, 1f);
        if (rate < 0.3f)
        {
            SetResultLabel(1, Color.red, "bad");
            return 2;
        }
        else if (rate < 0.95f)
        {
            SetResultLabel(1, Color.green, "good");
            return 3;
        }
        SetResultLabel(1, Color.yellow, "perfect");
        return 4;
    }

    int DFIncremnet()
    {
        if (rabbitFoot)
        {
            SetResultLabel(2, Color.yellow, "perfect");
            return 3;
        }

        float rate = Random.Range(0f, 1f);
        if (rate < 0.3f)
        {
            SetResultLabel(2, Color.red, "bad");
            return 1;
        }
        else if (rate < 0.95f)
        {
            SetResultLabel(2, Color.green, "good");
            return 2;
        }
        SetResultLabel(2, Color.yellow, "perfect");
        return 3;
    }

    /// <summary>
    /// Stops any pending hide, waits until the end of the frame, then starts a fresh one-second
    /// hide. Quick repeated level-ups therefore do not clear labels that were just written.
    /// </summary>
    IEnumerator ResultLblStoper()
    {
        StopCoroutine("ResultLblHider");
        yield return new WaitForEndOfFrame();
        StartCoroutine("ResultLblHider");
    }
    /// <summary>
    /// Clears every result label after one second.
    /// </summary>
    IEnumerator ResultLblHider()
    {
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < rltLbls.Length; i++)
        {
            rltLbls[i].text = string.Empty;
        }
    }

    /// <summary>
    /// A merc with 0 stars can promote from level 5; a merc with s stars needs level s * 10, so 2
    /// stars needs level 20.
    /// </summary>
    bool IsPromotable()
    {
        int star = casheMrcTmplt.GetStar();
        if (star == 0)
        {
            if (casheMrcTmplt.GetLevel() < 5) return false;
        }
        else
        {
            if (casheMrcTmplt.GetLevel() < (star * 10)) return false;
        }
        return true;
    }

    public void CloseCharaInfo()
    {
        charaInfoBox.gameObject.SetActive(false);
    }

    //Display Content From Here
    public void SetLevel(int lvl)
    {
        lvLbl.text = csWords.lvStr + lvl;
    }

    public void SetClass(int cls)
    {
        iconSpr.spriteName = csWords.clsStr + cls;
    }

    /// <summary>
    /// Values 0 to 5 light that many of the first five star objects. Any other value, including a
    /// negative one, lights all five. The stars array must hold at least five entries.
    /// </summary>
    public void SetStar(int star)
    {
        switch (star)
        {
            case 0:
                StarActivator(false, false, false, false, false);
                break;
            case 1:
                StarActivator(true, false, false, false, false);
                break;
            case 2:
                StarActivator(true, true, false, false, false);
                break;
            case 3:
                StarActivator(true, true, true, false, false);
                break;
            case 4:
                StarActivator(true, true, true, true, false);
                break;
            case 5:
                StarActivator(true, true, true, true, true);
                break;
            default:
                StarActivator(true, true, true, true, true);
                break;
        }
    }

    void StarActivator(bool bool0, bool bool1, bool bool2, bool bool3, bool bool4)
    {
        stars[0].SetActive(bool0);
        stars[1].SetActive(bool1);
        stars[2].SetActive(bool2);
        stars[3].SetActive(bool3);
        stars[4].SetActive(bool4);
    }

    public void SetWeaponSprite(int w)
    {
        weaponSpr.spriteName = csWords.wpnStr + w;
    }

    public void SetWeaponLevel(int l)
    {
        wpLvlLbl.text = csWords.lvStr + l.ToString();
    }

    public void SetWeaponStar(int w)
    {
        wpStarLbl.text = w.ToString();
    }

    /// <summary>
    /// Writes the six stat labels with a yellow name tag and the value rounded to a whole number.
    /// English is used for LanguageUID.ENGLISH and Korean for every other language.
    /// </summary>
    public void SetStat(float hp, float at, float df, float lk, float wpat, float wpdf)
    {
        string str = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "[FFFF00]hp[-] : " + hp.ToString("0") : "[FFFF00]체력[-] : " + hp.ToString("0");
        hpLbl.text = str;
        str = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "[FFFF00]atk[-] : " + at.ToString("0") : "[FFFF00]공격[-] : " + at.ToString("0");
        atkLbl.text = str;
        str = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "[FFFF00]def[-] : " + df.ToString("0") : "[FFFF00]방어[-] : " + df.ToString("0");
        defLbl.text = str;
        str = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "[FFFF00]lck[-] : " + lk.ToString("0") : "[FFFF00]행운[-] : " + lk.ToString("0");
        lckLbl.text = str;
        str = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "[FFFF00]atk[-] : " + wpat.ToString("0") : "[FFFF00]공격[-] : " + wpat.ToString("0");
        wpAtkLbl.text = str;
        str = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "[FFFF00]def[-] : " + wpdf.ToString("0") : "[FFFF00]방어[-] : " + wpdf.ToString("0");
        wpDefLbl.text = str;
    }

    /// <summary>
    /// Shows "max" at a merc's level cap: MaxULevel for ordinary classes, or MaxULevel + 10 for
    /// class -1. The price shown comes from the selected template's own level, not from lv.
    /// </summary>
    public void SetUnitCost(int lv)
    {
        if (lv == csData.Inst.MaxULevel && casheMrcTmplt.GetClass() != -1)
        {
            ugoldLbl.text = "max";
            return;
        }
        else if (lv == csData.Inst.MaxULevel + 10 && casheMrcTmplt.GetClass() == -1)
        {
            ugoldLbl.text = "max";
            return;
        }
        int cost = csData.Inst.GetUnitLevelUpCost(casheMrcTmplt.GetLevel());
        ugoldLbl.text = cost.ToString("0") + csWords.gdStr;
    }

    /// <summary>
    /// Weapon level 99 shows "max"; any other level shows the gold cost of the next weapon upgrade.
    /// </summary>
    public void SetWeaponCost(int lv)
    {
        if (lv == 99)
        {
            wpgoldLbl.text = "max";
            return;
        }

        int cost = csData.Inst.GetWeaponLevelUpCost(lv);
        wpgoldLbl.text = cost.ToString("0") + csWords.gdStr;
    }

    /// <summary>
    /// Fills the labels in order with the strings upper-cased and blanks any label past the end of
    /// the array. Extra strings beyond the label count are ignored.
    /// </summary>
    public void SetTraitString(string[] strs)
    {
        for (int i = 0; i < traitLbls.Length; i++)
        {
            if (i < strs.Length)
                traitLbls[i].text = strs[i].ToUpper();
            else
                traitLbls[i].text = string.Empty;
        }
    }

    public void SetWeaponTraitString(string[] strs)
    {
        for (int i = 0; i < wpnTraitLbls.Length; i++)
        {
            if (i < strs.Length)
                wpnTraitLbls[i].text = strs[i].ToUpper();
            else
                wpnTraitLbls[i].text = string.Empty;
        }
    }

    /// <summary>
    /// Toggles the detail window between x = 0 and x = -1500 with a half-second spring tween. The 0
    /// side is read as anything greater than -1000, so a window caught mid-tween counts as
    /// whichever side it has not yet passed.
    /// </summary>
    public void StanceChangeBtn()
    {
        if (windowTf.localPosition.x > -1000)
        {
            stanceSpr.spriteName = iconSpr.spriteName;
            LeanTween.moveLocalX(windowTf.gameObject, -1500f, 0.5f).setEase(LeanTweenType.easeSpring);
        }
        else
        {
            stanceSpr.spriteName = weaponSpr.spriteName;
            LeanTween.moveLocalX(windowTf.gameObject, 0f, 0.5f).setEase(LeanTweenType.easeSpring);
        }

    }

    public void SetCashe(csMercTemplate csmt)
    {
        casheMrcTmplt = csmt;
    }

    public void ResetCancel()
    {
        resetBtn.SetActive(false);
        resetCode = -1;
    }

    /// <summary>
    /// The button's GameObject name must parse as an integer, or int.Parse throws and no reset is
    /// armed.
    /// </summary>
    public void ReadyToResetSkill(GameObject go)
    {
        resetCode = int.Parse(go.name);
        resetBtn.SetActive(true);
    }

    /// <summary>
    /// Resets isConnect, asks the Tapjoy wrapper for the gem balance and shows a preloader, then
    /// polls for the answer in ResetingSkill.
    /// </summary>
    public void ResetSkill()
    {
        csTapjoy.Inst.isConnect = 0;
        csTapjoy.Inst.GetCurrencyBalance();
        if (Linguist.instance.currentLanguage == LanguageUID.KOREAN)
        {
            AndroidNativeUtility.ShowPreloader("붉은 보석", "붉은 보석 재고를 확인하고 있습니다.");
        }
        else
        {
            AndroidNativeUtility.ShowPreloader("Red gem", "Checking red gem");
        }
        StartCoroutine("ResetingSkill");
    }

    /// <summary>
    /// Checks isConnect once per frame. A value of 1 runs the reset, and -1 cancels it and shows an
    /// error message; both set isConnect back to 0 and hide the preloader. Any other value keeps
    /// the loop waiting.
    /// </summary>
    IEnumerator ResetingSkill()
    {
        while (true)
        {
            if (csTapjoy.Inst.isConnect == 1)
            {
                csTapjoy.Inst.isConnect = 0;
                AndroidNativeUtility.HidePreloader();
                ResetedSkill();
                break;
            }
            else if (csTapjoy.Inst.isConnect == -1)
            {
                resetCode = -1;
                csTapjoy.Inst.isConnect = 0;
                AndroidNativeUtility.HidePreloader();
                if (Linguist.instance.currentLanguage == LanguageUID.KOREAN)
                {
                    AndroidMessage.Create("붉은 보석", "붉은 보석 재고를 확인할 수 없습니다");
                }
                else
                {
                    AndroidMessage.Create("Red gem", "There is problem cheking red gem");
                }
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Charges 100 gems both locally and through Tapjoy, then rerolls the chosen weapon trait. It
    /// saves the rebuilt trait string, refreshes the labels and disarms the reset.
    /// </summary>
    void ResetedSkill()
    {
        if (csData.Inst.Gem < 100)
        {
            csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_GEM);
            return;
        }

        csData.Inst.Gem -= 100;
        csTapjoy.Inst.SpendCurrency(100);        

        int id = casheMrcTmplt.GetID();
        string traitStr = csData.Inst.GetString(csWords.WEAPON_TRAIT + id);
        string[] strs = traitStr.Split('/');
        // The integer Random.Range excludes its maximum, so resetCode 1 rolls from 41 to 50. Each
        // button therefore covers its own band of ten values.
        int rndNum = Random.Range(10 * (resetCode + 3) + 1, 10 * (resetCode + 4) + 1);

        if (rndNum == 40 || rndNum == 50 || rndNum == 59 || rndNum == 60
            || rndNum == 69 || rndNum == 70 || rndNum == 78 || rndNum == 79
            || rndNum == 80 || rndNum == 88 || rndNum == 89 || rndNum == 90)
        {
            // The button stays visible only if the new value is again one of the twelve values
            // Select treats as resettable.
            resetBtns[resetCode].SetActive(true);
        }
        else
        {
            resetBtns[resetCode].SetActive(false);
        }
        // Button resetCode owns trait position resetCode + 3, the same offset Select uses.
        strs[resetCode + 3] = rndNum.ToString();

        // Rejoins the parts with '/' between them and no trailing separator, so the stored format
        // is the same one Select splits.
        traitStr = string.Empty;
        for (int i = 0; i < strs.Length; i++)
        {
            if (i == strs.Length - 1)
            {
                traitStr += strs[i];
                break;
            }
            traitStr += strs[i] + "/";
        }
        csData.Inst.Set(csWords.WEAPON_TRAIT + id, traitStr);
        strs = csData.Inst.GetWeaponTraitString(strs);
        SetWeaponTraitString(strs);

        ResetCancel();
    }
}
