/*
 * Identifiers for strings, numbered implicitly from 0 in declaration order, so EXPLAIN is 0 and
 * BATTLE is 1.
 */
using UnityEngine;

public enum StringUID
{
    EXPLAIN,
    BATTLE,
    MERC,
    SKILL,
    ITEM,
    CREDIT,
    SALLY,
    LEVELUP,
    FIRE,
    UPGRADE,
    SELL,
    QUIT,
    /// <summary>
    /// Names that share a line still each take the next integer, so YES is 12 and NO is 13.
    /// </summary>
    YES, NO,
    EQUIP, EQUIPPED, MAIN, RESUME,
    INFO_RESOURCE,
    INFO_GOLD,
    NEXT_STAGE,
    REPLAY,
    SHOP,
    BUY,
    INFO_DEPLOY,
    UNEQUIP,
    INFO_GEM,
    STAT, PILL, BERSERKER, BLEEDING, POISON, PARAL, SLEEP,
    WAVE,
    TIME_GAUGE, SKILL_GAUGE,
    INFINITE,
    RABBITFOOT,
    INFO_RABBITFOOT,
    INFO_STOCK,
    EXIT, RELEASE,
    RESET
}
