/*
 * Holds the player's save data and the game's text tables in one persistent object. Awake keeps
 * the object across scene loads, keys the encrypted preference store to this device, picks Korean
 * or English, loads five line-split tables and seeds a new save through Default once. Start then
 * copies saved counts and flags into memory and runs csUpdate. Other code reaches the object
 * through Inst and reads and writes progress through the Set and Get wrappers. The other methods
 * grant one-time medal and skill rewards behind stored flags, and turn rows, class codes and trait
 * codes into numbers and localized text.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Only one instance is expected in play. Inst caches the first csData that a scene search finds,
/// and Awake marks the GameObject DontDestroyOnLoad so the cached reference still points at a live
/// object after scene changes. The same GameObject must also carry a csUpdate component, because
/// Start fetches it with GetComponent and calls it without a null check.
/// </summary>
public class csData : MonoBehaviour {
    /// <summary>
    /// The last skill slot (slots run 0..34). DiscoverSkill uses it as the slot for class 69.
    /// </summary>
    private const int kindOfSkill = 34;
    /// <summary>
    /// The level cap of an ordinary unit; class -1 units go 10 levels further.
    /// </summary>
    private const int maxULevel = 50;
    private const float maxLimitTime = 0.501f;

    public Font kennyFont;

    /// <summary>
    /// Item count that, unlike the constant skill bound, can be changed at run time through the
    /// KindOfItem setter. It starts at 200, and GetItemStat does not check ids against it.
    /// </summary>
    private int kindOfItem = 200;

    /// <summary>
    /// Each range pair is a start id and an end id, and each end equals the next range's start, so
    /// the pairs work as half-open spans: JEWEL covers ids 9 to 17. MEDAL_RANGE spans 18 to 41, the
    /// 24 ITEM_QUANT slots that DiscoverMedal fills with pos + 18 for pos 0 to 23. readonly fixes
    /// only the array reference, so the two elements can still be assigned.
    /// </summary>
    public readonly int[] JEWEL_RANGE = { 9, 18 };
    public readonly int[] MEDAL_RANGE = { 18, 42 };
    /// <summary>
    /// The ring, neck and potion families each run as six back-to-back blocks of six ids, from
    /// RING0 at 42 up to POTI5 ending at 150. STONE_RANGE starts at 151, so id 150, which Default
    /// stocks with a quantity of 5, lies outside every range here.
    /// </summary>
    public readonly int[] RING0_RANGE = { 42, 48 };
    public readonly int[] RING1_RANGE = { 48, 54 };
    public readonly int[] RING2_RANGE = { 54, 60 };
    public readonly int[] RING3_RANGE = { 60, 66 };
    public readonly int[] RING4_RANGE = { 66, 72 };
    public readonly int[] RING5_RANGE = { 72, 78 };
    public readonly int[] NECK0_RANGE = { 78, 84 };
    public readonly int[] NECK1_RANGE = { 84, 90 };
    public readonly int[] NECK2_RANGE = { 90, 96 };
    public readonly int[] NECK3_RANGE = { 96, 102 };
    public readonly int[] NECK4_RANGE = { 102, 108 };
    public readonly int[] NECK5_RANGE = { 108, 114 };
    public readonly int[] POTI0_RANGE = { 114, 120 };
    public readonly int[] POTI1_RANGE = { 120, 126 };
    public readonly int[] POTI2_RANGE = { 126, 132 };
    public readonly int[] POTI3_RANGE = { 132, 138 };
    public readonly int[] POTI4_RANGE = { 138, 144 };
    public readonly int[] POTI5_RANGE = { 144, 150 };
    public readonly int[] STONE_RANGE = { 151, 164 };

    public int KindOfItem
    {
        get
        {
            return kindOfItem;
        }
        set
        {
            kindOfItem = value;
        }
    }

    /// <summary>
    /// The value is a compile-time constant with no setter. Changing the constant also moves the
    /// slot that DiscoverSkill writes for code 69, because that case uses it directly as the slot
    /// number.
    /// </summary>
    public int KindOfSkill
    {
        get
        {
            return kindOfSkill;
        }
    }

    public int MaxULevel
    {
        get
        {
            return maxULevel;
        }
    }

    public float MaxLimitTime
    {
        get
        {
            return maxLimitTime;
        }
    }

    /// <summary>
    /// Hidden from the Inspector but still public, so other scripts can set it. This class never
    /// writes it, so it keeps whatever value other code or serialization gives it.
    /// </summary>
    [HideInInspector]
    public float adTime;

    /// <summary>
    /// These counters are held as ObscuredInt, which keeps the in-memory value encoded rather than
    /// as a plain int; the int properties below convert both ways implicitly. Start loads only
    /// maxChar and gold from storage, so special, chapter, stage and gem keep their default until
    /// other code assigns them. No setter writes back to ObscuredPrefs.
    /// </summary>
    private ObscuredInt special;
    private ObscuredInt chapter;
    private ObscuredInt stage;
    private ObscuredInt maxChar;
    private ObscuredInt gold;
    private ObscuredInt gem;
    /// <summary>
    /// Start fills these plain bools from stored ints, and any nonzero value means true. Changing
    /// them through the properties does not write the SFX, MUSIC or BLOCK_DIR keys back to storage.
    /// </summary>
    private bool isSFXMute;
    private bool isMscMute;
    private bool isDownward;

    /// <summary>
    /// Each array holds one table row per element, as Awake split its resource on CRLF. The
    /// Get*Stat methods index these arrays by id and split the chosen row on commas, so an id equal
    /// to or past the row count throws IndexOutOfRangeException.
    /// </summary>
    private string[] itemStats;
    private string[] skillStats;
    private string[] statstr;
    private string[] bossstat;
    private string[] specbossstat;

    public int Special
    {
        get
        {
            return special;
        }
        set
        {
            special = value;
        }
    }

    public int Chapter
    {
        get
        {
            return chapter;
        }
        set
        {
            chapter = value;
        }
    }

    public int Stage
    {
        get
        {
            return stage;
        }
        set
        {
            stage = value;
        }
    }

    /// <summary>
    /// Start loads this from the MAX_CHAR key, which Default seeds as 9 on a new save; setting it
    /// later changes only the in-memory copy.
    /// </summary>
    public int MaxChar
    {
        get
        {
            return maxChar;
        }
        set
        {
            maxChar = value;
        }
    }

    /// <summary>
    /// Assigning Gold changes only the obscured in-memory copy. The GOLD key that Start read from
    /// stays untouched until something calls Set with that key.
    /// </summary>
    public int Gold
    {
        get
        {
            return gold;
        }
        set
        {
            gold = value;
        }
    }

    public int Gem
    {
        get
        {
            return gem;
        }
        set
        {
            gem = value;
        }
    }

    public bool IsSFXMute
    {
        get
        {
            return isSFXMute;
        }
        set
        {
            isSFXMute = value;
        }
    }

    public bool IsMscMute
    {
        get
        {
            return isMscMute;
        }
        set
        {
            isMscMute = value;
        }
    }

    public bool IsDownward
    {
        get
        {
            return isDownward;
        }
        set
        {
            isDownward = value;
        }
    }

    /// <summary>
    /// Public string hidden from the Inspector; this class never assigns it, so its value comes
    /// from other scripts.
    /// </summary>
    [HideInInspector]
    public string sceneName;

    /// <summary>
    /// Cache for Inst. Awake does not fill it, so the first Inst access performs a scene search.
    /// </summary>
    static csData inst;
    /// <summary>
    /// Lazy accessor. When the cache is empty, or holds a destroyed object that Unity's overloaded
    /// null check treats as null, it searches the loaded scenes with FindObjectOfType. If no active
    /// csData exists it returns null, and the search repeats on every later call until one is
    /// found.
    /// </summary>
    public static csData Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csData>();
            }
            return inst;
        }
    }

    /// <summary>
    /// Startup order matters here. The crypto key must be set before any ObscuredPrefs read,
    /// including the INITIALIZE check at the end, and the language must be set before anything asks
    /// Linguist for text. Each table load dereferences the TextAsset directly, so a missing
    /// resource under Resources/Text stops Awake with a NullReferenceException before the later
    /// tables or the first-run seeding are reached.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        // Keying the store to SystemInfo.deviceUniqueIdentifier ties saved values to this device's
        // identifier, so prefs moved to another device are read with a different key.
        ObscuredPrefs.SetNewCryptoKey(SystemInfo.deviceUniqueIdentifier);

        // Only a Korean system language selects Korean; every other language falls back to
        // English. This keeps currentLanguage to the two values that the text methods below branch
        // on.
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            Linguist.instance.SetLanguage(LanguageUID.KOREAN);
        }
        else
        {
            Linguist.instance.SetLanguage(LanguageUID.ENGLISH);
        }

        // Regex.Split with a pattern that is plain CRLF splits exactly at CRLF pairs. A file saved
        // with bare LF endings becomes a single row, and a trailing CRLF adds an empty last row.
        TextAsset tx = Resources.Load("Text/item_stat") as TextAsset;
        itemStats = Regex.Split(tx.text, "\r\n");

        tx = Resources.Load("Text/skill_stat") as TextAsset;
        skillStats = Regex.Split(tx.text, "\r\n");

        tx = Resources.Load("Text/stat_data") as TextAsset;
        statstr = Regex.Split(tx.text, "\r\n");

        tx = Resources.Load("Text/boss_data") as TextAsset;
        bossstat = Regex.Split(tx.text, "\r\n");

        tx = Resources.Load("Text/spec_data") as TextAsset;
        specbossstat = Regex.Split(tx.text, "\r\n");

        // On a fresh install, or after DeleteAll has emptied the store, the missing INITIALIZE key
        // reads as 0, so Default runs once. The flag is written before Default, and later launches
        // find it set and skip the seeding.
        if (GetInt("INITIALIZE") == 0)
        {
            Set("INITIALIZE", 1);
            Default();
        }
    }

    /// <summary>
    /// Runs after this object's Awake, so the crypto key and any first-run defaults are already in
    /// place when the saved MAX_CHAR and GOLD values and the three flags are copied into memory.
    /// Only then does it call csUpdate.Updator, so that component sees the loaded values; immersive
    /// mode is turned on last.
    /// </summary>
    private void Start()
    {
        MaxChar = GetInt(csWords.MAX_CHAR);
        Gold = GetInt(csWords.GOLD);

        // Stored ints become bools by comparing them with zero, so a stored 2 also counts as muted
        // or downward.
        IsSFXMute = (GetInt(csWords.SFX) == 0) ? false : true;
        IsMscMute = (GetInt(csWords.MUSIC) == 0) ? false : true;
        IsDownward = (GetInt(csWords.BLOCK_DIR) == 0) ? false : true;

        // GetComponent finds csUpdate only on this same GameObject. Without that component cu is
        // null and the Updator call throws.
        csUpdate cu = GetComponent<csUpdate>();
        cu.Updator();

        ImmersiveMode.instance.EnableImmersiveMode();
    }

    /// <summary>
    /// Seeds the first save. It marks skill slot 0 discovered, sets TUTORIAL, CLEAR_STAGE, MAX_CHAR
    /// and the first CLASS_DISCV value, creates four starting units with ids 1 to 4 and gives five
    /// of item 150. Keys are built by appending a number to a csWords prefix, so HP + 1 and HP + 2
    /// are separate entries.
    /// </summary>
    private void Default()
    {
        // DiscoverSkill(0) goes through the normal discovery path, so on a new save it writes
        // discovery, level 1 and target 1 for slot 0.
        DiscoverSkill(0);

        Set(csWords.TUTORIAL, 1);
        // Written with plain PlayerPrefs rather than the Set wrapper, so this value sits outside
        // the ObscuredPrefs encryption and is cleared by the PlayerPrefs.DeleteAll call in
        // DeleteAll.
        PlayerPrefs.SetInt(csWords.RATE, 30);
        Set(csWords.CLEAR_STAGE, 1);
        Set(csWords.MAX_CHAR, 9);
        Set(csWords.CLASS_DISCV + 0, 1);

        // Each unit block reuses i as the unit id appended to every key. For LOCATION the appended
        // number is a position and the stored value is the unit id, so LOCATION + 5 holds unit 1
        // and LOCATION + 4 holds unit 2; units 3 and 4 get no LOCATION entry. All four units share
        // level 1 and identical stats, and differ only in WEAPON_SPRITE (1, 3, 10 and 4).
        int i = 1;
        Set(csWords.LOCATION + 5, i);
        Set(csWords.TRUE_ID + i, 1);
        Set(csWords.CLASS + i, 0);
        Set(csWords.LEVEL + i, 1);
        // HP, ATK, DEF, LCK and the weapon attack and defence are written with float literals.
        // They therefore go through the float Set overload and must be read back with GetFloat.
        Set(csWords.HP + i, 55.0f);
        Set(csWords.ATK + i, 10.0f);
        Set(csWords.DEF + i, 3.0f);
        Set(csWords.LCK + i, 5.0f);
        Set(csWords.WEAPON_SPRITE + i, 1);
        Set(csWords.WEAPON_LEVEL + i, 1);
        Set(csWords.WEAPON_ATK + i, 5.0f);
        Set(csWords.WEAPON_DEF + i, 1.0f);

        i = 2;
        Set(csWords.LOCATION + 4, i);
        Set(csWords.TRUE_ID + i, 1);
        Set(csWords.CLASS + i, 0);
        Set(csWords.LEVEL + i, 1);
        Set(csWords.HP + i, 55.0f);
        Set(csWords.ATK + i, 10.0f);
        Set(csWords.DEF + i, 3.0f);
        Set(csWords.LCK + i, 5.0f);
        Set(csWords.WEAPON_SPRITE + i, 3);
        Set(csWords.WEAPON_LEVEL + i, 1);
        Set(csWords.WEAPON_ATK + i, 5.0f);
        Set(csWords.WEAPON_DEF + i, 1.0f);

        i = 3;
        Set(csWords.TRUE_ID + i, 1);
        Set(csWords.CLASS + i, 0);
        Set(csWords.LEVEL + i, 1);
        Set(csWords.HP + i, 55.0f);
        Set(csWords.ATK + i, 10.0f);
        Set(csWords.DEF + i, 3.0f);
        Set(csWords.LCK + i, 5.0f);
        Set(csWords.WEAPON_SPRITE + i, 10);
        Set(csWords.WEAPON_LEVEL + i, 1);
        Set(csWords.WEAPON_ATK + i, 5.0f);
        Set(csWords.WEAPON_DEF + i, 1.0f);

        i = 4;
        Set(csWords.TRUE_ID + i, 1);
        Set(csWords.CLASS + i, 0);
        Set(csWords.LEVEL + i, 1);
        Set(csWords.HP + i, 55.0f);
        Set(csWords.ATK + i, 10.0f);
        Set(csWords.DEF + i, 3.0f);
        Set(csWords.LCK + i, 5.0f);
        Set(csWords.WEAPON_SPRITE + i, 4);
        Set(csWords.WEAPON_LEVEL + i, 1);
        Set(csWords.WEAPON_ATK + i, 5.0f);
        Set(csWords.WEAPON_DEF + i, 1.0f);

        // Five of item 150, the id that lies between POTI5_RANGE and STONE_RANGE.
        Set(csWords.ITEM_QUANT + 150, 5);
    }

    /// <summary>
    /// Checks three stored lifetime counters against fixed thresholds. For each threshold passed,
    /// it reports the matching achievement and grants a medal item once. Medals use a running index
    /// pos from 0 to 23: HIGHEST covers 0 to 9, KILL covers 10 to 17 and DEATH covers 18 to 23, and
    /// the medal item id is pos + 18. The achievement call is made on every run for every threshold
    /// passed; only the item grant is guarded by the MEDAL_DISC flag.
    /// </summary>
    public void DiscoverMedal()
    {
        // Thresholds use strict greater-than, at 100 through 1000 in steps of 100. A highest value
        // of 100 passes the first block and 99 does not, and with HIGHEST at 250 blocks 0 and 1
        // pass, granting items 18 and 19.
        var high = GetInt(csWords.HIGHEST);

        int pos = 0;
        if (high > 99)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_01");
            // The MEDAL_DISC flag makes the grant one-time. The item quantity is set to 1 rather
            // than incremented, and once the flag is on the slot is never written again, so later
            // calls leave whatever quantity it then holds.
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        // pos advances after every block whether or not that block passed, so each medal keeps a
        // fixed index and item id regardless of which thresholds are met.
        pos++;
        if (high > 199)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_02");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;
        if (high > 299)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_03");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;
        if (high > 399)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_04");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;
        if (high > 499)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_05");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;
        if (high > 599)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_06");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;
        if (high > 699)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_07");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;
        if (high > 799)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_08");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;
        if (high > 899)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_09");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;
        if (high > 999)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_10");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;

        // Kill thresholds are 100, 500, 1000, 1500, 2000, 5000, 10000 and 20000 at pos 10 to 17,
        // which are items 28 to 35. A KILL count of 1200 passes pos 10, 11 and 12.
        var kill = GetInt(csWords.KILL);
        if (kill > 99)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_11");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;
        if (kill > 499)
            {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_12");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;
        if (kill > 999)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_13");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;
        if (kill > 1499)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_14");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;
        if (kill > 1999)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_15");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;
        if (kill > 4999)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_16");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;
        if (kill > 9999)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_17");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;
        if (kill > 19999)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_18");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }

        // This increment follows the last kill block and moves pos from 17 to 18 before the death
        // blocks, so death medals use items 36 to 41, the top of MEDAL_RANGE.
        pos++;
        // Death thresholds are 10, 50, 100, 200, 500 and 1000 at pos 18 to 23.
        var death = GetInt(csWords.DEATH);
        if (death > 9)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_19");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;
        if (death > 49)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_20");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;
        if (death > 99)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_21");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;
        if (death > 199)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_22");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;
        if (death > 499)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_23");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
        pos++;
        if (death > 999)
        {
            csGooglePlay.Inst.UnlockAcheive("ACHIEVEMENT_ID_24");
            if (GetInt(csWords.MEDAL_DISC + pos) == 0)
            {
                Set(csWords.MEDAL_DISC + pos, 1);
                Set(csWords.ITEM_QUANT + (pos + 18), 1);
            }
        }
    }

    /// <summary>
    /// Maps a class code to a skill slot and marks that skill discovered at level 1; codes with no
    /// case do nothing. Slots follow code order, except that code 11 takes slot 1 and code 10 takes
    /// slot 2. Codes 40 to 47 map to slots 7 to 14, codes 50 to 68 map to 15 to 33 (code minus 35),
    /// and 69 maps to the last slot. Codes 21, 23, 30 and 32 have no case, although GetStar ranks
    /// them. For example, DiscoverSkill(55) writes slot 20.
    /// </summary>
    public void DiscoverSkill(int i)
    {
        switch (i)
        {
            case 0:
            {
                // Every case returns early when the skill's SKILL_DISCOV flag is already 1, so a
                // repeat discovery never resets a skill's level or target to 1.
                int j = 0;
                if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                {
                    return;
                }
                Set(csWords.SKILL_DISCOV + j, 1);
                Set(csWords.SKILL_LEVEL + j, 1);
                Set(csWords.SKILL_TARGET + j, 1);
            }
                break;

            case 10:
            {
                int j = 2;
                if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                {
                    return;
                }
                Set(csWords.SKILL_DISCOV + j, 1);
                Set(csWords.SKILL_LEVEL + j, 1);
                Set(csWords.SKILL_TARGET + j, 1);
            }
            break;

            case 11:
            {
                int j = 1;
                if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                {
                    return;
                }
                Set(csWords.SKILL_DISCOV + j, 1);
                Set(csWords.SKILL_LEVEL + j, 1);
                Set(csWords.SKILL_TARGET + j, 1);
            }
            break;

            case 20:
            {
                int j = 3;
                if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                {
                    return;
                }
                Set(csWords.SKILL_DISCOV + j, 1);
                Set(csWords.SKILL_LEVEL + j, 1);
                Set(csWords.SKILL_TARGET + j, 1);
            }
            break;

            case 22:
                {
                    int j = 4;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                    Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 31:
                {
                    int j = 5;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 33:
                {
                    int j = 6;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 40:
                {
                    int j = 7;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 41:
                {
                    int j = 8;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 42:
                {
                    int j = 9;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 43:
                {
                    int j = 10;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 44:
                {
                    int j = 11;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 45:
                {
                    int j = 12;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 46:
                {
                    int j = 13;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    // Code 46 is the only case that writes SKILL_TARGET as 0 instead of 1.
                    Set(csWords.SKILL_TARGET + j, 0);
                }
                break;

            case 47:
                {
                    int j = 14;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 50:
                {
                    int j = 15;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 51:
                {
                    int j = 16;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 52:
                {
                    int j = 17;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 53:
                {
                    int j = 18;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 54:
                {
                    int j = 19;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 55:
                {
                    int j = 20;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 56:
                {
                    int j = 21;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 57:
                {
                    int j = 22;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 58:
                {
                    int j = 23;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 59:
                {
                    int j = 24;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 60:
                {
                    int j = 25;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 61:
                {
                    int j = 26;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 62:
                {
                    int j = 27;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 63:
                {
                    int j = 28;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 64:
                {
                    int j = 29;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 65:
                {
                    int j = 30;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 66:
                {
                    int j = 31;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 67:
                {
                    int j = 32;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;

            case 68:
                {
                    int j = 33;
                    if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                    {
                        return;
                    }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;
            case 69:
                {
                // Code 69 takes its slot from the kindOfSkill constant rather than a literal, so
                // its slot follows that constant.
                int j = kindOfSkill;
                if (GetInt(csWords.SKILL_DISCOV + j) == 1)
                {
                    return;
                }
                Set(csWords.SKILL_DISCOV + j, 1);
                    Set(csWords.SKILL_LEVEL + j, 1);
                    Set(csWords.SKILL_TARGET + j, 1);
                }
                break;
        }
    }

    /// <summary>
    /// Returns the localized item name, and through gd returns the item's Linguist explanation text
    /// parsed as an int. That text must be a plain integer, or int.Parse throws FormatException
    /// before the name is fetched.
    /// </summary>
    public string GetItemString(int id, out int gd)
    {
        gd = int.Parse(Linguist.instance.GetItemExpla(id));
        return Linguist.instance.GetItemName(id);
    }

    /// <summary>
    /// Builds a one-line item description from a stat row such as GetItemStat returns. A first
    /// field of -1 to -15 or -100 selects a fixed lore sentence and ignores the rest of the row.
    /// Otherwise fields 0 to 4 give hp, atk, def, a unit trait code and a weapon trait code, and
    /// each is shown only when its text is not exactly 0; fields past index 4 are ignored. English
    /// text is chosen only for ENGLISH, and any other language gets Korean.
    /// </summary>
    public string GetItemDescription(string[] strs)
    {
        string helpStr = string.Empty;

        // Matching is by exact string, so a field with a stray space, or written as -01, falls
        // through to the stat branch.
        if(strs[0] == "-1")
        {
            helpStr = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "resource for upgrading" : "업그레이드 재료" ;
        }
        else if (strs[0] == "-2")
        {
            helpStr = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "king's treasure" : "왕가의 보물" ;
        }
        else if (strs[0] == "-100")
        {
            helpStr = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "bring good luck when level up" : "레벨업시 행운을 가져준다는 속설이 있다" ;
        }
        else if (strs[0] == "-3")
        {
            helpStr = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "only true king can enter the king's load" : "왕의 길은 오직 왕에게만 열릴 수 있다" ;
        }
        else if (strs[0] == "-4")
        {
            helpStr = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "the one who have the crown will be king" : "왕관을 가진 자는 왕이 될 것이다" ;
        }
        else if (strs[0] == "-5")
        {
            helpStr = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "the crown was broken down by monster" : "왕관은 몬스터에 의해 분해되었다" ;
        }
        else if (strs[0] == "-6")
        {
            helpStr = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "There are eight jewels in the crown" : "왕관에는 여덟개의 보석이 박혀있다" ;
        }
        else if (strs[0] == "-7")
        {
            helpStr = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "when upgrading weapon, weapon can be cursed" : "무기를 업그레이드할 때 저주가 걸릴 수 있다" ;
        }
        else if (strs[0] == "-8")
        {
            helpStr = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "curse of the blacksmith always cause bad effect" : "대장장이의 저주는 항상 안 좋은 결과를 불러온다" ;
        }
        else if (strs[0] == "-9")
        {
            helpStr = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "The kingdom has been ruined in the past" : "왕국은 과거에 멸망한 적이 있다" ;
        }
        else if (strs[0] == "-10")
        {
            helpStr = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "Monsters of King's load has a better item" : "왕의 길의 몬스터는 더 좋은 아이템을 가지고 있다고 한다" ;
        }
        else if (strs[0] == "-11")
        {
            helpStr = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "helper of gamer triggers skil by small chance" : "게이머의 도우미는 작은 확률로 스킬을 발동한다" ;
        }
        else if (strs[0] == "-12")
        {
            helpStr = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "Love your enemies make owner can not be avoided when defend" : "원수를 사랑하라는 방어할 때 피할 수 없다" ;
        }
        else if (strs[0] == "-13")
        {
            helpStr = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "Tiredness of the blacksmith put owner to sleep by small chance" : "대장장이의 춘곤증은 작은 확률로 소유자를 잠들게 한다" ;
        }
        else if (strs[0] == "-14")
        {
            helpStr = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "Hand of Midas consumes 100 gold when attack" : "미다스의 검은 공격할 때 100골드를 버린다" ;
        }
        else if (strs[0] == "-15")
        {
            helpStr = (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "all the skill ignore def" : "모든 스킬은 방어력을 무시한다" ;
        }
        else
        {
            // Example in English: the row 10,0,3,0,0 yields [58FA58]hp+10[-] [5882FA]def+3[-] with
            // a trailing space, because the zero atk and trait fields are skipped. Each colored
            // span opens with a bracketed hex code and ends with [-].
            for (int i = 0; i < strs.Length; i++)
            {
                // The skip test compares text, so 0.0 or an empty field still prints. The hp, atk
                // and def values are shown as written rather than parsed.
                if (strs[i] != "0")
                {
                    if (i == 0)
                    {
                        // Index 0 is hp, 1 is atk and 2 is def, each tinted its own color, and the
                        // language test runs again for each field.
                        helpStr += (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "[58FA58]hp+" + strs[i] + "[-] " : "[58FA58]체력+" + strs[i] + "[-] ";
                    }
                    else if (i == 1)
                    {
                        helpStr += (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "[FE2E2E]atk+" + strs[i] + "[-] " : "[FE2E2E]공격력+" + strs[i] + "[-] ";
                    }
                    else if (i == 2)
                    {
                        helpStr += (Linguist.instance.currentLanguage == LanguageUID.ENGLISH) ? "[5882FA]def+" + strs[i] + "[-] " : "[5882FA]방어력+" + strs[i] + "[-] ";
                    }
                    else if (i == 3)
                    {
                        // The trait code is wrapped in a one-element array because GetTraitString
                        // converts arrays in place. A code it does not recognise comes back as its
                        // own digits, and a non-numeric field throws from int.Parse.
                        string[] strs1 = { strs[i] };
                        helpStr += "[FFBF00]" + GetTraitString(strs1)[0] + "[-] ";
                    }
                    else if (i == 4)
                    {
                        string[] strs1 = { strs[i] };
                        helpStr += "[FFFF00]" + GetWeaponTraitString(strs1)[0] + "[-] ";
                    }
                }
            }            
        }

        return helpStr;
    }

    /// <summary>
    /// Splits the enemy row on commas on every call and returns a new array, so callers may change
    /// it without touching the table. id is a zero-based line index into stat_data.
    /// </summary>
    public string[] GetEnemyStat(int id)
    {
        return statstr[id].Split(',');
    }

    /// <summary>
    /// Same lookup as GetEnemyStat, but over the boss_data rows; the special-boss lookup below does
    /// the same over spec_data.
    /// </summary>
    public string[] GetBossStat(int id)
    {
        return bossstat[id].Split(',');
    }

    public string[] GetSpecialBossStat(int id)
    {
        return specbossstat[id].Split(',');
    }

    /// <summary>
    /// string.Split returns a fresh array, so the trait converters may overwrite elements of the
    /// result without altering itemStats.
    /// </summary>
    public string[] GetItemStat(int id)
    {
        string[] stat = itemStats[id].Split(',');
        return stat;
    }

    /// <summary>
    /// Returns the skill name and puts the explanation in expla; Linguist supplies both in its
    /// current language.
    /// </summary>
    public string GetSkillString(int id, out string expla)
    {
        expla = Linguist.instance.GetSkillExpla(id);
        return Linguist.instance.GetSkillName(id);
    }

    /// <summary>
    /// lv is 1-based: level 1 reads column 0 of row id in skill_stat, so a row reading 5,8,12 gives
    /// 8 for lv 2. An lv of 0, or past the row's column count, throws IndexOutOfRangeException, and
    /// a non-integer cell throws FormatException.
    /// </summary>
    public int GetSkillPower(int id, int lv)
    {
        string[] strings = skillStats[id].Split(',');
        return int.Parse(strings[lv - 1]);
    }

    /// <summary>
    /// Unlike the tables cached in Awake, skill_lvlup is loaded and split again on every call, so
    /// calling this in a loop repeats that work each time. Row lv - 1 is used, so lv 1 reads the
    /// first line, and only the first comma field is parsed.
    /// </summary>
    public int GetSkillLevelUpCost(int lv)
    {
        TextAsset tx = Resources.Load("Text/skill_lvlup") as TextAsset;
        string[] levelup = Regex.Split(tx.text, "\r\n");
        string[] strs = levelup[lv - 1].Split(',');
        return int.Parse(strs[0]);
    }

    /// <summary>
    /// Returns line star of skill_value as raw text, without splitting it. star is a zero-based
    /// index, so the negative results that GetStar gives for unranked codes would throw
    /// IndexOutOfRangeException here.
    /// </summary>
    public string GetSkillValue(int star)
    {
        TextAsset tx = Resources.Load("Text/skill_value") as TextAsset;
        string[] value = Regex.Split(tx.text, "\r\n");
        return value[star];
    }

    /// <summary>
    /// Ranks a class code into a star tier. Code 0 gives 0, 10 to 11 give 1, 20 to 23 give 2, 30 to
    /// 33 give 3, 40 to 47 give 4, and any code from 50 to 69 gives 5. A negative code gives -1,
    /// and codes in the gaps, such as 12, 24 or 48, and codes of 70 and above give -2.
    /// </summary>
    public int GetStar(int cls)
    {
        if (cls == 0)
        {
            return 0;
        }
        else if (cls == 10 || cls == 11)
        {
            return 1;
        }
        else if (cls == 20 || cls == 21 || cls == 22 || cls == 23)
        {
            return 2;
        }
        else if (cls == 30 || cls == 31 || cls == 32 || cls == 33)
        {
            return 3;
        }
        else if (cls == 40 || cls == 41 || cls == 42 || cls == 43 || cls == 44 || cls == 45 || cls == 46 ||cls == 47)
        {
            return 4;
        }
        else if (cls >= 50 && cls < 70)
        {
            return 5;
        }
        else if (cls < 0)
        {
            return -1;
        }
        else
        {
            return -2;
        }
    }

    /// <summary>
    /// Maps a weapon value to a tier of ten: the result is the first multiple of ten from 10 to 100
    /// that is at least cls, divided by 10. So 25 gives 3, 30 gives 3 and 31 gives 4. Any cls of 10
    /// or less, including 0 and negatives, gives 1, and anything above 100 falls out of the loop
    /// and gives 0.
    /// </summary>
    public int GetWeaponStar(int cls)
    {
        for (int i = 10; i <= 100; i += 10)
        {
            if(cls <= i)
            {
                return i / 10;
            }
        }
        return 0;
    }

    /// <summary>
    /// Same pattern as GetSkillValue, over wpn_value: the file is reloaded on every call and star
    /// is a zero-based line index, so a 0 from GetWeaponStar reads the first line.
    /// </summary>
    public string GetWeaponValue(int star)
    {
        TextAsset tx = Resources.Load("Text/wpn_value") as TextAsset;
        string[] value = Regex.Split(tx.text, "\r\n");
        return value[star];
    }

    /// <summary>
    /// Same pattern over unt_value. Passing a negative star, as GetStar returns for some codes,
    /// throws IndexOutOfRangeException.
    /// </summary>
    public string GetUnitValue(int star)
    {
        TextAsset tx = Resources.Load("Text/unt_value") as TextAsset;
        string[] value = Regex.Split(tx.text, "\r\n");
        return value[star];
    }

    /// <summary>
    /// Same lookup as GetSkillLevelUpCost (row lv - 1, first field), over unt_lvlup, with the file
    /// reloaded on every call.
    /// </summary>
    public int GetUnitLevelUpCost(int lv)
    {
        TextAsset tx = Resources.Load("Text/unt_lvlup") as TextAsset;
        string[] levelup = Regex.Split(tx.text, "\r\n");
        string[] strs = levelup[lv - 1].Split(',');
        return int.Parse(strs[0]);
    }

    /// <summary>
    /// Same lookup as GetSkillLevelUpCost (row lv - 1, first field), over wp_lvlup, with the file
    /// reloaded on every call.
    /// </summary>
    public int GetWeaponLevelUpCost(int lv)
    {
        TextAsset tx = Resources.Load("Text/wp_lvlup") as TextAsset;
        string[] levelup = Regex.Split(tx.text, "\r\n");
        string[] strs = levelup[lv - 1].Split(',');
        return int.Parse(strs[0]);
    }

    /// <summary>
    /// Converts numeric unit trait codes to display text in place and returns the same array. All
    /// codes are parsed before any element changes, so a non-numeric element throws FormatException
    /// and leaves strs untouched. Codes 1 to 175 form 35 blocks of five that cycle through seven
    /// stats (hp, atk, def, lck, critical damage, armor penetration and damage reduction) over five
    /// rounds, and each step within a block adds 1. Codes outside 1 to 175, and every code when the
    /// language is neither English nor Korean, stay as their digits.
    /// </summary>
    public string[] GetTraitString(string[] strs)
    {
        int[] trait = new int[strs.Length];
        for (int i = 0; i < trait.Length; i++)
        {
            trait[i] = int.Parse(strs[i]);
        }

        if(Linguist.instance.currentLanguage == LanguageUID.ENGLISH)
        {
            for (int i = 0; i < trait.Length; i++)
            {
                 // Round one: hp, atk, def and critical damage run 10 to 14, lck and damage
                 // reduction run 1 to 5, and armor penetration runs 5 to 9. Code 7, the second atk
                 // code, gives atk + 11%.
                 if(trait[i] >= 1 && trait[i] < 6)
                {
                    strs[i] = "hp + " + (9 + 1 * trait[i]).ToString() + "%";   
                }
                else if (trait[i] >= 6 && trait[i] < 11)
                {
                    strs[i] = "atk + " + (9 + 1 * (trait[i] - 5)).ToString() + "%";
                }
                else if (trait[i] >= 11 && trait[i] < 16)
                {
                    strs[i] = "def + " + (9 + 1 * (trait[i] - 10)).ToString() + "%";
                }
                else if (trait[i] >= 16 && trait[i] < 21)
                {
                    strs[i] = "lck + " + (trait[i] - 15).ToString() + "%";
                }
                else if (trait[i] >= 21 && trait[i] < 26)
                {
                    strs[i] = "critical dmg + " + (9 + 1 * (trait[i] - 20)).ToString() + "%";
                }
                else if (trait[i] >= 26 && trait[i] < 31)
                {
                    // Armor penetration lines carry no percent sign, unlike every other trait
                    // text, in every round and in both languages.
                    strs[i] = "armor penetration + " + (4 + 1 * (trait[i] - 25)).ToString();
                }
                else if (trait[i] >= 31 && trait[i] < 36)
                {
                    strs[i] = "dmg reduced by + " + (trait[i] - 30).ToString() + "%";
                }
                else if (trait[i] >= 36 && trait[i] < 41)
                {
                    // Round two starts at code 36 and raises each stat's first value: hp, atk, def
                    // and critical damage start at 15, lck and damage reduction at 6, and armor
                    // penetration at 15. Code 52 gives lck + 7%.
                    strs[i] = "hp + " + (14 + 1 * (trait[i] - 35)).ToString() + "%";
                }
                else if (trait[i] >= 41 && trait[i] < 46)
                {
                    strs[i] = "atk + " + (14 + 1 * (trait[i] - 40)).ToString() + "%";
                }
                else if (trait[i] >= 46 && trait[i] < 51)
                {
                    strs[i] = "def + " + (14 + 1 * (trait[i] - 45)).ToString() + "%";
                }
                else if (trait[i] >= 51 && trait[i] < 56)
                {
                    strs[i] = "lck + " + (5 + 1 * (trait[i] - 50)).ToString() + "%";
                }
                else if (trait[i] >= 56 && trait[i] < 61)
                {
                    strs[i] = "critical dmg + " + (14 + 1 * (trait[i] - 55)).ToString() + "%";
                }
                else if (trait[i] >= 61 && trait[i] < 66)
                {
                    strs[i] = "armor penetration + " + (14 + 1 * (trait[i] - 60)).ToString();
                }
                else if (trait[i] >= 66 && trait[i] < 71)
                {
                    strs[i] = "dmg reduced by + " + (5 + 1 * (trait[i] - 65)).ToString() + "%";
                }
                else if (trait[i] >= 71 && trait[i] < 76)
                {
                    // Round three starts at code 71, with first values of 20, 11 and 25 for the
                    // three groups. Each stat's values continue without a gap from the previous
                    // round, except armor penetration, which jumps by 10 each round.
                    strs[i] = "hp + " + (19 + 1 * (trait[i] - 70)).ToString() + "%";
                }
                else if (trait[i] >= 76 && trait[i] < 81)
                {
                    strs[i] = "atk + " + (19 + 1 * (trait[i] - 75)).ToString() + "%";
                }
                else if (trait[i] >= 81 && trait[i] < 86)
                {
                    strs[i] = "def + " + (19 + 1 * (trait[i] - 80)).ToString() + "%";
                }
                else if (trait[i] >= 86 && trait[i] < 91)
                {
                    strs[i] = "lck + " + (10 + 1 * (trait[i] - 85)).ToString() + "%";
                }
                else if (trait[i] >= 91 && trait[i] < 96)
                {
                    strs[i] = "critical dmg + " + (19 + 1 * (trait[i] - 90)).ToString() + "%";
                }
                else if (trait[i] >= 96 && trait[i] < 101)
                {
                    strs[i] = "armor penetration + " + (24 + 1 * (trait[i] - 95)).ToString();
                }
                else if (trait[i] >= 101 && trait[i] < 106)
                {
                    strs[i] = "dmg reduced by + " + (10 + 1 * (trait[i] - 100)).ToString() + "%";
                }
                else if (trait[i] >= 106 && trait[i] < 111)
                {
                    // Round four starts at code 106: hp, atk, def and critical damage start at 25,
                    // lck and damage reduction at 16, and armor penetration at 35.
                    strs[i] = "hp + " + (24 + 1 * (trait[i] - 105)).ToString() + "%";
                }
                else if (trait[i] >= 111 && trait[i] < 116)
                {
                    strs[i] = "atk + " + (24 + 1 * (trait[i] - 110)).ToString() + "%";
                }
                else if (trait[i] >= 116 && trait[i] < 121)
                {
                    strs[i] = "def + " + (24 + 1 * (trait[i] - 115)).ToString() + "%";
                }
                else if (trait[i] >= 121 && trait[i] < 126)
                {
                    strs[i] = "lck + " + (15 + 1 * (trait[i] - 120)).ToString() + "%";
                }
                else if (trait[i] >= 126 && trait[i] < 131)
                {
                    strs[i] = "critical dmg + " + (24 + 1 * (trait[i] - 125)).ToString() + "%";
                }
                else if (trait[i] >= 131 && trait[i] < 136)
                {
                    // Example: code 132 gives "armor penetration + 36".
                    strs[i] = "armor penetration + " + (34 + 1 * (trait[i] - 130)).ToString();
                }
                else if (trait[i] >= 136 && trait[i] < 141)
                {
                    strs[i] = "dmg reduced by + " + (15 + 1 * (trait[i] - 135)).ToString() + "%";
                }
                else if (trait[i] >= 141 && trait[i] < 146)
                {
                    // Round five covers codes 141 to 175. It tops out at 34 for hp, atk, def and
                    // critical damage, 25 for lck and damage reduction, and 49 for armor
                    // penetration; code 175 is the last code recognised.
                    strs[i] = "hp + " + (29 + 1 * (trait[i] - 140)).ToString() + "%";
                }
                else if (trait[i] >= 146 && trait[i] < 151)
                {
                    strs[i] = "atk + " + (29 + 1 * (trait[i] - 145)).ToString() + "%";
                }
                else if (trait[i] >= 151 && trait[i] < 156)
                {
                    strs[i] = "def + " + (29 + 1 * (trait[i] - 150)).ToString() + "%";
                }
                else if (trait[i] >= 156 && trait[i] < 161)
                {
                    strs[i] = "lck + " + (20 + 1 * (trait[i] - 155)).ToString() + "%";
                }
                else if (trait[i] >= 161 && trait[i] < 166)
                {
                    strs[i] = "critical dmg + " + (29 + 1 * (trait[i] - 160)).ToString() + "%";
                }
                else if (trait[i] >= 166 && trait[i] < 171)
                {
                    strs[i] = "armor penetration + " + (44 + 1 * (trait[i] - 165)).ToString();
                }
                else if (trait[i] >= 171 && trait[i] < 176)
                {
                    strs[i] = "dmg reduced by + " + (20 + 1 * (trait[i] - 170)).ToString() + "%";
                }
            }           
        }
        else if(Linguist.instance.currentLanguage == LanguageUID.KOREAN)
        {
            // The Korean branch repeats the English formulas block for block with translated
            // labels, so a value changed in one branch must also be changed in the other to keep
            // the two languages in step.
            for (int i = 0; i < trait.Length; i++)
            {
                if(trait[i] >= 1 && trait[i] < 6)
                {
                    strs[i] = "체력 + " + (9 + 1 * trait[i]).ToString() + "%";
                }
                else if (trait[i] >= 6 && trait[i] < 11)
                {
                    strs[i] = "공격 + " + (9 + 1 * (trait[i] - 5)).ToString() + "%";
                }
                else if (trait[i] >= 11 && trait[i] < 16)
                {
                    strs[i] = "방어 + " + (9 + 1 * (trait[i] - 10)).ToString() + "%";
                }
                else if (trait[i] >= 16 && trait[i] < 21)
                {
                    strs[i] = "행운 + " + (trait[i] - 15).ToString() + "%";
                }
                else if (trait[i] >= 21 && trait[i] < 26)
                {
                    strs[i] = "치명타 피해 + " + (9 + 1 * (trait[i] - 20)).ToString() + "%";
                }
                else if (trait[i] >= 26 && trait[i] < 31)
                {
                    strs[i] = "방어 관통 + " + (4 + 1 * (trait[i] - 25)).ToString();
                }
                else if (trait[i] >= 31 && trait[i] < 36)
                {
                    strs[i] = "피해 감소 + " + (trait[i] - 30).ToString() + "%";
                }
                else if (trait[i] >= 36 && trait[i] < 41)
                {
                    strs[i] = "체력 + " + (14 + 1 * (trait[i] - 35)).ToString() + "%";
                }
                else if (trait[i] >= 41 && trait[i] < 46)
                {
                    strs[i] = "공격 + " + (14 + 1 * (trait[i] - 40)).ToString() + "%";
                }
                else if (trait[i] >= 46 && trait[i] < 51)
                {
                    strs[i] = "방어 + " + (14 + 1 * (trait[i] - 45)).ToString() + "%";
                }
                else if (trait[i] >= 51 && trait[i] < 56)
                {
                    strs[i] = "행운 + " + (5 + 1 * (trait[i] - 50)).ToString() + "%";
                }
                else if (trait[i] >= 56 && trait[i] < 61)
                {
                    strs[i] = "치명타 피해 + " + (14 + 1 * (trait[i] - 55)).ToString() + "%";
                }
                else if (trait[i] >= 61 && trait[i] < 66)
                {
                    strs[i] = "방어 관통 + " + (14 + 1 * (trait[i] - 60)).ToString();
                }
                else if (trait[i] >= 66 && trait[i] < 71)
                {
                    strs[i] = "피해 감소 + " + (5 + 1 * (trait[i] - 65)).ToString() + "%";
                }
                else if (trait[i] >= 71 && trait[i] < 76)
                {
                    strs[i] = "체력 + " + (19 + 1 * (trait[i] - 70)).ToString() + "%";
                }
                else if (trait[i] >= 76 && trait[i] < 81)
                {
                    strs[i] = "공격 + " + (19 + 1 * (trait[i] - 75)).ToString() + "%";
                }
                else if (trait[i] >= 81 && trait[i] < 86)
                {
                    strs[i] = "방어 + " + (19 + 1 * (trait[i] - 80)).ToString() + "%";
                }
                else if (trait[i] >= 86 && trait[i] < 91)
                {
                    strs[i] = "행운 + " + (10 + 1 * (trait[i] - 85)).ToString() + "%";
                }
                else if (trait[i] >= 91 && trait[i] < 96)
                {
                    strs[i] = "치명타 피해 + " + (19 + 1 * (trait[i] - 90)).ToString() + "%";
                }
                else if (trait[i] >= 96 && trait[i] < 101)
                {
                    strs[i] = "방어 관통 + " + (24 + 1 * (trait[i] - 95)).ToString();
                }
                else if (trait[i] >= 101 && trait[i] < 106)
                {
                    strs[i] = "피해 감소 + " + (10 + 1 * (trait[i] - 100)).ToString() + "%";
                }
                else if (trait[i] >= 106 && trait[i] < 111)
                {
                    strs[i] = "체력 + " + (24 + 1 * (trait[i] - 105)).ToString() + "%";
                }
                else if (trait[i] >= 111 && trait[i] < 116)
                {
                    strs[i] = "공격 + " + (24 + 1 * (trait[i] - 110)).ToString() + "%";
                }
                else if (trait[i] >= 116 && trait[i] < 121)
                {
                    strs[i] = "방어 + " + (24 + 1 * (trait[i] - 115)).ToString() + "%";
                }
                else if (trait[i] >= 121 && trait[i] < 126)
                {
                    strs[i] = "행운 + " + (15 + 1 * (trait[i] - 120)).ToString() + "%";
                }
                else if (trait[i] >= 126 && trait[i] < 131)
                {
                    strs[i] = "치명타 피해 + " + (24 + 1 * (trait[i] - 125)).ToString() + "%";
                }
                else if (trait[i] >= 131 && trait[i] < 136)
                {
                    strs[i] = "방어 관통 + " + (34 + 1 * (trait[i] - 130)).ToString();
                }
                else if (trait[i] >= 136 && trait[i] < 141)
                {
                    strs[i] = "피해 감소 + " + (15 + 1 * (trait[i] - 135)).ToString() + "%";
                }
                else if (trait[i] >= 141 && trait[i] < 146)
                {
                    strs[i] = "체력 + " + (29 + 1 * (trait[i] - 140)).ToString() + "%";
                }
                else if (trait[i] >= 146 && trait[i] < 151)
                {
                    strs[i] = "공격 + " + (29 + 1 * (trait[i] - 145)).ToString() + "%";
                }
                else if (trait[i] >= 151 && trait[i] < 156)
                {
                    strs[i] = "방어 + " + (29 + 1 * (trait[i] - 150)).ToString() + "%";
                }
                else if (trait[i] >= 156 && trait[i] < 161)
                {
                    strs[i] = "행운 + " + (20 + 1 * (trait[i] - 155)).ToString() + "%";
                }
                else if (trait[i] >= 161 && trait[i] < 166)
                {
                    strs[i] = "치명타 피해 + " + (29 + 1 * (trait[i] - 160)).ToString() + "%";
                }
                else if (trait[i] >= 166 && trait[i] < 171)
                {
                    strs[i] = "방어 관통 + " + (44 + 1 * (trait[i] - 165)).ToString();
                }
                else if (trait[i] >= 171 && trait[i] < 176)
                {
                    strs[i] = "피해 감소 + " + (20 + 1 * (trait[i] - 170)).ToString() + "%";
                }
            }            
        }

        return strs;
    }

    /// <summary>
    /// Converts weapon trait codes 1 to 90 to fixed text in place and returns the same array,
    /// parsing all codes first as GetTraitString does. Unlike unit traits, nothing is computed:
    /// each code has its own case, and many codes share a text, such as 1 and 6. Code 0, codes
    /// above 90, and all codes when the language is neither English nor Korean keep their digits.
    /// </summary>
    public string[] GetWeaponTraitString(string[] strs)
    {
        int[] trait = new int[strs.Length];
        for (int i = 0; i < trait.Length; i++)
        {
            trait[i] = int.Parse(strs[i]);
        }

        if (Linguist.instance.currentLanguage == LanguageUID.ENGLISH)
        {
            for (int i = 0; i < trait.Length; i++)
            {
                switch (trait[i])
                {
                    // Codes 1 to 10 are two runs of the five percentage effects at 1%: additional
                    // damage, poison, bleeding, heal and critical rate.
                    case 1:
                        {
                            strs[i] = "addtional dmg 1%";
                        }
                        break;
                    case 2:
                        {
                            strs[i] = "poison dmg 1%";
                        }
                        break;
                    case 3:
                        {
                            strs[i] = "bleeding dmg 1%";
                        }
                        break;
                    case 4:
                        {
                            strs[i] = "heal 1%";
                        }
                        break;
                    case 5:
                        {
                            strs[i] = "increase critical rate by 1%";
                        }
                        break;
                    case 6:
                        {
                            strs[i] = "addtional dmg 1%";
                        }
                        break;
                    case 7:
                        {
                            strs[i] = "poison dmg 1%";
                        }
                        break;
                    case 8:
                        {
                            strs[i] = "bleeding dmg 1%";
                        }
                        break;
                    case 9:
                        {
                            strs[i] = "heal 1%";
                        }
                        break;
                    case 10:
                        {
                            strs[i] = "increase critical rate by 1%";
                        }
                        break;
                    // Codes 11 to 20 are the three-turn effects: sleep for 11 to 13, paralysis for
                    // 14 to 16 and berserker for 17 to 20.
                    case 11:
                        {
                            strs[i] = "put an enemy to sleep for 3 turn";
                        }
                        break;
                    case 12:
                        {
                            strs[i] = "put an enemy to sleep for 3 turn";
                        }
                        break;
                    case 13:
                        {
                            strs[i] = "put an enemy to sleep for 3 turn";
                        }
                        break;
                    case 14:
                        {
                            strs[i] = "paralyzes an enemy for 3 turn";
                        }
                        break;
                    case 15:
                        {
                            strs[i] = "paralyzes an enemy for 3 turn";
                        }
                        break;
                    case 16:
                        {
                            strs[i] = "paralyzes an enemy for 3 turn";
                        }
                        break;
                    case 17:
                        {
                            strs[i] = "berserker for 3 turn";
                        }
                        break;
                    case 18:
                        {
                            strs[i] = "berserker for 3 turn";
                        }
                        break;
                    case 19:
                        {
                            strs[i] = "berserker for 3 turn";
                        }
                        break;
                    case 20:
                        {
                            strs[i] = "berserker for 3 turn";
                        }
                        break;
                    // Codes 21 to 30 repeat the same five percentage effects twice, at 3%.
                    case 21:
                        {
                            strs[i] = "addtional dmg 3%";
                        }
                        break;
                    case 22:
                        {
                            strs[i] = "poison dmg 3%";
                        }
                        break;
                    case 23:
                        {
                            strs[i] = "bleeding dmg 3%";
                        }
                        break;
                    case 24:
                        {
                            strs[i] = "heal 3%";
                        }
                        break;
                    case 25:
                        {
                            strs[i] = "increase critical rate by 3%";
                        }
                        break;
                    case 26:
                        {
                            strs[i] = "addtional dmg 3%";
                        }
                        break;
                    case 27:
                        {
                            strs[i] = "poison dmg 3%";
                        }
                        break;
                    case 28:
                        {
                            strs[i] = "bleeding dmg 3%";
                        }
                        break;
                    case 29:
                        {
                            strs[i] = "heal 3%";
                        }
                        break;
                    case 30:
                        {
                            strs[i] = "increase critical rate by 3%";
                        }
                        break;
                    // Codes 31 and 40 are named traits that break the pattern. Between them, codes
                    // 32 to 39 are the four-turn sleep, paralysis and berserker effects.
                    case 31:
                        {
                            strs[i] = "blessing of the blacksmith";
                        }
                        break;
                    case 32:
                        {
                            strs[i] = "put an enemy to sleep for 4 turn";
                        }
                        break;
                    case 33:
                        {
                            strs[i] = "put an enemy to sleep for 4 turn";
                        }
                        break;
                    case 34:
                        {
                            strs[i] = "put an enemy to sleep for 4 turn";
                        }
                        break;
                    case 35:
                        {
                            strs[i] = "paralyzes an enemy for 4 turn";
                        }
                        break;
                    case 36:
                        {
                            strs[i] = "paralyzes an enemy for 4 turn";
                        }
                        break;
                    case 37:
                        {
                            strs[i] = "paralyzes an enemy for 4 turn";
                        }
                        break;
                    case 38:
                        {
                            strs[i] = "berserker for 4 turn";
                        }
                        break;
                    case 39:
                        {
                            strs[i] = "berserker for 4 turn";
                        }
                        break;
                    case 40:
                        {
                            strs[i] = "curse of the blacksmith";
                        }
                        break;
                    // Codes 41 to 49 give the 5% effects. Critical rate appears only once, at 45,
                    // and the second run stops at heal.
                    case 41:
                        {
                            strs[i] = "addtional dmg 5%";
                        }
                        break;
                    case 42:
                        {
                            strs[i] = "poison dmg 5%";
                        }
                        break;
                    case 43:
                        {
                            strs[i] = "bleeding dmg 5%";
                        }
                        break;
                    case 44:
                        {
                            strs[i] = "heal 5%";
                        }
                        break;
                    case 45:
                        {
                            strs[i] = "increase critical rate by 5%";
                        }
                        break;
                    case 46:
                        {
                            strs[i] = "addtional dmg 5%";
                        }
                        break;
                    case 47:
                        {
                            strs[i] = "poison dmg 5%";
                        }
                        break;
                    case 48:
                        {
                            strs[i] = "bleeding dmg 5%";
                        }
                        break;
                    case 49:
                        {
                            strs[i] = "heal 5%";
                        }
                        break;
                    // From code 50 on, the list mixes per-attack losses (hp 3, 7, 13 and 23; def 2
                    // and 5; atk 2 and 7), attack patterns such as double, column and row attack
                    // and ignoring defence, and five-turn and six-turn status effects.
                    case 50:
                        {
                            strs[i] = "Whenever attack hp is reduced by -3";
                        }
                        break;
                    case 51:
                        {
                            strs[i] = "Double Attack";
                        }
                        break;
                    case 52:
                        {
                            strs[i] = "put an enemy to sleep for 5 turn";
                        }
                        break;
                    case 53:
                        {
                            strs[i] = "put an enemy to sleep for 5 turn";
                        }
                        break;
                    case 54:
                        {
                            strs[i] = "paralyzes an enemy for 5 turn";
                        }
                        break;
                    case 55:
                        {
                            strs[i] = "paralyzes an enemy for 5 turn";
                        }
                        break;
                    case 56:
                        {
                            strs[i] = "berserker for 5 turn";
                        }
                        break;
                    case 57:
                        {
                            strs[i] = "berserker for 5 turn";
                        }
                        break;
                    case 58:
                        {
                            strs[i] = "berserker for 5 turn";
                        }
                        break;
                    case 59:
                        {
                            strs[i] = "Whenever attack def is reduced by -2";
                        }
                        break;
                    case 60:
                        {
                            strs[i] = "Whenever attack hp is reduced by -7";
                        }
                        break;
                    case 61:
                        {
                            strs[i] = "Column Attack";
                        }
                        break;
                    // Codes 62 to 68 are the 7% effects. Codes 67 and 68 repeat additional damage
                    // and critical rate rather than completing a second full run.
                    case 62:
                        {
                            strs[i] = "addtional dmg 7%";
                        }
                        break;
                    case 63:
                        {
                            strs[i] = "poison dmg 7%";
                        }
                        break;
                    case 64:
                        {
                            strs[i] = "bleeding dmg 7%";
                        }
                        break;
                    case 65:
                        {
                            strs[i] = "heal 7%";
                        }
                        break;
                    case 66:
                        {
                            strs[i] = "increase critical rate by 7%";
                        }
                        break;
                    case 67:
                        {
                            strs[i] = "addtional dmg 7%";
                        }
                        break;
                    case 68:
                        {
                            strs[i] = "increase critical rate by 7%";
                        }
                        break;
                    case 69:
                        {
                            strs[i] = "Whenever attack atk is reduced by -2";
                        }
                        break;
                    case 70:
                        {
                            strs[i] = "Whenever attack hp is reduced by -13";
                        }
                        break;
                    case 71:
                        {
                            strs[i] = "Row Attack";
                        }
                        break;
                    case 72:
                        {
                            strs[i] = "put an enemy to sleep for 6 turn";
                        }
                        break;
                    case 73:
                        {
                            strs[i] = "put an enemy to sleep for 6 turn";
                        }
                        break;
                    case 74:
                        {
                            strs[i] = "paralyzes an enemy for 6 turn";
                        }
                        break;
                    case 75:
                        {
                            strs[i] = "paralyzes an enemy for 6 turn";
                        }
                        break;
                    case 76:
                        {
                            strs[i] = "berserker for 6 turn";
                        }
                        break;
                    case 77:
                        {
                            strs[i] = "berserker for 6 turn";
                        }
                        break;
                    case 78:
                        {
                            strs[i] = "Whenever attack def is reduced by -5";
                        }
                        break;
                    case 79:
                        {
                            strs[i] = "Whenever attack atk is reduced by -7";
                        }
                        break;
                    case 80:
                        {
                            strs[i] = "Whenever attack hp is reduced by -23";
                        }
                        break;
                    case 81:
                        {
                            strs[i] = "Ingnore Def";
                        }
                        break;
                    // Codes 82 to 86 are the 9% effects. Codes 87 to 90 are four named traits
                    // whose names also appear in the lore lines that GetItemDescription prints for
                    // rows starting -11 to -14.
                    case 82:
                        {
                            strs[i] = "addtional dmg 9%";
                        }
                        break;
                    case 83:
                        {
                            strs[i] = "poison dmg 9%";
                        }
                        break;
                    case 84:
                        {
                            strs[i] = "bleeding dmg 9%";
                        }
                        break;
                    case 85:
                        {
                            strs[i] = "heal 9%";
                        }
                        break;
                    case 86:
                        {
                            strs[i] = "increase critical rate by 9%";
                        }
                        break;
                    case 87:
                        {
                            strs[i] = "helper of gamer";
                        }
                        break;
                    case 88:
                        {
                            strs[i] = "Love your enemies";
                        }
                        break;
                    case 89:
                        {
                            strs[i] = "Tiredness of the blacksmith";
                        }
                        break;
                    case 90:
                        {
                            strs[i] = "Hand of Midas";
                        }
                        break;
                }
            }
        }
        else if (Linguist.instance.currentLanguage == LanguageUID.KOREAN)
        {
            // Korean mirror of the English switch, code for code, with the same gaps and shared
            // texts.
            for (int i = 0; i < trait.Length; i++)
            {
                switch (trait[i])
                {
                    case 1:
                        {
                            strs[i] = "추가 피해 1% 증가";
                        }
                        break;
                    case 2:
                        {
                            strs[i] = "독 피해 1% 증가";
                        }
                        break;
                    case 3:
                        {
                            strs[i] = "출혈 피해 1% 증가";
                        }
                        break;
                    case 4:
                        {
                            strs[i] = "회복량 1% 증가";
                        }
                        break;
                    case 5:
                        {
                            strs[i] = "치명타 확률 1% 증가";
                        }
                        break;
                    case 6:
                        {
                            strs[i] = "추가 피해 1% 증가";
                        }
                        break;
                    case 7:
                        {
                            strs[i] = "독 피해 1% 증가";
                        }
                        break;
                    case 8:
                        {
                            strs[i] = "출혈 피해 1% 증가";
                        }
                        break;
                    case 9:
                        {
                            strs[i] = "회복량 1% 증가";
                        }
                        break;
                    case 10:
                        {
                            strs[i] = "치명타 확률 1% 증가";
                        }
                        break;
                    case 11:
                        {
                            strs[i] = "3턴동안 적을 잠재움";
                        }
                        break;
                    case 12:
                        {
                            strs[i] = "3턴동안 적을 잠재움";
                        }
                        break;
                    case 13:
                        {
                            strs[i] = "3턴동안 적을 잠재움";
                        }
                        break;
                    case 14:
                        {
                            strs[i] = "3턴동안 적을 마비";
                        }
                        break;
                    case 15:
                        {
                            strs[i] = "3턴동안 적을 마비";
                        }
                        break;
                    case 16:
                        {
                            strs[i] = "3턴동안 적을 마비";
                        }
                        break;
                    case 17:
                        {
                            strs[i] = "3턴동안 광전사";
                        }
                        break;
                    case 18:
                        {
                            strs[i] = "3턴동안 광전사";
                        }
                        break;
                    case 19:
                        {
                            strs[i] = "3턴동안 광전사";
                        }
                        break;
                    case 20:
                        {
                            strs[i] = "3턴동안 광전사";
                        }
                        break;
                    case 21:
                        {
                            strs[i] = "추가 피해 3% 증가";
                        }
                        break;
                    case 22:
                        {
                            strs[i] = "독 피해 3% 증가";
                        }
                        break;
                    case 23:
                        {
                            strs[i] = "출혈 피해 3% 증가";
                        }
                        break;
                    case 24:
                        {
                            strs[i] = "회복량 3% 증가";
                        }
                        break;
                    case 25:
                        {
                            strs[i] = "치명타 확률 3% 증가";
                        }
                        break;
                    case 26:
                        {
                            strs[i] = "추가 피해 3% 증가";
                        }
                        break;
                    case 27:
                        {
                            strs[i] = "독 피해 3% 증가";
                        }
                        break;
                    case 28:
                        {
                            strs[i] = "출혈 피해 3% 증가";
                        }
                        break;
                    case 29:
                        {
                            strs[i] = "회복량 3% 증가";
                        }
                        break;
                    case 30:
                        {
                            strs[i] = "치명타 확률 3% 증가";
                        }
                        break;
                    case 31:
                        {
                            strs[i] = "대장장이의 축복";
                        }
                        break;
                    case 32:
                        {
                            strs[i] = "4턴동안 적을 잠재움";
                        }
                        break;
                    case 33:
                        {
                            strs[i] = "4턴동안 적을 잠재움";
                        }
                        break;
                    case 34:
                        {
                            strs[i] = "4턴동안 적을 잠재움";
                        }
                        break;
                    case 35:
                        {
                            strs[i] = "4턴동안 적을 마비";
                        }
                        break;
                    case 36:
                        {
                            strs[i] = "4턴동안 적을 마비";
                        }
                        break;
                    case 37:
                        {
                            strs[i] = "4턴동안 적을 마비";
                        }
                        break;
                    case 38:
                        {
                            strs[i] = "4턴동안 광전사";
                        }
                        break;
                    case 39:
                        {
                            strs[i] = "4턴동안 광전사";
                        }
                        break;
                    case 40:
                        {
                            strs[i] = "대장장이의 저주";
                        }
                        break;
                    case 41:
                        {
                            strs[i] = "추가 피해 5% 증가";
                        }
                        break;
                    case 42:
                        {
                            strs[i] = "독 피해 5% 증가";
                        }
                        break;
                    case 43:
                        {
                            strs[i] = "출혈 피해 5% 증가";
                        }
                        break;
                    case 44:
                        {
                            strs[i] = "회복량 5% 증가";
                        }
                        break;
                    case 45:
                        {
                            strs[i] = "치명타 확률 5% 증가";
                        }
                        break;
                    case 46:
                        {
                            strs[i] = "추가 피해 5% 증가";
                        }
                        break;
                    case 47:
                        {
                            strs[i] = "독 피해 5% 증가";
                        }
                        break;
                    case 48:
                        {
                            strs[i] = "출혈 피해 5% 증가";
                        }
                        break;
                    case 49:
                        {
                            strs[i] = "회복량 5% 증가";
                        }
                        break;
                    case 50:
                        {
                            strs[i] = "공격할 때마다 HP 3만큼 감소";
                        }
                        break;
                    case 51:
                        {
                            strs[i] = "연속 공격";
                        }
                        break;
                    case 52:
                        {
                            strs[i] = "5턴동안 적을 잠재움";
                        }
                        break;
                    case 53:
                        {
                            strs[i] = "5턴동안 적을 잠재움";
                        }
                        break;
                    case 54:
                        {
                            strs[i] = "5턴동안 적을 마비";
                        }
                        break;
                    case 55:
                        {
                            strs[i] = "5턴동안 적을 마비";
                        }
                        break;
                    case 56:
                        {
                            strs[i] = "5턴동안 광전사";
                        }
                        break;
                    case 57:
                        {
                            strs[i] = "5턴동안 광전사";
                        }
                        break;
                    case 58:
                        {
                            strs[i] = "5턴동안 광전사";
                        }
                        break;
                    case 59:
                        {
                            strs[i] = "공격할 때마다 DEF 2만큼 감소";
                        }
                        break;
                    case 60:
                        {
                            strs[i] = "공격할 때마다 HP 7만큼 감소";
                        }
                        break;
                    case 61:
                        {
                            strs[i] = "열 공격";
                        }
                        break;
                    case 62:
                        {
                            strs[i] = "추가 피해 7% 증가";
                        }
                        break;
                    case 63:
                        {
                            strs[i] = "독 피해 7% 증가";
                        }
                        break;
                    case 64:
                        {
                            strs[i] = "출혈 피해 7% 증가";
                        }
                        break;
                    case 65:
                        {
                            strs[i] = "회복량 7% 증가";
                        }
                        break;
                    case 66:
                        {
                            strs[i] = "치명타 확률 7% 증가";
                        }
                        break;
                    case 67:
                        {
                            strs[i] = "추가 피해 7% 증가";
                        }
                        break;
                    case 68:
                        {
                            strs[i] = "치명타 확률 7% 증가";
                        }
                        break;
                    case 69:
                        {
                            strs[i] = "공격할 때마다 ATK 2만큼 감소";
                        }
                        break;
                    case 70:
                        {
                            strs[i] = "공격할 때마다 HP 13만큼 감소";
                        }
                        break;
                    case 71:
                        {
                            strs[i] = "행 공격";
                        }
                        break;
                    case 72:
                        {
                            strs[i] = "6턴동안 적을 잠재움";
                        }
                        break;
                    case 73:
                        {
                            strs[i] = "6턴동안 적을 잠재움";
                        }
                        break;
                    case 74:
                        {
                            strs[i] = "6턴동안 적을 마비";
                        }
                        break;
                    case 75:
                        {
                            strs[i] = "6턴동안 적을 마비";
                        }
                        break;
                    case 76:
                        {
                            strs[i] = "6턴동안 광전사";
                        }
                        break;
                    case 77:
                        {
                            strs[i] = "6턴동안 광전사";
                        }
                        break;
                    case 78:
                        {
                            strs[i] = "공격할 때마다 DEF 5만큼 감소";
                        }
                        break;
                    case 79:
                        {
                            strs[i] = "공격할 때마다 ATK 7만큼 감소";
                        }
                        break;
                    case 80:
                        {
                            strs[i] = "공격할 때마다 HP 23만큼 감소";
                        }
                        break;
                    case 81:
                        {
                            strs[i] = "방어력 무시";
                        }
                        break;
                    case 82:
                        {
                            strs[i] = "추가 피해 9% 증가";
                        }
                        break;
                    case 83:
                        {
                            strs[i] = "독 피해 9% 증가";
                        }
                        break;
                    case 84:
                        {
                            strs[i] = "출혈 피해 9% 증가";
                        }
                        break;
                    case 85:
                        {
                            strs[i] = "회복량 9% 증가";
                        }
                        break;
                    case 86:
                        {
                            strs[i] = "치명타 확률 9% 증가";
                        }
                        break;
                    case 87:
                        {
                            strs[i] = "게이머의 도우미";
                        }
                        break;
                    case 88:
                        {
                            strs[i] = "원수를 사랑하라";
                        }
                        break;
                    case 89:
                        {
                            strs[i] = "대장장이의 춘곤증";
                        }
                        break;
                    case 90:
                        {
                            strs[i] = "미다스의 검";
                        }
                        break;
                }
            }
        }

        return strs;
    }

    /// <summary>
    /// Clears both the encrypted store and plain PlayerPrefs, so RATE is removed too. The in-memory
    /// fields keep their current values, and because INITIALIZE is gone, the next Awake to run will
    /// call Default again.
    /// </summary>
    public void DeleteAll()
    {
        ObscuredPrefs.DeleteAll();
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// The three Set overloads are chosen by the static type of the value, so Set(key, 1) stores an
    /// int and Set(key, 1.0f) stores a float. Each key should be read back with the getter for the
    /// type it was written with, which is why Default writes unit stats as floats.
    /// </summary>
    public void Set(string key, int value)
    {
        ObscuredPrefs.SetInt(key, value);
    }

    public void Set(string key, string value)
    {
        ObscuredPrefs.SetString(key, value);
    }

    public void Set(string key, float value)
    {
        ObscuredPrefs.SetFloat(key, value);
    }

    /// <summary>
    /// Returns 0 for a key that was never written. Awake relies on this to detect a first run, and
    /// Start relies on it to default the sound and direction flags to off.
    /// </summary>
    public int GetInt(string key)
    {
        return ObscuredPrefs.GetInt(key);
    }

    /// <summary>
    /// Reads a value that was written through the float Set overload, such as the unit stats that
    /// Default writes.
    /// </summary>
    public float GetFloat(string key)
    {
        return ObscuredPrefs.GetFloat(key);
    }

    public string GetString(string key)
    {
        return ObscuredPrefs.GetString(key);
    }

    /// <summary>
    /// Removes one encrypted key, so a later GetInt on it reads 0 again. Deleting a SKILL_DISCOV or
    /// MEDAL_DISC key therefore lets DiscoverSkill or DiscoverMedal grant that reward again.
    /// </summary>
    public void Delete(string key)
    {
        ObscuredPrefs.DeleteKey(key);
    }
}
