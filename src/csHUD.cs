/*
 * Floating text popup: each time the object is enabled, it tweens its local y to 2 over half a
 * second, then detaches from its parent and deactivates. SetColor and SetLabel are private and are
 * reached by name through csHUDManager's SendMessage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csHUD : MonoBehaviour
{
    tk2dTextMesh fnt;

    Transform tf;

    [SerializeField]
    LeanTweenType easeType = LeanTweenType.easeSpring;

    void Awake()
    {
        tf = transform;
        fnt = GetComponent<tk2dTextMesh>();
    }

    void SetColor(Color c)
    {
        fnt.color = c;
    }

    void SetLabel(string str)
    {
        fnt.text = str;
    }

    void OnEnable()
    {
        StartCoroutine("Pop");
    }

    IEnumerator Pop()
    {
        // Starts the tween after HUDUpdate has parented and positioned the popup in the same frame
        // as its activation.
        yield return new WaitForEndOfFrame();

        LeanTween.moveLocalY(gameObject, 2f, 0.5f).setEase(easeType).setOnComplete(OnEnd);
    }

    void OnEnd()
    {
        // Unparents first so the popup no longer follows its former parent.
        tf.parent = null;
        gameObject.SetActive(false);
    }
}
