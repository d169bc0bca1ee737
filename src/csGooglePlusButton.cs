/*
 * Creates a plus button for a store page at Start, anchored top-left, and exposes show and hide
 * through a static instance set in Awake. Both methods check IsShowed first, so repeated calls do
 * nothing.
 */
using UnityEngine;

public class csGooglePlusButton : MonoBehaviour
{
    AN_PlusButton PlusButton;

    static csGooglePlusButton inst;

    public static csGooglePlusButton Inst
    {
        // No lookup fallback here: the instance stays null until Awake runs.
        get { return inst; }
    }

    void Awake()
    {
        inst = this;
    }

    string PlusUrl = "https://market.android.com/details?id=com.bririfen.nnmfghtr1";

    void Start()
    {
        PlusButton = new AN_PlusButton(PlusUrl, AN_PlusBtnSize.SIZE_STANDARD, AN_PlusBtnAnnotation.ANNOTATION_BUBBLE);
        PlusButton.SetGravity(TextAnchor.UpperLeft);
    }

    public void ShowBtn()
    {
        if (!PlusButton.IsShowed) PlusButton.Show();
    }

    public void HideBtn()
    {
        if (PlusButton.IsShowed) PlusButton.Hide();
    }
}
