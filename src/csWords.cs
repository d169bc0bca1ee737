/*
 * Holds the keys that csData reads and writes, along with short text pieces. Many keys are
 * prefixes joined to a number, as with WEAPON_LEVEL plus a mercenary id or ITEM_QUANT plus item
 * number 150, so each mercenary or item gets its own entry.
 */
using UnityEngine;

/// <summary>
/// Every member is a static readonly string, read through the class name, as in csWords.GOLD.
/// </summary>
public class csWords {

	public static readonly string INFINITE_WAVE = "nfntwv";
	public static readonly string ENDING = "endinging";

	// count
	public static readonly string MAX_CHAR = "mxchr";

	// constant
	public static readonly string GOLD = "gd";
	public static readonly string RATE = "rate";
	public static readonly string SFX = "sfx";
	public static readonly string MUSIC = "msc";
	public static readonly string BLOCK_DIR = "blckdrctn";
	public static readonly string TUTORIAL = "tutorial";
	
	// counted value
	public static readonly string HIGHEST = "hghst";
	public static readonly string KILL = "kill";
	public static readonly string DEATH = "death";
	public static readonly string SUCCESS_TAP = "sccsstp";
	public static readonly string TOTAL_TAP = "ttltp";
	
	public static readonly string EVENT = "event";
	public static readonly string CHARA_STAR = "chrstar";
	public static readonly string SPECIAL_INVITE = "specialinvite";
	public static readonly string SPECIAL_EVENT = "specialevent";
	public static readonly string SPECIAL_CLEAR = "specialclear";
	public static readonly string IS_THERE_KING = "isthereking";
	public static readonly string CLEAR_STAGE = "clrstg";
	//stage
	public static readonly string LOCATION = "lctn";

	// mercenary
	public static readonly string TRUE_ID = "trdxpkj";
	public static readonly string CLASS = "trlvcls";
	public static readonly string CLASS_DISCV = "trlvdscv";
	public static readonly string LEVEL = "trlvlkj";
	public static readonly string TRAIT = "trait";

	// stat
	public static readonly string HP = "stathp";
	public static readonly string ATK = "statatk";
	public static readonly string DEF = "statdef";
	public static readonly string LCK = "statlck";

	// accessory
	public static readonly string RING = "accring";
	public static readonly string NECKLACE = "accncklc";
	public static readonly string RING2 = "accbk";
	public static readonly string MEDAL = "accmdl";
	public static readonly string POTION = "accptn";

	// weapon
	public static readonly string WEAPON_SPRITE = "wpnspr";
	/// <summary>
	/// Joined to a mercenary id, it stores the weapon level that csWeaponManager caps at 99.
	/// </summary>
	public static readonly string WEAPON_LEVEL = "wpnlv";
	public static readonly string WEAPON_EXP = "wpnspr";
	/// <summary>
	/// Joined to a mercenary id, these store the weapon's accumulated attack and defense as floats.
	/// </summary>
	public static readonly string WEAPON_ATK = "wpnatk";
	public static readonly string WEAPON_DEF = "wpndef";
	/// <summary>
	/// The stored value is a slash-separated list of trait codes, in which csWeaponManager looks
	/// for 31 and 40.
	/// </summary>
	public static readonly string WEAPON_TRAIT = "wpntrt";

	// small string
	public static readonly string lvStr = "LV.";
	/// <summary>
	/// These are pieces for building labels and asset names; gdStr and gemStr start with a space so
	/// they can follow a number directly, so "100" plus gdStr gives "100 gold".
	/// </summary>
	public static readonly string clsStr = "ch_";
	public static readonly string wpnStr = "w_";
	public static readonly string itmStr = "itm_";
	public static readonly string gdStr = " gold";
	public static readonly string ani = "_wlk_e";

	public static readonly string sklStr = "skill_";
	public static readonly string gemStr = " gem";

	// item
	public static readonly string ITEM_QUANT = "itmqnt";

	// skill
	public static readonly string SKILL_EQUIP = "skllqp";
	public static readonly string SKILL_DISCOV = "sklldscv";
	public static readonly string SKILL_STAR = "sklldstr";
	public static readonly string SKILL_LEVEL = "sklldlvl";
	public static readonly string SKILL_TARGET = "sklltgt";
	public static readonly string SKILL_POWER = "sklldpwr";

	// medal
	public static readonly string MEDAL_DISC = "mdldsc";
}
