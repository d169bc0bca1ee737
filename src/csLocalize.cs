/*
 * Sets the sibling UILabel's text to the localized string for id, with csData's font for English.
 */
using UnityEngine;

public class csLocalize : MonoBehaviour {
    public StringUID id;

    void Awake()
    {
        UILabel lbl = GetComponent<UILabel>();
        if( Linguist.instance.currentLanguage == LanguageUID.ENGLISH )
        {
            lbl.trueTypeFont = csData.Inst.kennyFont;
        }
        lbl.text = Linguist.instance.GetString(id);
    }
}
