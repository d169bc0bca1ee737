/*
 * Each frame, moves this object smoothly toward the target position plus a fixed offset, and does
 * nothing while target is unset.
 */
using UnityEngine;

public class csFollowCamera : MonoBehaviour
{
    public Transform target;
    /// <summary>
    /// Roughly the time in seconds SmoothDamp takes to catch up; larger values lag more.
    /// </summary>
    public float dampTime = 1;

    Vector3 velocity = Vector3.zero;

    /// <summary>
    /// Position kept relative to the target: 1 right, 3 down and 10 back on z.
    /// </summary>
    readonly Vector3 offset = new Vector3(1, -3, -10);

    Transform camTf;

    void Awake()
    {
        camTf = transform;
    }

    void Update()
    {
        if (target)
        {
            var vec = target.position + offset;
            camTf.position = Vector3.SmoothDamp(camTf.position, vec, ref velocity, dampTime);
        }
    }
}
