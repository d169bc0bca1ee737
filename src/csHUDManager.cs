/*
 * Shows a floating text after the current frame ends. It takes pooled object 1 and activates it,
 * which starts csHUD's Pop, then puts it one unit above pnt at unit scale. Colour and text are
 * then sent by message.
 */
using UnityEngine;
using System.Collections;

public class csHUDManager : MonoBehaviour
{
    static csHUDManager inst;

    public static csHUDManager Inst
    {
        get
        {
            if (inst == null)
                inst = FindObjectOfType<csHUDManager>();
            return inst;
        }
    }

    public IEnumerator HUDUpdate(Transform pnt, Color color, string str)
    {
        yield return new WaitForEndOfFrame();

        var tf = csObjectPool.Inst.GetObj(1);
        tf.gameObject.SetActive(true);
        tf.parent = pnt;
        tf.localScale = Vector3.one;
        tf.localPosition = Vector3.up;

        // With DontRequireReceiver, a pooled object without these methods ignores the messages
        // instead of logging an error.
        tf.SendMessage("SetColor", color, SendMessageOptions.DontRequireReceiver);
        tf.SendMessage("SetLabel", str, SendMessageOptions.DontRequireReceiver);
    }
}
