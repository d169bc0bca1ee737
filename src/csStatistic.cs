/*
 * Fills a statistics screen from stored counters. SetStatistic reads the saved wave, combo, tap,
 * kill and death values through csData.Inst, derives a success rate and a kill death ratio, and
 * writes eight captions into lbls in the current Linguist language. Before the captions, it calls
 * GetSumChara, which walks a fixed set of entry ids, names each sprite, turns found entries white
 * and counts them, then handles five fixed extra sprites and a final sprite tied to IS_THERE_KING.
 * Both steps write to UI objects assigned in the inspector, so those arrays must be filled before
 * SetStatistic runs.
 */
using UnityEngine;

public class csStatistic : MonoBehaviour
{
    #region
    /// <summary>
    /// Eight captions, filled in the order the SetStatistic switch uses: wave, combo, total taps,
    /// green taps, success rate, kill, death, kill death ratio. With fewer than eight elements, a
    /// handled language throws an index error.
    /// </summary>
    [SerializeField]
    UILabel[] lbls;
    /// <summary>
    /// GetSumChara writes slots 0 to 34 from its id loop, slots 35 to 39 with fixed names, and the
    /// last element separately, so the array needs at least 40 elements.
    /// </summary>
    [SerializeField]
    UISprite[] charaSprs;

    /// <summary>
    /// Cached instance behind Inst; it stays null until the first lookup finds one in the scene.
    /// </summary>
    static csStatistic inst;
    /// <summary>
    /// The scene search runs again whenever the cache is null, which in Unity also holds once the
    /// cached object has been destroyed. With no csStatistic in the scene the getter returns null,
    /// and callers must cope with that.
    /// </summary>
    public static csStatistic Inst
    {
        get
        {
            // instance가 없는 경우에 접근하려 하면 Hierarchy view에서 찾아서 연결해줍니다.
            if (inst == null)
                inst = FindObjectOfType(typeof(csStatistic)) as csStatistic;
            return inst;
        }
    }
    #endregion

    /// <summary>
    /// Rebuilds every caption from stored values on each call, so it can be run again after the
    /// counters change. Languages other than ENGLISH and KOREAN fall through the switch and leave
    /// the captions as they were.
    /// </summary>
    public void SetStatistic()
    {
        // The stored value is shown plus one, so a stored 4 appears as highest wave 5.
        int wav = csData.Inst.GetInt(csWords.INFINITE_WAVE);
        wav = wav + 1;

        int combo = csData.Inst.GetInt(csWords.HIGHEST);
        int totTap = csData.Inst.GetInt(csWords.TOTAL_TAP);
        int succTap = csData.Inst.GetInt(csWords.SUCCESS_TAP);
        int kill = csData.Inst.GetInt(csWords.KILL);
        int death = csData.Inst.GetInt(csWords.DEATH);
        // GetSumChara also renames and recolors the collection sprites, so this call refreshes
        // them whether or not a caption is written below.
        int colChar = GetSumChara();

        // Zero total taps shows 0 %. The "p" format multiplies by 100, so 45 of 60 taps shows as
        // 75.00 %.
        float stRate = totTap > 0 ? (float)succTap / (float)totTap : 0f;

        // Each case writes the same eight labels with the same values; only the caption text
        // differs. The [ffff00] and [-] tags are NGUI color markup, so the caption shows in yellow
        // and the value in the label's own color.
        switch (Linguist.instance.currentLanguage)
        {
            case LanguageUID.ENGLISH:
                // The "0" format prints the integer with no separators or decimals, so 12345 stays
                // 12345.
                lbls[0].text = "[ffff00]highest wave : [-]" + wav.ToString("0");
                lbls[1].text = "[ffff00]highest combo : [-]" + combo.ToString("0");
                lbls[2].text = "[ffff00]total tap count : [-]" + totTap.ToString("0");
                lbls[3].text = "[ffff00]green tap count : [-]" + succTap.ToString("0");
                lbls[4].text = "[ffff00]success rate : [-]" + stRate.ToString("p");
                lbls[5].text = "[ffff00]kill : [-]" + kill.ToString("0");
                lbls[6].text = "[ffff00]death : [-]" + death.ToString("0");
                // Zero deaths count as one, so the ratio shows the kills. The "n" format shows two
                // decimals, so 7 kills and 2 deaths reads 3.50.
                lbls[7].text = "[ffff00]kill death ratio: [-]" + ((float)kill / (float)(death > 0 ? death : 1)).ToString("n");
                break;

            // Keep this case in step with the English one: each index must carry the same
            // statistic in both, or values end up under the wrong caption.
            case LanguageUID.KOREAN:

                lbls[0].text = "[ffff00]가장 높은 웨이브 : [-]" + wav.ToString("0");
                lbls[1].text = "[ffff00]가장 높은 콤보 : [-]" + combo.ToString("0");
                lbls[2].text = "[ffff00]두드린 횟수 : [-]" + totTap.ToString("0");
                lbls[3].text = "[ffff00]성공한 횟수 : [-]" + succTap.ToString("0");
                lbls[4].text = "[ffff00]성공률 : [-]" + stRate.ToString("p");
                lbls[5].text = "[ffff00]킬 : [-]" + kill.ToString("0");
                lbls[6].text = "[ffff00]데스 : [-]" + death.ToString("0");
                lbls[7].text = "[ffff00]킬 데스 비율 : [-]" + ((float)kill / (float)(death > 0 ? death : 1)).ToString("n");
                break;
        }
    }

    /// <summary>
    /// Walks ids 0 to 69, but only the 35 ids named in the switch touch a sprite; the others are
    /// skipped. Returns the count of entries shown white: up to 35 from the loop, plus the
    /// SPECIAL_INVITE amount, plus one when IS_THERE_KING equals 1.
    /// </summary>
    int GetSumChara()
    {
        int num = 0;

        // Ids map to slots in case order: 0 to slot 0, 10 and 11 to 1 and 2, 20 to 3, 22 to 4, 31
        // to 5, 33 to 6, 40 to 47 to slots 7 to 14, and 50 to 69 to slots 15 to 34. Adding an id
        // means adding a case and shifting every later slot.
        for (int i = 0; i < 70; i++)
        {
            switch (i)
            {
                // Id 0 is counted and whitened without a stored check, so the returned count is
                // never below one.
                case 0:
                    charaSprs[0].spriteName = csWords.clsStr + i;
                    charaSprs[0].color = Color.white;
                    num++;
                    break;
                case 10:
                    // Concatenating an int appends its digits, so id 10 gives clsStr followed by
                    // "10".
                    charaSprs[1].spriteName = csWords.clsStr + i;
                    // The key is CLASS_DISCV with the id appended. A stored value of 1 or more
                    // whitens the sprite and counts it, while 0 or less leaves the sprite's color
                    // as it was and adds nothing.
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[1].color = Color.white;
                        num++;
                    }
                    break;
                case 11:
                    charaSprs[2].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[2].color = Color.white;
                        num++;
                    }
                    break;
                case 20:
                    charaSprs[3].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[3].color = Color.white;
                        num++;
                    }
                    break;
                case 22:
                    charaSprs[4].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[4].color = Color.white;
                        num++;
                    }
                    break;
                case 31:
                    charaSprs[5].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[5].color = Color.white;
                        num++;
                    }
                    break;
                case 33:
                    charaSprs[6].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[6].color = Color.white;
                        num++;
                    }
                    break;
                case 40:
                    charaSprs[7].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[7].color = Color.white;
                        num++;
                    }
                    break;
                case 41:
                    charaSprs[8].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[8].color = Color.white;
                        num++;
                    }
                    break;
                case 42:
                    charaSprs[9].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[9].color = Color.white;
                        num++;
                    }
                    break;
                case 43:
                    charaSprs[10].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[10].color = Color.white;
                        num++;
                    }
                    break;
                case 44:
                    charaSprs[11].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[11].color = Color.white;
                        num++;
                    }
                    break;
                case 45:
                    charaSprs[12].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[12].color = Color.white;
                        num++;
                    }
                    break;
                case 46:
                    charaSprs[13].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[13].color = Color.white;
                        num++;
                    }
                    break;
                case 47:
                    charaSprs[14].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[14].color = Color.white;
                        num++;
                    }
                    break;
                case 50:
                    charaSprs[15].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[15].color = Color.white;
                        num++;
                    }
                    break;
                case 51:
                    charaSprs[16].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[16].color = Color.white;
                        num++;
                    }
                    break;
                case 52:
                    charaSprs[17].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[17].color = Color.white;
                        num++;
                    }
                    break;
                case 53:
                    charaSprs[18].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[18].color = Color.white;
                        num++;
                    }
                    break;
                case 54:
                    charaSprs[19].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[19].color = Color.white;
                        num++;
                    }
                    break;
                case 55:
                    charaSprs[20].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[20].color = Color.white;
                        num++;
                    }
                    break;
                case 56:
                    charaSprs[21].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[21].color = Color.white;
                        num++;
                    }
                    break;
                case 57:
                    charaSprs[22].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[22].color = Color.white;
                        num++;
                    }
                    break;
                case 58:
                    charaSprs[23].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[23].color = Color.white;
                        num++;
                    }
                    break;
                case 59:
                    charaSprs[24].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[24].color = Color.white;
                        num++;
                    }
                    break;
                case 60:
                    charaSprs[25].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[25].color = Color.white;
                        num++;
                    }
                    break;
                case 61:
                    charaSprs[26].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[26].color = Color.white;
                        num++;
                    }
                    break;
                case 62:
                    charaSprs[27].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[27].color = Color.white;
                        num++;
                    }
                    break;
                case 63:
                    charaSprs[28].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[28].color = Color.white;
                        num++;
                    }
                    break;
                case 64:
                    charaSprs[29].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[29].color = Color.white;
                        num++;
                    }
                    break;
                case 65:
                    charaSprs[30].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[30].color = Color.white;
                        num++;
                    }
                    break;
                case 66:
                    charaSprs[31].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[31].color = Color.white;
                        num++;
                    }
                    break;
                case 67:
                    charaSprs[32].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[32].color = Color.white;
                        num++;
                    }
                    break;
                case 68:
                    charaSprs[33].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[33].color = Color.white;
                        num++;
                    }
                    break;
                case 69:
                    charaSprs[34].spriteName = csWords.clsStr + i;
                    if (csData.Inst.GetInt(csWords.CLASS_DISCV + i) >= 1)
                    {
                        charaSprs[34].color = Color.white;
                        num++;
                    }
                    break;
            }
        }

        // Concatenation keeps the minus sign, so -5 gives clsStr followed by "-5". These lines set
        // names only; whitening for slots 35 and up comes from the loop below.
        charaSprs[35].spriteName = 	csWords.clsStr + -5;
        charaSprs[36].spriteName =	csWords.clsStr + -6;
        charaSprs[37].spriteName =	csWords.clsStr + -7;
        charaSprs[38].spriteName =	csWords.clsStr + -8;
        charaSprs[39].spriteName =	csWords.clsStr + -2;

        // The stored amount whitens slots from 35 upward, one per unit, and adds the same amount
        // to the count. An amount of 2 whitens slots 35 and 36 and adds 2, and 0 or a negative
        // value does nothing.
        int amount = csData.Inst.GetInt(csWords.SPECIAL_INVITE);
        for (int i = 0; i < amount; i++)
        {
            num++;
            charaSprs[35 + i].color = Color.white;
        }

        // Runs after the earlier steps, so the last element is reset to black with the -1 name
        // whatever they wrote to it. It turns white and adds one to the count only when
        // IS_THERE_KING is exactly 1.
        charaSprs[charaSprs.Length - 1].color = Color.black;
        charaSprs[charaSprs.Length - 1].spriteName = csWords.clsStr + -1;
        if (csData.Inst.GetInt(csWords.IS_THERE_KING) == 1)
        {
            num++;
            charaSprs[charaSprs.Length - 1].color = Color.white;
        }

        // Example: ids 0, 10 and 40 found, SPECIAL_INVITE 1 and IS_THERE_KING 1 give 3 + 1 + 1 =
        // 5.
        return num;
    }
}
