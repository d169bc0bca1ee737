/*
 * Charges the cost of a weapon star upgrade or a unit class promotion and then applies it, working
 * on one selected item per use of the sheet. The caller sets the mode with SetState, sets the
 * sprites with SetWeaponSprite or SetUnitSprite, sets star, stats and slot with PreSetWeapon or
 * PreSetUnit, then passes the cost string to SetValue. Transformer pays the cost in items and
 * gold. GemTransformer first waits for a gem balance reply from csTapjoy, then GemTransformed pays
 * in gems with the best outcome forced. Both paths raise the star, roll traits and stat factors,
 * write them through csData, mirror them into mercSc and its cached template, and close the box.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 무기/유닛 강화 및 초월을 시켜주는 함수를 가진 스크립트.
/// </summary>
public class csTransformer : MonoBehaviour
{
    /// <summary>
    /// SetState's value for a weapon; a unit is -1.
    /// </summary>
    public enum TRANS { WEAPON = 1 }

    /// <summary>
    /// Slot 0 shows the item being upgraded and slot 1 shows its result; the Set*Sprite methods
    /// write both.
    /// </summary>
    [SerializeField]
    UISprite[] objSprs;
    /// <summary>
    /// One label per cost entry, in the same order as the SetValue string; the last label used gets
    /// the gold suffix.
    /// </summary>
    [SerializeField]
    UILabel[] valueLbls;
    /// <summary>
    /// Background per material. SetValue turns these black; Transformer then marks each one green
    /// if owned or red if short.
    /// </summary>
    [SerializeField]
    UISprite[] valueSprs;
    /// <summary>
    /// Shows the gem price, which is picked by the current star and state.
    /// </summary>
    [SerializeField]
    UILabel gemLbl;
    /// <summary>
    /// Root object of the sheet; SetActive toggles it and both upgrade paths hide it when they
    /// finish.
    /// </summary>
    [SerializeField]
    GameObject box;
    public GameObject Box
    {
        get { return box; }
    }

    /// <summary>
    /// Parsed cost from SetValue. Indexes 0–8 are material counts in the same order as the
    /// ITEM_QUANT keys, and index 9 is gold. Transformer reads all ten, so the string needs at
    /// least ten entries.
    /// </summary>
    int[] values;

    /// <summary>
    /// 1 selects the weapon path and -1 the unit path; any other value makes the switches do
    /// nothing.
    /// </summary>
    int state;

    /// <summary>
    /// Current star of the item, set before the upgrade; both paths increment it before the new
    /// value is used.
    /// </summary>
    int star;
    /// <summary>
    /// Slot id used as the suffix of every csData key written for this item.
    /// </summary>
    int trID;
    /// <summary>
    /// Id of the own sprite. The weapon path advances it by 10, and GetClassPromoted reads it as
    /// the current class id.
    /// </summary>
    int sprID;
    int blessedORcurced; // perfect : 1, bad : -1, 그 외 : 랜덤

    /// <summary>
    /// Array passed into PreSet*, which the upgrade multiplies in place. Indexes 0–3 are HP, ATK,
    /// DEF and LCK; 4–5 are weapon ATK and DEF. After the display refresh it is replaced by the
    /// template's displayed stats.
    /// </summary>
    float[] stats;

    /// <summary>
    /// Merc view that receives every visual update and the result labels.
    /// </summary>
    csMercManager mercSc;

    // Use this for initialization
    void Awake()
    {
        mercSc = FindObjectOfType<csMercManager>();
    }

    /// <summary>
    /// 시트 기본 세팅. -1이면 유닛, 1이면 무기.
    /// </summary>
    /// <param name="trans"></param>
    public void SetState(int trans)
    {
        // Compared with the literals 1 and -1 in every switch; TRANS.WEAPON matches the value 1.
        state = trans;
    }

    /// <summary>
    /// 무기의 스프라이트 이름 설정. 인덱스 순서 0이 자신, 1이 대상.
    /// </summary>
    /// <param name="own"></param>
    public void SetWeaponSprite(int own, int target)
    {
        // Keeps the own id so a weapon upgrade can step its sprite forward from here.
        sprID = own;
        objSprs[0].spriteName = csWords.wpnStr + own;
        objSprs[1].spriteName = csWords.wpnStr + target;
    }

    /// <summary>
    /// 유닛의 스프라이트 이름 설정. 인덱스 순서 0이 자신, 1이 대상.
    /// </summary>
    /// <param name="own"></param>
    public void SetUnitSprite(int own, int target)
    {
        sprID = own;
        objSprs[0].spriteName = csWords.clsStr + own;
        // A target of -1 means the unit has no next class to show, so a sprite named "empty" is
        // shown instead.
        objSprs[1].spriteName = target == -1 ? "empty" : csWords.clsStr + target;
    }

    /// <summary>
    /// 필요한 값들 세팅.
    /// </summary>
    /// <param name="str"> 돌, 우드, 해머, 원소석, 고기, 검은보석, 원소보석, 대지보석, 강철보석, 금액 </param>
    public void SetValue(string str)
    {
        // The gem price depends on star, so PreSetWeapon or PreSetUnit must run before this call
        // or the previous item's star is used.
        switch (state)
        {
            case 1:
                gemLbl.text = GemValueForWeapon() + csWords.gemStr;
                break;
            case -1:
                gemLbl.text = GemValueForChara() + csWords.gemStr;
                break;
        }

        // Example: "3,0,2,0,0,0,0,0,0,1500" gives ten values; labels 0–8 show the counts and label
        // 9 shows "1500" plus the gold suffix.
        string[] strs = str.Split(',');
        values = new int[strs.Length];

        // Clears any green or red left over from an earlier Transformer attempt.
        for (int i = 0; i < valueSprs.Length; i++)
        {
            valueSprs[i].color = Color.black;
        }

        // int.Parse throws on a non-numeric entry. The loop also needs valueLbls to be at least as
        // long as the string's entry count.
        for (int i = 0; i < strs.Length; i++)
        {
            values[i] = int.Parse(strs[i]);
            // Only the final entry, the gold cost, gets the currency suffix.
            if (i == strs.Length - 1)
            {
                valueLbls[i].text = strs[i] + csWords.gdStr;
            }
            else
            {
                valueLbls[i].text = strs[i];
            }
        }
    }

    /// <summary>
    /// 활성화.
    /// </summary>
    /// <param name="b"></param>
    public void SetActive(bool b)
    {
        box.SetActive(b);
    }

    /// <summary>
    /// 강화 및 초월 전 세팅. 무기.
    /// </summary>
    /// <param name="ti"></param>
    /// <param name="st"></param>
    /// <param name="stts"></param>
    /// <param name="bl"></param>
    public void PreSetWeapon(int ti, int st, float[] stts, int bl)
    {
        // Keeps the slot, star, stat array and blessing for the later Transformer or
        // GemTransformed call.
        trID = ti;
        star = st;
        // Keeps a reference to the caller's array, so the multiplications later in the upgrade
        // change that array directly.
        stats = stts;
        blessedORcurced = bl;
    }

    /// <summary>
    /// 강화 및 초월 전 세팅. 유닛.
    /// </summary>
    /// <param name="ti"></param>
    /// <param name="st"></param>
    /// <param name="stts"></param>
    public void PreSetUnit(int ti, int st, float[] stts)
    {
        // blessedORcurced is left at its previous value here; the unit path never reads it.
        trID = ti;
        star = st;
        stats = stts;
    }

    /// <summary>
    /// 시트 초기화 후 강화 및 초월.
    /// </summary>
    public void Transformer()
    {
        // Holds the owned count for each material, then the count left after payment.
        int[] modifiedOwnedItems = new int[9]; // 돌, 우드, 해머, 원소석, 고기, 검은보석, 원소보석, 대지보석, 강철보석
        bool isInsuf = false;
        // Checks all nine materials before returning, so every short material turns red, not just
        // the first. The shortage message is sent again for each one.
        for (int i = 0; i < modifiedOwnedItems.Length; i++)
        {
            modifiedOwnedItems[i] = csData.Inst.GetInt(csWords.ITEM_QUANT + i);
            valueSprs[i].color = Color.green;
            if (modifiedOwnedItems[i] < values[i])
            {
                csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_RESOURCE);
                valueSprs[i].color = Color.red;
                isInsuf = true;
            }
        }
        // Nothing has been spent yet, so returning here leaves the inventory unchanged.
        if (isInsuf)
        {
            return;
        }
        // Gold is checked only after every material passes. Either failure happens before any
        // deduction.
        if (csData.Inst.Gold < values[9])
        {
            csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_GOLD);
            return;
        }
        // Writes back the count minus the cost for each of the nine slots, including those whose
        // cost is zero.
        for (int i = 0; i < modifiedOwnedItems.Length; i++)
        {
            modifiedOwnedItems[i] -= values[i];
            csData.Inst.Set(csWords.ITEM_QUANT + i, modifiedOwnedItems[i]);
        }
        // Gold is stored under GOLD after the in-memory total is reduced, and the lobby display is
        // refreshed afterwards.
        csData.Inst.Gold -= values[9];
        csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);

        csLobbyManager.Inst.GoldUpdate();

        switch (state)
        {
            case 1:
                // From here on, star is the new star.
                star++;
                mercSc.SetWeaponStar(star);
                mercSc.CasheMrcTmplt.SetWeaponStar(star);

                // Random.Range with ints excludes its upper bound, so the roll covers ten values
                // that shift with the new star. Example: new star 5 gives 31–40.
                int trait = Random.Range((star - 1) * 10 - 9, (star - 1) * 10 + 1);
                // These rolls enable a reset button chosen by the new star. Example: a new star of
                // 5 rolling 40 enables ResetBtns[0]; a new star of 6 rolling 50 enables
                // ResetBtns[1].
                if (trait == 40 || trait == 50 || trait == 59 || trait == 60 || trait == 69 || trait == 70 || trait == 78 || trait == 79
                    || trait == 80 || trait == 88 || trait == 89 || trait == 90)
                {
                    csMercManager.Inst.ResetBtns[star - 5].SetActive(true);
                }

                // Traits build up as a '/'-joined list under WEAPON_TRAIT; an empty stored string
                // starts the list with the new roll alone.
                string wpnTrts = csData.Inst.GetString(csWords.WEAPON_TRAIT + trID);
                wpnTrts = wpnTrts == string.Empty ? trait.ToString() : wpnTrts + "/" + trait.ToString();
                csData.Inst.Set(csWords.WEAPON_TRAIT + trID, wpnTrts);
                // The full list, old traits plus the new one, is converted into display strings
                // and sent to the view.
                string[] trStr = wpnTrts.Split('/');
                trStr = csData.Inst.GetWeaponTraitString(trStr);

                mercSc.SetWeaponTraitString(trStr);

                // Each star step moves the weapon sprite id forward by 10. Example: 3 becomes 13,
                // which is also saved under WEAPON_SPRITE.
                sprID += 10;

                mercSc.SetWeaponSprite(sprID);
                mercSc.CasheMrcTmplt.SetWeaponSprite(sprID);
                csData.Inst.Set(csWords.WEAPON_SPRITE + trID, sprID);


                // 무기 스텟 재계산.
                stats[4] *= GetWeaponUpgradeChance(blessedORcurced, 4);
                // Weapon ATK and DEF each get their own roll, so one may come out "good" while the
                // other is "perfect". The factor ranges from 1.0 to 1.2, and a stored blessing of
                // 1 or -1 fixes the outcome.
                stats[5] *= GetWeaponUpgradeChance(blessedORcurced, 5);

                // The multiplied base values are stored, not the displayed ones that are read back
                // below.
                csData.Inst.Set(csWords.WEAPON_ATK + trID, stats[4]);
                csData.Inst.Set(csWords.WEAPON_DEF + trID, stats[5]);

                mercSc.CasheMrcTmplt.SetWeaponStat(stats[4], stats[5]);
                mercSc.CasheMrcTmplt.SetDisplay();
                // The template recomputes the totals from the new base stats, and the view shows
                // those totals.
                stats = mercSc.CasheMrcTmplt.GetDisplayedStats();
                mercSc.SetStat(stats[0], stats[1], stats[2], stats[3], stats[4], stats[5]);

                // 재료 선택창 닫기.
                SetActive(false);
                // Records the return to the merc view and sends it as an analytics screen view.
                csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.MERC_VIEW;
                SA_Singleton<AndroidGoogleAnalytics>.instance.SendView(csLobbyManager.Inst.uiState.ToString());

                // Started by name on mercSc, so it runs on the view's object after this box is
                // hidden.
                mercSc.StartCoroutine("ResultLblStoper");

                break;
            case -1:
                // The class is chosen from sprID, so SetUnitSprite must have set the unit's
                // current class first.
                int promtingClass = GetClassPromoted();
                csData.Inst.Set(csWords.CLASS_DISCV + promtingClass, 1);
                csData.Inst.Set(csWords.CLASS + trID, promtingClass);
                csData.Inst.DiscoverSkill(promtingClass);

                mercSc.SetClass(promtingClass);
                mercSc.CasheMrcTmplt.SetClass(promtingClass);

                // The star rises after the class change; the trait roll below uses the new star.
                star++;
                mercSc.SetStar(star);
                mercSc.CasheMrcTmplt.SetStar(star);

                // Promotion puts the unit back to level 1, both in the view and in the save.
                mercSc.SetLevel(1);
                mercSc.CasheMrcTmplt.SetLevel(1);
                csData.Inst.Set(csWords.LEVEL + trID, 1);

                // Sets the merc view's unit cost to 90 after each promotion.
                mercSc.SetUnitCost(90);

                // 엘리트 트레잇이 나오면 트레잇 몫이 없음.
                if (promtingClass < 70)
                {
                    // Covers 35 values that shift with the new star. Example: a new star of 2
                    // gives 36–70.
                    trait = Random.Range(star * 35 - 34, star * 35 + 1);
                    string traits = csData.Inst.GetString(csWords.TRAIT + trID);
                    traits = traits == string.Empty ? trait.ToString() : traits + "/" + trait.ToString();
                    csData.Inst.Set(csWords.TRAIT + trID, traits);
                    trStr = traits.Split('/');
                    trStr = csData.Inst.GetTraitString(trStr);

                    mercSc.SetTraitString(trStr);
                    mercSc.CasheMrcTmplt.SetTraits();
                }

                // Promotion multiplies HP, ATK and DEF by 0.85, 0.9 or 0.95. Each stat rolls
                // separately, with a 25%, 65% or 10% chance for bad, good or perfect.
                stats[0] *= GetPromoteFactorChance(0, false);
                stats[1] *= GetPromoteFactorChance(1, false);
                stats[2] *= GetPromoteFactorChance(2, false);
                // Luck is added to, not multiplied: +3, +4 or +5 on the same odds.
                stats[3] += LCKIncremnet(false);

                csData.Inst.Set(csWords.HP + trID, stats[0]);
                csData.Inst.Set(csWords.ATK + trID, stats[1]);
                csData.Inst.Set(csWords.DEF + trID, stats[2]);
                csData.Inst.Set(csWords.LCK + trID, stats[3]);
                // The new star is saved with the stats so a reload shows the promoted star.
                csData.Inst.Set(csWords.CHARA_STAR + trID, star);

                mercSc.CasheMrcTmplt.SetCharaStat(stats[0], stats[1], stats[2], stats[3]);
                mercSc.CasheMrcTmplt.SetDisplay();
                // From here stats holds the displayed totals, not the stored base values.
                stats = mercSc.CasheMrcTmplt.GetDisplayedStats();
                mercSc.SetStat(stats[0], stats[1], stats[2], stats[3], stats[4], stats[5]);

                // 재료 선택창 닫기.
                SetActive(false);
                csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.MERC_VIEW;
                SA_Singleton<AndroidGoogleAnalytics>.instance.SendView(csLobbyManager.Inst.uiState.ToString());

                mercSc.StartCoroutine("ResultLblStoper");

                break;
        }
    }

    /// <summary>
    /// 보석을 이용한 강화 및 초월.
    /// </summary>
    public void GemTransformer()
    {
        // The flag is cleared before the balance request so that GemTransforming reacts only to
        // the reply to this request.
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

        // Started by name, so it can be found again by that name.
        StartCoroutine("GemTransforming");
    }

    /// <summary>
    /// Polls once per frame until csTapjoy sets isConnect to 1, which goes on to the gem upgrade,
    /// or to -1, which shows an error. Each outcome resets the flag and hides the preloader. With
    /// no reply, the loop keeps running.
    /// </summary>
    IEnumerator GemTransforming()
    {
        while (true)
        {
            if (csTapjoy.Inst.isConnect == 1)
            {
                csTapjoy.Inst.isConnect = 0;
                AndroidNativeUtility.HidePreloader();
                GemTransformed();
                break;
            }
            else if (csTapjoy.Inst.isConnect == -1)
            {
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
    /// Gem version of Transformer. It costs gems from GemValueFor* and forces the best result: the
    /// weapon factor is 1.2, units get 0.95 stats and +5 luck. Here the unit trait is rolled with
    /// no class check.
    /// </summary>
    public void GemTransformed()
    {
        switch (state)
        {
            case 1:

                int gemValue = GemValueForWeapon();

                // The check uses csData's local gem count, which the Tapjoy balance request is
                // meant to update first.
                if (csData.Inst.Gem < gemValue)
                {
                    csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_GEM);
                    return;
                }
                // Gems are taken from the local count and also spent through csTapjoy, so both
                // stay in step.
                csData.Inst.Gem -= gemValue;
                csTapjoy.Inst.SpendCurrency(gemValue);
                star++;
                mercSc.SetWeaponStar(star);
                mercSc.CasheMrcTmplt.SetWeaponStar(star);

                // Same roll and reset-button rule as the material path.
                int trait = Random.Range((star - 1) * 10 - 9, (star - 1) * 10 + 1);
                if (trait == 40 || trait == 50 || trait == 59 || trait == 60 || trait == 69 || trait == 70 || trait == 78 || trait == 79
                    || trait == 80 || trait == 88 || trait == 89 || trait == 90)
                {
                    csMercManager.Inst.ResetBtns[star - 5].SetActive(true);
                }

                string wpnTrts = csData.Inst.GetString(csWords.WEAPON_TRAIT + trID);
                wpnTrts = wpnTrts == string.Empty ? trait.ToString() : wpnTrts + "/" + trait.ToString();
                csData.Inst.Set(csWords.WEAPON_TRAIT + trID, wpnTrts);
                string[] trStr = wpnTrts.Split('/');
                trStr = csData.Inst.GetWeaponTraitString(trStr);

                mercSc.SetWeaponTraitString(trStr);

                sprID += 10;

                mercSc.SetWeaponSprite(sprID);
                mercSc.CasheMrcTmplt.SetWeaponSprite(sprID);
                csData.Inst.Set(csWords.WEAPON_SPRITE + trID, sprID);


                // 무기 스텟 재계산.
                stats[4] *= GetWeaponUpgradeChance(1, 4);
                // Passing 1 always gives the "perfect" 1.2 factor and label, whatever the stored
                // blessing.
                stats[5] *= GetWeaponUpgradeChance(1, 5);

                csData.Inst.Set(csWords.WEAPON_ATK + trID, stats[4]);
                csData.Inst.Set(csWords.WEAPON_DEF + trID, stats[5]);

                mercSc.CasheMrcTmplt.SetWeaponStat(stats[4], stats[5]);
                mercSc.CasheMrcTmplt.SetDisplay();
                stats = mercSc.CasheMrcTmplt.GetDisplayedStats();
                mercSc.SetStat(stats[0], stats[1], stats[2], stats[3], stats[4], stats[5]);

                // 재료 선택창 닫기.
                SetActive(false);
                csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.MERC_VIEW;
                SA_Singleton<AndroidGoogleAnalytics>.instance.SendView(csLobbyManager.Inst.uiState.ToString());
                mercSc.StartCoroutine("ResultLblStoper");

                break;
            case -1:
                // gemValue and trait are declared in the weapon section but live in the whole
                // switch block, so they are reused here.
                gemValue = GemValueForChara();

                if (csData.Inst.Gem < gemValue)
                {
                    csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_GEM);
                    return;
                }
                csData.Inst.Gem -= gemValue;
                csTapjoy.Inst.SpendCurrency(gemValue);
                int promtingClass = GetClassPromoted();
                csData.Inst.Set(csWords.CLASS_DISCV + promtingClass, 1);
                csData.Inst.DiscoverSkill(promtingClass);
                csData.Inst.Set(csWords.CLASS + trID, promtingClass);

                mercSc.SetClass(promtingClass);
                mercSc.CasheMrcTmplt.SetClass(promtingClass);

                star++;
                mercSc.SetStar(star);
                mercSc.CasheMrcTmplt.SetStar(star);

                mercSc.SetLevel(1);
                mercSc.CasheMrcTmplt.SetLevel(1);
                csData.Inst.Set(csWords.LEVEL + trID, 1);

                // Unlike Transformer, this runs for every promoted class, not just those under 70.
                trait = Random.Range(star * 35 - 34, star * 35 + 1);
                string traits = csData.Inst.GetString(csWords.TRAIT + trID);
                traits = traits == string.Empty ? trait.ToString() : traits + "/" + trait.ToString();
                csData.Inst.Set(csWords.TRAIT + trID, traits);
                trStr = traits.Split('/');
                trStr = csData.Inst.GetTraitString(trStr);

                mercSc.SetTraitString(trStr);

                // A bless of true returns 0.95 for each stat without a roll.
                stats[0] *= GetPromoteFactorChance(0, true);
                stats[1] *= GetPromoteFactorChance(1, true);
                stats[2] *= GetPromoteFactorChance(2, true);
                stats[3] += LCKIncremnet(true);

                csData.Inst.Set(csWords.HP + trID, stats[0]);
                csData.Inst.Set(csWords.ATK + trID, stats[1]);
                csData.Inst.Set(csWords.DEF + trID, stats[2]);
                csData.Inst.Set(csWords.LCK + trID, stats[3]);
                csData.Inst.Set(csWords.CHARA_STAR + trID, star);

                mercSc.CasheMrcTmplt.SetTraits();
                mercSc.CasheMrcTmplt.SetCharaStat(stats[0], stats[1], stats[2], stats[3]);
                mercSc.CasheMrcTmplt.SetDisplay();
                stats = mercSc.CasheMrcTmplt.GetDisplayedStats();
                mercSc.SetStat(stats[0], stats[1], stats[2], stats[3], stats[4], stats[5]);

                // 재료 선택창 닫기.
                SetActive(false);
                // The unit cost is set after the box closes here, while Transformer sets it before
                // the trait roll; both set it to 90.
                mercSc.SetUnitCost(90);
                csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.MERC_VIEW;
                SA_Singleton<AndroidGoogleAnalytics>.instance.SendView(csLobbyManager.Inst.uiState.ToString());
                mercSc.StartCoroutine("ResultLblStoper");

                break;
        }
    }

    #region 보석 강화/초월 계산

    /// <summary>
    /// 캐릭터 강화에 필요한 보석 가격
    /// </summary>
    /// <returns></returns>
    int GemValueForChara()
    {
        // The price goes by the unit's current star before the promotion. Stars 6 and above all
        // cost 170.
        switch (star)
        {
            case 0:
                return 10;
            case 1:
                return 30;
            case 2:
                return 50;
            case 3:
                return 70;
            case 4:
                return 110;
            case 5:
                return 130;
            case 6:
                return 170;
            default:
                return 170;
        }
    }

    /// <summary>
    /// 무기 강화에 필요한 보석 가격
    /// </summary>
    /// <returns></returns>
    int GemValueForWeapon()
    {
        // The price goes by the weapon's current star before the upgrade. Stars 0 and 1 both cost
        // 10, and anything above 10 costs 130.
        switch (star)
        {
            case 1:
                return 10;
            case 2:
                return 20;
            case 3:
                return 30;
            case 4:
                return 40;
            case 5:
                return 50;
            case 6:
                return 60;
            case 7:
                return 70;
            case 8:
                return 100;
            case 9:
                return 110;
            case 10:
                return 120;
            case 0:
                return 10;
            default:
                return 130;
        }
    }

    #endregion

    /// <summary>
    /// 승진 시 스탯 배율 확률.
    /// </summary>
    /// <returns> 스탯에 곱할 배율 </returns>
    float GetPromoteFactorChance(int fct, bool bless)
    {
        // Each call also writes its outcome label to row fct, so the labels appear in the same
        // order as the stats are rolled.
        if (bless)
        {
            mercSc.SetResultLabel(fct, Color.yellow, "perfect");
            return 0.95f;
        }
        // The float overload of Random.Range includes both ends, so 1.0 can be drawn and counts as
        // perfect.
        float rate = Random.Range(0f, 1f);

        // 0 up to 0.25 is bad, 0.25 up to 0.9 is good, and the rest is perfect. The variable is
        // then reused to hold the factor.
        if (rate < 0.25f)
        {
            mercSc.SetResultLabel(fct, Color.red, "bad");
            rate = 0.85f;
        }
        else if (rate < 0.9f)
        {
            mercSc.SetResultLabel(fct, Color.green, "good");
            rate = 0.9f;
        }
        else
        {
            mercSc.SetResultLabel(fct, Color.yellow, "perfect");
            rate = 0.95f;
        }

        return rate;
    }

    /// <summary>
    /// Returns the luck bonus and writes the outcome to result row 3, the luck row, using the same
    /// odds as the stat factors.
    /// </summary>
    int LCKIncremnet(bool bless)
    {
        if (bless)
        {
            mercSc.SetResultLabel(3, Color.yellow, "perfect");
            return 5;
        }
        float rate = Random.Range(0f, 1f);

        if (rate < 0.25f)
        {
            mercSc.SetResultLabel(3, Color.red, "bad");
            rate = 3;
        }
        else if (rate < 0.9f)
        {
            mercSc.SetResultLabel(3, Color.green, "good");
            rate = 4;
        }
        else
        {
            mercSc.SetResultLabel(3, Color.yellow, "perfect");
            rate = 5;
        }

        return (int)rate;
    }

    /// <summary>
    /// Maps the current class id in sprID to its next class, picking randomly where there are two
    /// or three choices. Each tier's ids step up by ten, so one promotion moves a class to the next
    /// ten.
    /// </summary>
    int GetClassPromoted()
    {
        // A negative id is returned unchanged, and any id not listed below returns 0.
        int cls = sprID;
        if (cls < 0)
        {
            return cls;
        }
        // With two choices, Random.Range(0, 2) gives 0 or 1, so each branch has an even chance.
        int head = 0;
        if (cls == 0)
        {
            head = Random.Range(0, 2);
            cls = head == 0 ? 10 : 11;
            return cls;
        }
        if (cls == 10)
        {
            head = Random.Range(0, 2);
            cls = head == 0 ? 20 : 21;
            return cls;
        }
        if (cls == 11)
        {
            head = Random.Range(0, 2);
            cls = head == 0 ? 22 : 23;
            return cls;
        }
        // Ids 20–23 have only one next class each. Example: 22 becomes 32.
        if (cls == 20 || cls == 21 || cls == 22 || cls == 23)
        {
            return cls += 10;
        }
        if (cls == 30)
        {
            head = Random.Range(0, 2);
            cls = head == 0 ? 40 : 41;
            return cls;
        }
        if (cls == 31)
        {
            head = Random.Range(0, 2);
            cls = head == 0 ? 42 : 43;
            return cls;
        }
        if (cls == 32)
        {
            head = Random.Range(0, 2);
            cls = head == 0 ? 44 : 45;
            return cls;
        }
        if (cls == 33)
        {
            head = Random.Range(0, 2);
            cls = head == 0 ? 46 : 47;
            return cls;
        }
        if (cls == 40)
        {
            head = Random.Range(0, 2);
            cls = head == 0 ? 50 : 51;
            return cls;
        }
        // The int overload excludes the top, so 41 plus 11–13 gives 52–54. Likewise 42 gives
        // 55–57, 45 gives 62–64 and 46 gives 65–67. Together with the pairs, the fifth tier runs
        // from 50 to 69.
        if (cls == 41)
        {
            head = Random.Range(11, 14);
            return cls += head;
        }
        if (cls == 42)
        {
            head =  Random.Range(13, 16);
            return cls += head;
        }
        if (cls == 43)
        {
            head = Random.Range(0, 2);
            cls = head == 0 ? 58 : 59;
            return cls;
        }
        if (cls == 44)
        {
            head = Random.Range(0, 2);
            cls = head == 0 ? 60 : 61;
            return cls;
        }
        if (cls == 45)
        {
            head = Random.Range(17, 20);
            return cls += head;
        }
        if (cls == 46)
        {
            head = Random.Range(19, 22);
            return cls += head;
        }
        if (cls == 47)
        {
            head = Random.Range(0, 2);
            cls = head == 0 ? 68 : 69;
            return cls;
        }

        // Used for ids above 47 and for those between the listed ones, such as 12 or 24.
        return 0;
    }

    /// <summary>
    /// 무기 강화 확률.
    /// </summary>
    /// <returns></returns>
    float GetWeaponUpgradeChance(int blessedORcurced, int fct)
    {
        // A stored value of 1 forces the 1.2 "perfect" factor with no roll.
        if (blessedORcurced == 1)
        {
            mercSc.SetResultLabel(fct, Color.yellow, "perfect");
            return 1.2f;
        }
        // -1 forces "bad", which leaves the stat unchanged with a factor of 1.
        if (blessedORcurced == -1)
        {
            mercSc.SetResultLabel(fct, Color.red, "bad");
            return 1;
        }
        // Any other value rolls with the same odds as promotion: 25% bad at 1.0, 65% good at 1.1,
        // 10% perfect at 1.2.
        float rate = Random.Range(0f, 1f);

        if (rate < 0.25f)
        {
            mercSc.SetResultLabel(fct, Color.red, "bad");
            rate = 1.0f;
        }
        else if (rate < 0.9f)
        {
            mercSc.SetResultLabel(fct, Color.green, "good");
            rate = 1.10f;
        }
        else
        {
            mercSc.SetResultLabel(fct, Color.yellow, "perfect");
            rate = 1.20f;
        }

        return rate;
    }

}
