using UnityEngine;

/// <summary>
/// 왕 만들기 상자. csMercManager beside it opens the box for a level-50 unit when the nine jewels
/// (items 9..17) are owned and no king exists yet; KingMaker turns that unit into the king.
/// </summary>
public class csKingMaker : MonoBehaviour
{
    [SerializeField]
    UISprite objSpr;
    [SerializeField]
    GameObject box;

    int trID;

    csMercManager mercSc;

    void Awake()
    {
        mercSc = GetComponent<csMercManager>();
    }

    /// <summary>
    /// 유닛의 스프라이트 이름 설정.
    /// </summary>
    public void SetUnitSprite(int cls)
    {
        objSpr.spriteName = csWords.clsStr + cls;
    }

    /// <summary>
    /// 왕 만들기 전 세팅. The king keeps the stats it has.
    /// </summary>
    public void PreSetUnit(int ti, float[] stts)
    {
        trID = ti;
    }

    /// <summary>
    /// 활성화.
    /// </summary>
    public void SetActive(bool b)
    {
        box.SetActive(b);
    }

    /// <summary>
    /// Uses up one of each jewel, makes the unit class -1 with the star it had, and opens the
    /// king's road.
    /// </summary>
    public void KingMaker()
    {
        for (int i = csData.Inst.JEWEL_RANGE[0]; i < csData.Inst.JEWEL_RANGE[1]; i++)
        {
            csData.Inst.Set(csWords.ITEM_QUANT + i, csData.Inst.GetInt(csWords.ITEM_QUANT + i) - 1);
        }

        int star = mercSc.CasheMrcTmplt.GetStar();
        csData.Inst.Set(csWords.CLASS + trID, -1);
        csData.Inst.Set(csWords.CHARA_STAR + trID, star);
        csData.Inst.Set(csWords.IS_THERE_KING, 1);

        mercSc.SetClass(-1);
        mercSc.CasheMrcTmplt.SetClass(-1);
        mercSc.SetStar(star);
        mercSc.CasheMrcTmplt.SetStar(star);
        mercSc.SetUnitCost(mercSc.CasheMrcTmplt.GetLevel());

        SetActive(false);
        csLobbyManager.Inst.OpenKingsload();
        csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.MERC_VIEW;
    }
}
