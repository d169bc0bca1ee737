/*
 * Drives the battle time and skill gauges. TimeCal loops forever, each frame lowering limitTime by
 * the frame time and drawing it as a fraction of MaxLimitTime. At zero or below it resets the
 * skill gauge, submits any new best Highest and asks the active battle controller to run
 * EnemyAttack. This class never refills limitTime, so that path repeats every frame until other
 * code sets LimitTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csGaugeManager : MonoBehaviour
{
    float limitTime = 0.5f;

    float skillTime;

    public UISprite timeGauge;
    public UISprite skillGauge;

    bool isAtk;

    public int preHighest;

    static csGaugeManager inst;

    public float LimitTime
    {
        get { return limitTime; }
        set { limitTime = value; }
    }

    public float SkillTime
    {
        get { return skillTime; }
        set { skillTime = value; }
    }

    public static csGaugeManager Inst
    {
        get
        {
            if (inst == null) inst = FindObjectOfType<csGaugeManager>();
            return inst;
        }
    }

    void Start()
    {
        preHighest = csData.Inst.GetInt(csWords.HIGHEST);
    }

    /// <summary>
    /// 스킬 게이지 바 업데이트.
    /// 전투 스크립트에서 쓰는 시간(stime)에 현재 스킬 시간을 반환합니다.
    /// </summary>
    /// <param name="stime">보내고자 하는 게이지 양</param>
    public void SkillGaugeUpdate(out float stime)
    {
        // 0.0625 is 1/16, so sixteen calls fill the gauge; skillTime is not capped at 1.
        skillTime += 0.0625f;
        skillGauge.fillAmount = skillTime;
        stime = skillTime;
    }

    /// <summary>
    /// 스킬 게이지 초기화.
    /// </summary>
    public void SkillGuageInit()
    {
        skillTime = 0;
        skillGauge.fillAmount = skillTime;
    }

    public void CalcHighest()
    {
        // Submits only a best above the previous one; Highest is reset to 0 on every call.
        if (csBattleStat.Inst.Highest > preHighest)
        {
            csGooglePlay.Inst.SummitScore("YOUR_LEADERBOARD_ID", csBattleStat.Inst.Highest);
            preHighest = csBattleStat.Inst.Highest;
        }

        csBattleStat.Inst.Highest = 0;
        csBattleStat.Inst.TurnUpdate();
    }

    #region TimeCal

    public IEnumerator TimeCal()
    {
        while (true)
        {
            yield return null;

            TimeGaugeUpdate();
        }
    }

    /// <summary>
    /// 시간 게이지 용. 매 프레임 호출됩니다.
    /// </summary>
    void TimeGaugeUpdate()
    {
        limitTime -= Time.deltaTime;
        timeGauge.fillAmount = limitTime / csData.Inst.MaxLimitTime;

        if (limitTime <= 0)
        {
            SkillGuageInit();
            CalcHighest();
            EnemyAttack();
        }
    }

    void EnemyAttack()
    {
        // isAtk blocks repeats for 0.25 s, because TimeGaugeUpdate calls this every frame while
        // limitTime stays at or below zero.
        if (isAtk) return;

        isAtk = true;

        // csBattleManager is preferred; csSpecial is used only when no battle manager is found.
        if (csBattleManager.Inst) csBattleManager.Inst.StartCoroutine("EnemyAttack");
        else if (csSpecial.Inst) csSpecial.Inst.StartCoroutine("EnemyAttack");

        Invoke("SetIsAtkFalse", 0.25f);
    }

    void SetIsAtkFalse()
    {
        isAtk = false;
    }

    #endregion
}
