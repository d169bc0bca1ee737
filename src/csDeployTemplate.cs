/*
 * One deploy-box button that shows a character's class icon, level and 0 to 5 stars, and carries
 * the character id that csDeployBoxManager matches against slots. The class is not stored as a
 * field; GetClass parses it back from the icon sprite name.
 */
using UnityEngine;

public class csDeployTemplate : MonoBehaviour
{
    [SerializeField]
    UISprite iconSpr;

    [SerializeField]
    UILabel lvLbl;

    [SerializeField]
    GameObject[] starGos;

    public GameObject highlightGo;

    Transform tmpltTf;

    /// <summary>
    /// Character index set by ArrangeCharaInDplBox; SetStar also uses it as a key suffix.
    /// </summary>
    int essentialID;

    public Transform TmpltTf { get { return tmpltTf; } }

    void Awake()
    {
        tmpltTf = transform;
    }

    public void SetID(int i)
    {
        essentialID = i;
    }

    public int GetID()
    {
        return essentialID;
    }

    public void SetLevel(int lvl)
    {
        lvLbl.text = csWords.lvStr + lvl;
    }

    public void SetClass(int cls)
    {
        iconSpr.spriteName = csWords.clsStr + cls;
    }

    public int GetClass()
    {
        // Drops the first three characters of the sprite name, so "ch_4" gives 4; this needs the
        // prefix written by SetClass to be three characters long.
        return int.Parse(iconSpr.spriteName.Substring(3));
    }

    // star setting for -1 ~ 5 , -1 == cal at charadata
    public void SetStar(int star)
    {
        // A negative value reads the star count from saved data for essentialID, so SetID must run
        // before SetStar.
        if (star < 0) star = csData.Inst.GetInt(csWords.CHARA_STAR + essentialID);
        // Values above 5 match no case and leave the stars as they were.
        switch (star)
        {
            case 0: StarActivator(false, false, false, false, false); break;
            case 1: StarActivator(true, false, false, false, false); break;
            case 2: StarActivator(true, true, false, false, false); break;
            case 3: StarActivator(true, true, true, false, false); break;
            case 4: StarActivator(true, true, true, true, false); break;
            case 5: StarActivator(true, true, true, true, true); break;
        }
    }

    /// <summary>
    /// Needs starGos to have at least five entries.
    /// </summary>
    void StarActivator(bool bool0, bool bool1, bool bool2, bool bool3, bool bool4)
    {
        starGos[0].SetActive(bool0);
        starGos[1].SetActive(bool1);
        starGos[2].SetActive(bool2);
        starGos[3].SetActive(bool3);
        starGos[4].SetActive(bool4);
    }
}
