/*
 * Drives one combat unit on a shared battle grid. The unit attacks other units through
 * csGrid.Inst.GridUnits, takes damage with evasion and defence, applies and expires status effects
 * and short buffs, and leaves the grid when it dies. Attack rolls damage with GetAtk and calls
 * Damage on the target. It then applies on-hit effects, which start turn-counting coroutines on
 * the target through SpecialAttack. Those coroutines poll csBattleStat.Inst.Turn every frame and
 * undo their change once the turn count passes the duration. OnEnable resets all of this state, so
 * a unit deactivated by Death can be enabled again.
 */
using System;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class csUnit : MonoBehaviour
{
    public enum UNITSTATE
    {
        IDLE, DEATH
    }

    /// <summary>
    /// Only Death sets this to DEATH, and only OnEnable sets it back to IDLE. Attack, Damage and
    /// Death return early while it is DEATH, so a dead unit neither acts nor dies twice.
    /// </summary>
    public UNITSTATE unitState;

    /// <summary>
    /// This is the index of this unit's slot in csGrid.Inst.GridUnits. Death nulls that slot, so
    /// the value must match where the unit is stored.
    /// </summary>
    public int loc;
    public ObscuredInt classID;

    /// <summary>
    /// These are the status icon sprites, and id 577 marks a free slot. StatusCheck writes indexes
    /// 0 to 4, so the array needs at least five entries.
    /// </summary>
    public tk2dSprite[] tksprs;

    /// <summary>
    /// This holds the particle object shown while a buff is active. SetBuffParticle sets it, and
    /// RemoveBuff and Death hide it.
    /// </summary>
    private GameObject bufGo;

    private Transform chTf;
    private Transform rightHandTf;
    private Transform childTf;
    /// <summary>
    /// These are temporary bonuses added on top of csStat values. The first action that uses each
    /// one spends it through RemoveBuff: an attack for bufAtk, a landed hit for bufDef, a critical
    /// for bufCri and a dodge for bufAvo.
    /// </summary>
    [SerializeField]
    private int bufAtk;
    [SerializeField]
    private int bufDef;
    /// <summary>
    /// This is the defence ignored on the next hit taken. The attacker writes it just before
    /// calling Damage and resets it to 0 right after.
    /// </summary>
    [SerializeField]
    private int armorPenetQuant;
    [SerializeField]
    private int bufCri;
    [SerializeField]
    private int bufAvo;

    private Animation ani;
    private csStat statSc;
    private tk2dSpriteAnimator tkAnim;
    private tk2dClippedSprite hpSpr;

    /// <summary>
    /// The coroutine that owns each status flag sets it when it starts and clears it on expiry. The
    /// sleep, bleed and poison loops also stop at their next frame if the flag is cleared
    /// elsewhere, as Damage does for sleeping.
    /// </summary>
    [SerializeField]
    private bool poisoning;

    [SerializeField]
    private bool bleeding;

    [SerializeField]
    private bool sleeping;

    [SerializeField]
    private bool paralyzing;

    [SerializeField]
    private bool berserker;

    [SerializeField]
    private bool isBoss;

    public Transform ChTf
    {
        get { return chTf; }
    }

    public Transform ChildTf
    {
        get { return childTf; }
    }

    public tk2dSpriteAnimator TkAnim
    {
        get { return tkAnim; }
    }

    public bool Bleeding
    {
        get { return bleeding; }

        set { bleeding = value; }
    }

    public bool Poisoning
    {
        get { return poisoning; }

        set { poisoning = value; }
    }

    public bool IsBoss
    {
        set { isBoss = value; }

        get { return isBoss; }
    }

    /// <summary>
    /// Awake caches components and child transforms. Body, Body/swordpos/righthand and HPFore must
    /// exist under this object, because the results are used directly.
    /// </summary>
    private void Awake()
    {
        chTf = transform;
        statSc = GetComponent<csStat>();
        ani = GetComponent<Animation>();
        childTf = chTf.FindChild("Body");
        tkAnim = childTf.GetComponent<tk2dSpriteAnimator>();
        rightHandTf = chTf.Find("Body/swordpos/righthand");
        hpSpr = chTf.FindChild("HPFore").GetComponent<tk2dClippedSprite>();
    }

    /// <summary>
    /// Death deactivates the object, and in Unity that also stops its coroutines. The flags and
    /// buffs those coroutines would have cleared are therefore cleared here before the unit is used
    /// again.
    /// </summary>
    private void OnEnable()
    {
        unitState = UNITSTATE.IDLE;
        if (sleeping)
        {
            sleeping = false;
        }
        if (poisoning)
        {
            poisoning = false;
        }
        if (bleeding)
        {
            bleeding = false;
        }
        if (paralyzing)
        {
            paralyzing = false;
        }
        if (berserker)
        {
            berserker = false;
        }
        if (bufAtk != 0)
        {
            bufAtk = 0;
        }
        if (bufDef != 0)
        {
            bufDef = 0;
        }
        if (bufCri != 0)
        {
            bufCri = 0;
        }
        if (bufAvo != 0)
        {
            bufAvo = 0;
        }
        if (armorPenetQuant != 0)
        {
            armorPenetQuant = 0;
        }
        childTf.localEulerAngles = Vector3.zero;
        childTf.localPosition = Vector3.zero;
        // Every icon is set to 577, which is the id GetEmptySprite treats as a free slot.
        foreach (tk2dSprite tksp in tksprs)
        {
            tksp.SetSprite(577);
        }
    }

    private void Snd_Attack()
    {
    }


    /// <summary>
    /// Performs one hit on the unit at locNum. The steps run in order: damage first, then this
    /// unit's own costs and procs, then statuses on the target, then extra strikes. It does nothing
    /// when this unit is asleep, paralyzed or dead, or when the slot is empty.
    /// </summary>
    public void Attack(int locNum)
    {
        if (sleeping || paralyzing) return;
        if (!csGrid.Inst.GridUnits[locNum])
        {
            return;
        }
        if (unitState == UNITSTATE.DEATH)
        {
            return;
        }

        ani.Play();

        // Damage is rolled once here and reused for the bleed amount below, so a critical also
        // raises the bleed.
        int tempAtk = GetAtk();

        // Armour penetration is placed on the target before Damage reads it, and it is cleared
        // after the hit.
        csGrid.Inst.GridUnits[locNum].armorPenetQuant = statSc.ArmorPenet;
        csGrid.Inst.GridUnits[locNum].Damage(tempAtk, statSc.IsIgnoreDef);

        // SuckBlood is dealt to this unit as defence-ignoring damage. It still goes through the
        // evasion roll and ReduceDmg in Damage.
        if (statSc.SuckBlood > 0)
        {
            Damage(statSc.SuckBlood, true);
        }
        // Each attack lowers this unit's own DEF and ATK by these amounts.
        if (statSc.SuckDef > 0)
        {
            statSc.DEF -= statSc.SuckDef;
        }
        if (statSc.SuckAtk > 0)
        {
            statSc.ATK -= statSc.SuckAtk;
        }
        if (statSc.Trigger)
        {
            // Each such proc has a 5% chance: a roll from Random.Range(0f, 1f) below 0.05.
            float ran = UnityEngine.Random.Range(0f, 1f);
            if (ran < 0.05f)
            {
                csSkillAttack.Inst.StartCoroutine("SkillAttack");
            }
        }
        // This puts the attacker itself to sleep with only a flag and an icon, and no timer. It
        // lasts until Damage wakes the unit or OnEnable resets it.
        if (statSc.SleepOwner)
        {
            float ran2 = UnityEngine.Random.Range(0f, 1f);
            if (ran2 < 0.05f)
            {
                sleeping = true;
                tk2dSprite sp = GetEmptySprite();
                if (sp)
                {
                    sp.spriteId = 576;
                }
            }
        }
        // Each attack takes 100 from csData.Inst.Gold.
        if (statSc.Consume)
        {
            csData.Inst.Gold -= 100;
        }

        // The target may have died in Damage, which nulls its grid slot, so the slot is checked
        // again before it is used; the attacker's own effects below run either way.
        bool targetAlive = csGrid.Inst.GridUnits[locNum];
        if (targetAlive) csGrid.Inst.GridUnits[locNum].armorPenetQuant = 0;

        // An attack buff lasts for one attack. RemoveBuff checks bufAtk first, so this call clears
        // it.
        if (bufAtk != 0)
        {
            RemoveBuff();
        }
        // Modes 0 to 3 go through the target's SpecialAttack, which skips targets that are immune
        // or already affected. Bleed per turn is BleedDmgRate times this hit's damage, so 40
        // damage at 0.25 gives 10. Poison per turn is PoisonDmgRate times the target's MHP, so
        // 0.05 of 200 gives 10.
        if (targetAlive && statSc.IsSleepEnemy > 0)
        {
            csGrid.Inst.GridUnits[locNum].SpecialAttack(
                0, statSc.IsSleepEnemy);
        }
        if (targetAlive && statSc.IsParalyzeEnemy > 0)
        {
            csGrid.Inst.GridUnits[locNum].SpecialAttack(
                1, statSc.IsParalyzeEnemy);
        }
        if (targetAlive && statSc.BleedDmgRate > 0f)
        {
            csGrid.Inst.GridUnits[locNum].SpecialAttack(
                2, Mathf.RoundToInt(tempAtk * statSc.BleedDmgRate));
        }
        if (targetAlive && statSc.PoisonDmgRate > 0f)
        {
            csGrid.Inst.GridUnits[locNum].SpecialAttack(
                3, Mathf.RoundToInt(statSc.PoisonDmgRate * 
                              csGrid.Inst.GridUnits[locNum].GetStatSc().MHP));
        }
        // Berserker is applied to this unit, not to the target.
        if (statSc.IsBerserker > 0)
        {
            SpecialAttack(4, statSc.IsBerserker);
        }
        // The extra strikes run as coroutines, so they land after this hit. Each one rolls its own
        // GetAtk and goes through the full defence calculation.
        if (statSc.IsRowAtk)
        {
            StartCoroutine("RowAttack", locNum);
        }
        if (statSc.IsColumnAtk)
        {
            StartCoroutine("ColumnAttack", locNum);
        }
        if (statSc.IsDoubleAtk)
        {
            StartCoroutine("DoubleAttack", locNum);
        }
    }

    /// <summary>
    /// Starts the status coroutine for the mode: 0 sleep, 1 paralyze, 2 bleed, 3 poison, 4
    /// berserker. For modes 0, 1 and 4 the factor is a number of turns; for 2 and 3 it is damage
    /// per turn. A matching immunity or an already active status returns at once, so statuses do
    /// not stack, and other mode values do nothing.
    /// </summary>
    public void SpecialAttack(int mode, int factor)
    {
        switch (mode)
        {
            case 0:
                if (statSc.ImmuneToSleep) return;
                if (sleeping) return;
                StartCoroutine(
                    "PutEnemySleep", factor);
                break;
            case 1:
                if (statSc.ImmuneToParalyze) return;
                if (paralyzing) return;
                StartCoroutine("ParalyzeEnemy", factor);
                break;
            case 2:
                if (statSc.ImmuneToBleed) return;
                if (bleeding) return;
                StartCoroutine("DotBleedDamage", factor);
                break;
            case 3:
                if (statSc.ImmuneToPoison) return;
                if (poisoning) return;
                StartCoroutine("DotPoisonDamage", factor);
                break;
            case 4:
                if (statSc.ImmuneToBerserker) return;
                if (berserker) return;
                StartCoroutine("BerserkerMode", factor);
                break;
        }
    }

    /// <summary>
    /// Returns the final damage of one strike. It starts from ATK plus bufAtk, doubles it and
    /// multiplies by CriDmg on a critical, then multiplies by AddDmgRate and rounds. The critical
    /// chance in percent is LCK + CriRate + bufCri against a roll from 0 to 100. For example, ATK
    /// 20 with a critical and CriDmg 1.5 gives 60, and AddDmgRate 1 returns 60.
    /// </summary>
    int GetAtk()
    {
        float atk = statSc.ATK + bufAtk;
        float ran = UnityEngine.Random.Range(0f, 100f);
        if (ran < statSc.LCK + statSc.CriRate + bufCri)
        {
            atk *= 2;
            atk *= statSc.CriDmg;
            if (bufCri != 0)
            {
                RemoveBuff();
            }
        }
        // Life steal heals by AddHealRate times the damage before AddDmgRate. It happens here,
        // before the target's evasion roll, so it applies even when the strike then misses.
        if (statSc.AddHealRate > 0f)
        {
            float healQuant = atk * statSc.AddHealRate;
            int healInt = Mathf.RoundToInt(healQuant);
            Heal(healInt);
        }
        float atkDmg = atk * statSc.AddDmgRate;
        return Mathf.RoundToInt(atkDmg);
    }

    /// <summary>
    /// Adds healQuant to CHP, redraws the HP bar and shows the amount in green.
    /// </summary>
    public void Heal(int healQuant)
    {
        statSc.CHP += healQuant;
        UpdateHP();
        StartCoroutine(
            csHUDManager.Inst.HUDUpdate(
                chTf, Color.green, healQuant.ToString()));
    }

    /// <summary>
    /// Each buff setter overwrites the old value instead of adding to it. SetBuffParticle shows
    /// nothing while any buff is nonzero, so it has to run before the setter for the particle to
    /// appear.
    /// </summary>
    public void BuffAttack(int bufQuant)
    {
        bufAtk = bufQuant;
    }

    public void BuffDefence(int bufQuant)
    {
        bufDef = bufQuant;
    }

    public void BuffCritical(int bufQuant)
    {
        bufCri = bufQuant;
    }

    public void BuffAvoid(int bufQuant)
    {
        bufAvo = bufQuant;
    }

    /// <summary>
    /// Hides the buff particle and clears only the first nonzero buff, checked in the order attack,
    /// defence, critical, avoid. This fits SetBuffParticle, which only starts a particle when no
    /// buff is set.
    /// </summary>
    void RemoveBuff()
    {
        if (bufGo) bufGo.SetActive(false);
        if (bufAtk != 0)
        {
            bufAtk = 0;
        }
        else if (bufDef != 0)
        {
            bufDef = 0;
        }
        else if (bufCri != 0)
        {
            bufCri = 0;
        }
        else if (bufAvo != 0)
        {
            bufAvo = 0;
        }
    }

    /// <summary>
    /// Offsets the given particle from this unit's position by Vector3.back and keeps it as bufGo.
    /// While any buff is active the call is ignored, so an existing particle is not replaced.
    /// </summary>
    public void SetBuffParticle(Transform tf)
    {
        if (bufAtk != 0 || bufDef != 0 || bufCri != 0 || bufAvo != 0)
        {
            return;
        }
        tf.position = chTf.position + Vector3.back;
        
        bufGo = tf.gameObject;
        
        bufGo.SetActive(true);
        csSoundManager.Inst.PlaySound(2, false, 1f);
    }

    /// <summary>
    /// Applies one incoming hit. It wakes a sleeping unit, rolls evasion, scales by ReduceDmg,
    /// subtracts defence unless it is ignored, then takes the result from CHP and handles death.
    /// The dodge chance in percent is LCK + AvoidRate + bufAvo, unless Cannotavoid is set. For
    /// example, 30 damage with ReduceDmg 0.2, DEF 10, armorPenetQuant 4 and bufDef 0 gives 24 - 6 =
    /// 18.
    /// </summary>
    public void Damage(float dmg, bool isIgnoreDef)
    {
        if (unitState == UNITSTATE.DEATH)
        {
            return;
        }
        // Any hit wakes the unit, even one that then misses. PutEnemySleep sees the cleared flag
        // and exits.
        if (sleeping)
        {
            sleeping = false;
            StatusCheck();
        }
        float ran = UnityEngine.Random.Range(0f, 100f);
        if (ran < statSc.LCK + statSc.AvoidRate + bufAvo
            && !statSc.Cannotavoid)
        {
            StartCoroutine(
                csHUDManager.Inst.HUDUpdate(chTf, Color.magenta, "MISS"));
            if (bufAvo != 0)
            {
                RemoveBuff();
            }
            return;
        }

        dmg *= 1 - statSc.ReduceDmg;
        if (!isIgnoreDef)
        {
            dmg -= (statSc.DEF - armorPenetQuant + bufDef);
            // At least 1 damage always gets through defence. With defence ignored, a small value
            // such as 0.4 rounds to 0.
            if (dmg < 1)
            {
                dmg = 1;
            }
        }

        int temp = Mathf.RoundToInt(dmg);
        statSc.CHP -= temp;
        // The defence buff is spent by the first hit that lands.
        if (bufDef != 0)
        {
            RemoveBuff();
        }

        StartCoroutine(
            csHUDManager.Inst.HUDUpdate(
                chTf, Color.red, temp.ToString()));

        // CHP is clamped at 0. UpdateHP is skipped on death because Death deactivates the object.
        if (statSc.CHP <= 0)
        {
            statSc.CHP = 0;
            Death();
        }
        else
        {
            UpdateHP();
        }
    }

    /// <summary>
    /// Rebuilds the icon row from the flags. Active statuses fill slots from index 0 in a fixed
    /// order (sleep 576, paralyze 574, bleed 575, poison 573, berserker 572), and the rest of the
    /// five slots get 577. For example, bleeding plus poisoning gives 575, 573, then three 577s. It
    /// runs whenever a status ends, because new icons take the first free slot and an ended one
    /// would otherwise leave a gap.
    /// </summary>
    void StatusCheck()
    {
        int count = 0;
        if (sleeping)
        {
            tksprs[count].SetSprite(576);
            count++;
        }
        if (paralyzing)
        {
            tksprs[count].SetSprite(574);
            count++;
        }
        if (bleeding)
        {
            tksprs[count].SetSprite(575);
            count++;
        }
        if (poisoning)
        {
            tksprs[count].SetSprite(573);
            count++;
        }
        if (berserker)
        {
            tksprs[count].SetSprite(572);
            count++;
        }
        for (int i = count; i < 5; i++)
        {
            tksprs[i].SetSprite(577);
        }
    }

    /// <summary>
    /// Returns the first icon whose id is 577, or null when every slot is in use. When it returns
    /// null, the new status simply shows no icon.
    /// </summary>
    tk2dSprite GetEmptySprite()
    {
        foreach (tk2dSprite tksp in tksprs)
        {
            if (tksp.spriteId == 577)
            {
                return tksp;
            }
        }
        return null;
    }

    /// <summary>
    /// Raises ATK by half and halves DEF, rounding each, then writes back the saved values once
    /// Turn passes the start turn plus turn. For example, ATK 21 and DEF 9 become 32 and 4. Any
    /// other change to ATK or DEF during the effect is overwritten by the restore.
    /// </summary>
    public IEnumerator BerserkerMode(int turn)
    {
        berserker = true;
        tk2dSprite sp = GetEmptySprite();
        if (sp)
        {
            sp.spriteId = 572;
        }
        int casheatk = statSc.ATK;
        int cashedef = statSc.DEF;
        statSc.ATK = Mathf.RoundToInt(statSc.ATK * 1.5f);
        statSc.DEF = Mathf.RoundToInt(statSc.DEF * 0.5f);
        int firstTurn = csBattleStat.Inst.Turn;
        while (true)
        {
            if (csBattleStat.Inst.Turn > firstTurn + turn)
            {
                statSc.ATK = casheatk;
                statSc.DEF = cashedef;
                berserker = false;
                StatusCheck();
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Adds pwr to ATK and DEF and a tenth of pwr, rounded, to LCK; pwr 25 adds 25, 25 and 2. After
    /// the same turn rule as BerserkerMode it restores all three saved values, which also discards
    /// any other change made to them meanwhile.
    /// </summary>
    public IEnumerator BlessMode(int turn, int pwr)
    {
        int casheatk = statSc.ATK;
        int cashedef = statSc.DEF;
        int cashelck = statSc.LCK;
        statSc.ATK += pwr;
        statSc.DEF += pwr;
        pwr = Mathf.RoundToInt(pwr * 0.1f);
        statSc.LCK += pwr;
        int firstTurn = csBattleStat.Inst.Turn;
        while (true)
        {
            if (csBattleStat.Inst.Turn > firstTurn + turn)
            {
                statSc.ATK = casheatk;
                statSc.DEF = cashedef;
                statSc.LCK = cashelck;
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Works like BlessMode in reverse: it subtracts pwr from ATK and DEF and a rounded tenth of
    /// pwr from LCK, then restores the saved values after the turn count.
    /// </summary>
    public IEnumerator CurseMode(int turn, int pwr)
    {
        int casheatk = statSc.ATK;
        int cashedef = statSc.DEF;
        int cashelck = statSc.LCK;
        statSc.ATK -= pwr;
        statSc.DEF -= pwr;
        pwr = Mathf.RoundToInt(pwr * 0.1f);
        statSc.LCK -= pwr;
        int firstTurn = csBattleStat.Inst.Turn;
        while (true)
        {
            if (csBattleStat.Inst.Turn > firstTurn + turn)
            {
                statSc.ATK = casheatk;
                statSc.DEF = cashedef;
                statSc.LCK = cashelck;
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Keeps the unit asleep, and Attack does nothing while it is. It ends when Turn first exceeds
    /// the start turn plus turn, so starting at turn 3 with turn 1 it ends at turn 5. It also ends
    /// early when Damage clears the flag.
    /// </summary>
    IEnumerator PutEnemySleep(int turn)
    {
        sleeping = true;
        tk2dSprite sp = GetEmptySprite();
        if (sp)
        {
            sp.spriteId = 576;
        }
        int firstTurn = csBattleStat.Inst.Turn;
        
        while (true)
        {
            if (!sleeping)
            {
                StatusCheck();
                break;
            }
            if (csBattleStat.Inst.Turn > firstTurn + turn)
            {
                sleeping = false;
                StatusCheck();
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Uses the same timing as PutEnemySleep. It ends only by turn count, because the loop never
    /// checks the paralyzing flag.
    /// </summary>
    public IEnumerator ParalyzeEnemy(int turn)
    {
        paralyzing = true;
        tk2dSprite sp = GetEmptySprite();
        if (sp)
        {
            sp.spriteId = 574;
        }
        int firstTurn = csBattleStat.Inst.Turn;
        while (true)
        {
            if (csBattleStat.Inst.Turn > firstTurn + turn)
            {
                paralyzing = false;
                StatusCheck();
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// A three-turn bleed started by SpecialAttack. It deals dmg once each time Turn changes,
    /// skipping evasion and defence, and stops when Turn passes the start plus 3 or when bleeding
    /// is cleared. For example, started at turn 2, it ticks at turns 3, 4 and 5 and ends at 6. If
    /// Turn advances by more than one between frames, only one tick is dealt.
    /// </summary>
    IEnumerator DotBleedDamage(int dmg)
    {
        int turn = 3;
        bleeding = true;
        tk2dSprite sp = GetEmptySprite();
        if (sp)
        {
            sp.spriteId = 575;
        }
        int firstTurn = csBattleStat.Inst.Turn;
        int fixTurn = csBattleStat.Inst.Turn;
        while (true)
        {
            if (!bleeding)
            {
                StatusCheck();
                break;
            }
            if (csBattleStat.Inst.Turn > firstTurn + turn)
            {
                bleeding = false;
                StatusCheck();
                break;
            }
            if(csBattleStat.Inst.Turn != fixTurn)
            {
                fixTurn = csBattleStat.Inst.Turn;
                statSc.CHP -= dmg;
                StartCoroutine(
                    csHUDManager.Inst.HUDUpdate(
                        chTf, Color.red, dmg.ToString()));
                if (statSc.CHP <= 0)
                {
                    statSc.CHP = 0;
                    Death();
                }
                UpdateHP();
            }
            yield return null;
        }
    }

    /// <summary>
    /// This version takes the duration from the caller. It shares the bleeding flag with the
    /// three-turn version, so clearing the flag stops whichever bleed is running.
    /// </summary>
    public IEnumerator DotBleedDamage(int dmg, int turn)
    {
        bleeding = true;
        tk2dSprite sp = GetEmptySprite();
        if (sp)
        {
            sp.spriteId = 575;
        }
        int firstTurn = csBattleStat.Inst.Turn;
        int fixTurn = csBattleStat.Inst.Turn;
        while (true)
        {
            if (!bleeding)
            {
                StatusCheck();
                break;
            }
            if (csBattleStat.Inst.Turn > firstTurn + turn)
            {
                bleeding = false;
                StatusCheck();
                break;
            }
            if(csBattleStat.Inst.Turn != fixTurn)
            {
                fixTurn = csBattleStat.Inst.Turn;
                statSc.CHP -= dmg;
                StartCoroutine(
                    csHUDManager.Inst.HUDUpdate(
                        chTf, Color.red, dmg.ToString()));
                if (statSc.CHP <= 0)
                {
                    statSc.CHP = 0;
                    Death();
                }
                UpdateHP();
            }
            yield return null;
        }
    }

    /// <summary>
    /// The poison version of the three-turn bleed, using the poisoning flag and icon 573. The
    /// attacker computed dmg from this unit's MHP.
    /// </summary>
    IEnumerator DotPoisonDamage(int dmg)
    {
        int turn = 3;
        poisoning = true;
        tk2dSprite sp = GetEmptySprite();
        if (sp)
        {
            sp.spriteId = 573;
        }
        int firstTurn = csBattleStat.Inst.Turn;
        int fixTurn = csBattleStat.Inst.Turn;
        while (true)
        {
            if (!poisoning)
            {
                StatusCheck();
                break;
            }
            if (csBattleStat.Inst.Turn > firstTurn + turn)
            {
                poisoning = false;
                StatusCheck();
                break;
            }
            if(csBattleStat.Inst.Turn != fixTurn)
            {
                fixTurn = csBattleStat.Inst.Turn;
                statSc.CHP -= dmg;
                StartCoroutine(
                    csHUDManager.Inst.HUDUpdate(
                        chTf, Color.red, dmg.ToString()));
                if (statSc.CHP <= 0)
                {
                    statSc.CHP = 0;
                    Death();
                }
                UpdateHP();
            }
            yield return null;
        }
    }

    /// <summary>
    /// Clips the HPFore sprite horizontally to CHP/MHP, so 30 of 120 shows the left quarter.
    /// Converting to float first keeps the division from rounding down to 0.
    /// </summary>
    public void UpdateHP()
    {
        float chp = statSc.CHP;
        float mhp = statSc.MHP;
        float ret = chp / mhp;
        hpSpr.ClipRect = new Rect(0f, 0f, ret, 1f);
    }

    /// <summary>
    /// Marks the unit DEATH, frees its grid slot, hides the buff particle, updates battle counters
    /// by tag and deactivates the object. An Enemy death adds kills and gold, and when the last
    /// enemy falls it starts MoveForward on whichever battle controller exists. The last Player
    /// death shows the Loss result. Any other tag only frees the slot and deactivates.
    /// </summary>
    public void Death()
    {
        if (unitState == UNITSTATE.DEATH)
        {
            return;
        }
        unitState = UNITSTATE.DEATH;
        // Attack and AdditionalAttack treat an empty slot as no target, so nulling it here keeps
        // them off this unit.
        csGrid.Inst.GridUnits[loc] = null;
        if (bufGo)
        {
            bufGo.SetActive(false);
            bufGo = null;
        }

        switch(tag)
        {
            case "Enemy":
                csBattleStat.Inst.NumOfEnemy--;
                csBattleStat.Inst.Kill++;
                csBattleStat.Inst.gold += statSc.Gold;
                csBattleStat.Inst.GoldUpdate();
                csSoundManager.Inst.PlaySound(3, false, 0.2f);
                CreateGoldSprite();
                if(csBattleStat.Inst.NumOfEnemy == 0)
                {
                    if (csBattleManager.Inst)
                    {
                        csBattleManager.Inst.StartCoroutine("MoveForward");
                    }
                    else if (csSpecial.Inst)
                    {
                        csSpecial.Inst.StartCoroutine("MoveForward");
                    }
                }
                break;
            case "Player":
                csBattleStat.Inst.NumOfPlayer--;
                csBattleStat.Inst.Death++;
                if(csBattleStat.Inst.NumOfPlayer == 0)
                {
                    csBattleStat.Inst.ShowResult("Loss");
                }
                break;
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Takes a pooled object of kind 2 and places it at this unit. It picks the animation from
    /// statSc.Gold: above 100 is gold, above 50 silver, above 0 copper; for example, 60 picks
    /// silver. A Gold of 0 or less sends no SetAnim, and SetAnim does not require a receiver.
    /// </summary>
    void CreateGoldSprite()
    {
        int gold = statSc.Gold;

        Transform tf = csObjectPool.Inst.GetObj(2);
        tf.gameObject.SetActive(true);

        if(gold > 100)
        {
            gold -= 100;
            tf.SendMessage("SetAnim", "gold", SendMessageOptions.DontRequireReceiver);
        }
        else if(gold > 50)
        {
            gold -= 50;
            tf.SendMessage("SetAnim", "silver", SendMessageOptions.DontRequireReceiver);
        }
        else if(gold > 0)
        {
            gold -= 10;
            tf.SendMessage("SetAnim", "copper", SendMessageOptions.DontRequireReceiver);
        }
        tf.localPosition = chTf.position;
    }

    /// <summary>
    /// Strikes the same slot again after 0.2 seconds if it is still occupied.
    /// </summary>
    IEnumerator DoubleAttack(int locNum)
    {
        yield return new WaitForSeconds(0.2f);
        AdditionalAttack(locNum);
    }

    /// <summary>
    /// Hits the paired slot: an even index pairs with the next one and an odd index with the
    /// previous one, so 4 pairs with 5 and 7 with 6.
    /// </summary>
    IEnumerator ColumnAttack(int locNum)
    {
        yield return new WaitForEndOfFrame();
        if (locNum % 2 == 0)
        {
            AdditionalAttack(locNum + 1);
        }
        else
        {
            AdditionalAttack(locNum - 1);
        }
    }

    /// <summary>
    /// Hits the other two slots of locNum's group, one frame apart. The groups are 0/2/4, 1/3/5,
    /// 6/8/10 and 7/9/11, so locNum 2 hits 0 and then 4. An index outside 0 to 11 hits nothing.
    /// </summary>
    public IEnumerator RowAttack(int locNum)
    {
        yield return new WaitForEndOfFrame();
        switch (locNum)
        {
            case 0:
                AdditionalAttack(2);
                yield return new WaitForEndOfFrame();
                AdditionalAttack(4);
                break;
            case 1:
                AdditionalAttack(3);
                yield return new WaitForEndOfFrame();
                AdditionalAttack(5);
                break;
            case 2:
                AdditionalAttack(0);
                yield return new WaitForEndOfFrame();
                AdditionalAttack(4);
                break;
            case 3:
                AdditionalAttack(1);
                yield return new WaitForEndOfFrame();
                AdditionalAttack(5);
                break;
            case 4:
                AdditionalAttack(0);
                yield return new WaitForEndOfFrame();
                AdditionalAttack(2);
                break;
            case 5:
                AdditionalAttack(1);
                yield return new WaitForEndOfFrame();
                AdditionalAttack(3);
                break;
            case 6:
                AdditionalAttack(8);
                yield return new WaitForEndOfFrame();
                AdditionalAttack(10);
                break;
            case 7:
                AdditionalAttack(9);
                yield return new WaitForEndOfFrame();
                AdditionalAttack(11);
                break;
            case 8:
                AdditionalAttack(6);
                yield return new WaitForEndOfFrame();
                AdditionalAttack(10);
                break;
            case 9:
                AdditionalAttack(7);
                yield return new WaitForEndOfFrame();
                AdditionalAttack(11);
                break;
            case 10:
                AdditionalAttack(8);
                yield return new WaitForEndOfFrame();
                AdditionalAttack(6);
                break;
            case 11:
                AdditionalAttack(7);
                yield return new WaitForEndOfFrame();
                AdditionalAttack(9);
                break;
        }
    }

    /// <summary>
    /// A bonus strike with a fresh GetAtk roll and normal defence that skips an empty slot. It
    /// applies no on-hit effects and no armour penetration.
    /// </summary>
    void AdditionalAttack(int locNum)
    {
        if (csGrid.Inst.GridUnits[locNum])
        {
            csGrid.Inst.GridUnits[locNum].Damage(GetAtk(), false);
        }
    }

    public Transform GetRightHand()
    {
        return rightHandTf;
    }

    public csStat GetStatSc()
    {
        return statSc;
    }
}
