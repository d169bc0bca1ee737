/*
 * Turns this object to zero rotation once, on the first frame the character's x passes this
 * object's x, and stops checking after that.
 */
using UnityEngine;

public class csEnding : MonoBehaviour
{
    public Transform chara;

    Transform meTf;

    bool look;

    void Start()
    {
        meTf = transform;
    }

    void Update()
    {
        if (look) return;

        if (chara.position.x > meTf.position.x)
        {
            look = true;
            meTf.localEulerAngles = Vector3.zero;
        }
    }
}
