/*
 * Lets the player put characters into six deploy slots, saves the layout and then loads the next
 * scene. Start builds one pooled template button per possible character, and each button is wired
 * to Select. ArrangeCharaInDplBox fills the slot icons and locs from stored LOCATION values, then
 * lays out the templates of existing characters in a grid. Placing a character takes a Select
 * followed by a SelectLoc, and isSelected links the two calls. SaveDeploy writes locs back to
 * storage before Engage picks a scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csDeployBoxManager : MonoBehaviour
{
    /// <summary>
    /// Prefix joined with a class number to form a sprite name; class 3 gives "ch_3".
    /// </summary>
    const string clsStr = "ch_";
    const string emptyStr = "empty";

    /// <summary>
    /// Id of the character picked in Select, held until SelectLoc places it in a slot.
    /// </summary>
    int essentialID;
    int classID;
    /// <summary>
    /// True from a Select that picks a character until the SelectLoc that places it; while false,
    /// SelectLoc empties the clicked slot instead.
    /// </summary>
    bool isSelected;

    /// <summary>
    /// Character id for each slot, index 0 to 5, kept in step with iconSprites; 0 marks an empty
    /// slot.
    /// </summary>
    int[] locs = new int[6];

    [SerializeField]
    GameObject highlightBox;

    [SerializeField]
    UISprite[] iconSprites;

    /// <summary>
    /// Highlight of the picked template, turned on only when SelectLoc actually places that
    /// character.
    /// </summary>
    GameObject casheHighlight;

    [SerializeField]
    Transform charaInDplBx;

    static csDeployBoxManager inst;

    List<csDeployTemplate> dplTemplates = new List<csDeployTemplate>();

    public GameObject HighlightBox { get { return highlightBox; } }

    public int[] Locs
    {
        get { return locs; }
        set { locs = value; }
    }

    public UISprite[] IconSprites { get { return iconSprites; } }

    public static csDeployBoxManager Inst
    {
        get
        {
            // Found with FindObjectOfType on first use and cached; stays null if no instance
            // exists in the scene.
            if (inst == null) inst = FindObjectOfType<csDeployBoxManager>();
            return inst;
        }
    }

    void Start()
    {
        SettingInAdvance();
    }

    void SettingInAdvance()
    {
        // One template per character index 1..MaxChar, so dplTemplates.Count equals MaxChar and
        // ArrangeCharaInDplBox can index it with a running count.
        for (var i = 1; i <= csData.Inst.MaxChar; ++i)
        {
            var tr = csObjectPool.Inst.GetObj(0);
            tr.parent = charaInDplBx;
            tr.localScale = Vector3.one;

            var sc = tr.GetComponent<csDeployTemplate>();
            dplTemplates.Add(sc);

            var btn = tr.GetComponent<UIButton>();
            // Binds the click to this.Select by name, passing the template itself as Select's only
            // argument.
            var evtDlg = new EventDelegate(this, "Select");
            var parameter = new EventDelegate.Parameter();
            parameter.obj = sc;
            parameter.expectedType = typeof(csDeployTemplate);
            evtDlg.parameters[0] = parameter;

            EventDelegate.Add(btn.onClick, evtDlg);
        }

        // Templates start hidden; ArrangeCharaInDplBox shows only those of existing characters.
        for (var i = 0; i < dplTemplates.Count; ++i)
        {
            dplTemplates[i].gameObject.SetActive(false);
        }
    }

    public void Select(csDeployTemplate csdt)
    {
        // A lit highlight means the character is deployed; clicking again undeploys it by emptying
        // every slot that holds its id.
        if (csdt.highlightGo.activeSelf)
        {
            csdt.highlightGo.SetActive(false);
            for (var i = 0; i < locs.Length; ++i)
            {
                if (locs[i] == csdt.GetID())
                {
                    locs[i] = 0;
                    iconSprites[i].spriteName = emptyStr;
                }
            }
        }
        else
        {
            // Otherwise the character is only picked, and its highlight is cached so that it
            // lights only after SelectLoc places it.
            essentialID = csdt.GetID();
            classID = csdt.GetClass();
            casheHighlight = csdt.highlightGo;
            isSelected = true;
            highlightBox.SetActive(true);
        }
    }

    public void SelectLoc(GameObject go)
    {
        // Slot number is the GameObject name minus its first character, so a one-letter name
        // followed by 2 gives slot 2; int.Parse throws if the rest is not a number.
        var num = int.Parse(go.name.Substring(1));
        // With nothing picked, clicking a slot empties it and turns off the highlight of the
        // template whose id was in it.
        if (!isSelected)
        {
            iconSprites[num].spriteName = emptyStr;
            for (var i = 0; i < dplTemplates.Count; ++i)
            {
                if (dplTemplates[i].GetID() == locs[num])
                    dplTemplates[i].highlightGo.SetActive(false);
            }

            locs[num] = 0;
        }
        else if (locs[num] != 0)
        {
            // A picked character cannot go into an occupied slot; the pick stays pending.
            return;
        }
        else
        {
            // Also refused if the picked id already sits in another slot, so one id never fills
            // two slots; isSelected stays true.
            for (int i = 0; i < 6; ++i)
                if (locs[i] == essentialID)
                {
                    return;
                }
            isSelected = false;
            locs[num] = essentialID;
            casheHighlight.SetActive(true);
            iconSprites[num].spriteName = clsStr + classID;
            highlightBox.SetActive(false);
        }
    }

    public IEnumerator ArrangeCharaInDplBox()
    {
        // Restores the six slots from saved LOCATION keys; an id above 0 shows its class icon, any
        // other value resets the slot to empty.
        for (var i = 0; i < 6; ++i)
        {
            var trID = csData.Inst.GetInt(csWords.LOCATION + i);
            if (trID > 0)
            {
                var cls = csData.Inst.GetInt(csWords.CLASS + trID);
                iconSprites[i].spriteName = clsStr + cls;
                locs[i] = trID;
            }
            else
            {
                iconSprites[i].spriteName = emptyStr;
                locs[i] = 0;
            }
        }

        yield return new WaitForEndOfFrame();

        var num = 0;
        int y = 0;
        var panelSc = charaInDplBx.GetComponentInParent<UIPanel>();
        // A clip width above 400 gives 5 columns starting at x -148, otherwise 4 columns starting
        // at -111; cells are 74 units apart.
        var constX = panelSc.baseClipRegion.z > 400 ? -148 : -111;
        var limit = panelSc.baseClipRegion.z > 400 ? 5 : 4;

        var x = constX;
        for (var i = 1; i <= csData.Inst.MaxChar; ++i)
        {
            var trID = csData.Inst.GetInt(csWords.TRUE_ID + i);
            // num is not advanced, so the template hidden here is reused by the next existing
            // character.
            if (trID == 0)
            {
                dplTemplates[num].gameObject.SetActive(false);
                continue;
            }

            var lv = csData.Inst.GetInt(csWords.LEVEL + i);
            var cls = csData.Inst.GetInt(csWords.CLASS + i);
            dplTemplates[num].TmpltTf.localPosition = new Vector2(x, y);
            // The template id is the loop index i, and locs entries are matched against this
            // index.
            dplTemplates[num].SetID(i);
            dplTemplates[num].SetLevel(lv);
            dplTemplates[num].SetClass(cls);
            dplTemplates[num].SetStar(csData.Inst.GetStar(cls));

            // Re-lights templates whose character is already in a restored slot.
            for (var j = 0; j < 6; ++j)
                if (locs[j] == i) dplTemplates[num].highlightGo.SetActive(true);

            dplTemplates[num].gameObject.SetActive(true);
            num++;
            x += 74;
            // With limit 4, the fourth template moves x back to constX and y down to -74.
            if (num % limit == 0)
            {
                y -= 74;
                x = constX;
            }
        }
    }

    /// <summary>
    /// Filled slots are written to LOCATION plus the slot index, and empty slots have their key
    /// deleted so no old id remains.
    /// </summary>
    public void SaveDeploy()
    {
        for (var i = 0; i < locs.Length; ++i)
        {
            if (locs[i] > 0)
            {
                csData.Inst.Set(csWords.LOCATION + i, locs[i]);
            }
            else
            {
                csData.Inst.Delete(csWords.LOCATION + i);
            }
        }
    }

    public void StartBtn()
    {
        System.GC.Collect();

        // Counts filled slots; fewer than two shows an info label instead of starting.
        var num = 0;
        for (var i = 0; i < locs.Length; ++i)
            if (locs[i] > 0) num++;
        if (num < 2)
        {
            csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_DEPLOY);
        }
        else
        {
            StartCoroutine("Engage");
        }
    }

    IEnumerator Engage()
    {
        yield return new WaitForEndOfFrame();

        SaveDeploy();

        // Special above 0 takes the special flow; a value of 8 always loads "special" through
        // "load", otherwise the special event scene plays when SPECIAL_EVENT equals Special - 1.
        if (csData.Inst.Special > 0)
        {
            if (csData.Inst.Special == 8)
            {
                csData.Inst.sceneName = "special";
                Application.LoadLevel("load");
            }
            else if (csData.Inst.GetInt(csWords.SPECIAL_EVENT) == csData.Inst.Special - 1)
            {
                Application.LoadLevel("specialevent");
            }
            else
            {
                csData.Inst.sceneName = "special";
                Application.LoadLevel("load");
            }
        }
        else if (csData.Inst.Stage == 0)
        {
            // csEvent's End4 sets EVENT to Chapter + 1, so this event scene plays once per chapter
            // and later starts go to battle.
            if (csData.Inst.GetInt(csWords.EVENT) == csData.Inst.Chapter)
            {
                Application.LoadLevel("event");
            }
            else
            {
                csData.Inst.sceneName = "battle";
                Application.LoadLevel("load");
            }
        }
        else
        {
            csData.Inst.sceneName = "battle";
            Application.LoadLevel("load");
        }
    }

    public void KingsLoad()
    {
        System.GC.Collect();
        // Sets Special to 9 and loads the special scene without checking slots or calling
        // SaveDeploy.
        csData.Inst.Special = 9;
        csData.Inst.sceneName = "special";
        Application.LoadLevel("load");
    }
}
