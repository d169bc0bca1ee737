/*
 * One item slot in the box: it stores the item ID it shows, picks its icon from that ID, and keeps
 * its quantity only as label text.
 */
using UnityEngine;

public class csItemTemplate : MonoBehaviour {
    #region Inspectors

    [SerializeField]
    UILabel quantLbl;

    [SerializeField]
    UISprite iconSpr;

    #endregion

    #region Monobehaviours

    int essentialID;
    Transform tmpltTf;

    public UILabel QuantLbl => quantLbl;
    public Transform TmpltTf => tmpltTf;
    public UISprite IconSpr => iconSpr;

    void Awake() {
        tmpltTf = transform;
    }

    #endregion

    public void SetID(int i) {
        essentialID = i;

        // IDs in the stone range share the "scroll" icon; any other ID uses the item prefix plus
        // the ID.
        if (i >= csData.Inst.STONE_RANGE[0] && i < csData.Inst.STONE_RANGE[1]) {
            iconSpr.spriteName = "scroll";
        }
        else {
            iconSpr.spriteName = csWords.itmStr + i;
        }
    }

    public int GetID() {
        return essentialID;
    }

    public void SetQuant(int q) {
        quantLbl.text = q.ToString();
    }

    public int GetQuant() {
        return int.Parse(quantLbl.text);
    }
}
