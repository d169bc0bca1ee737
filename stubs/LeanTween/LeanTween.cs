// Stand-in for LeanTween: real tweens of position and rotation, run each frame on scaled time by a
// hidden runner object, calling onComplete at the end.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuad, easeInOutQuad, easeSpring }

public class LTDescr
{
    internal GameObject target;
    internal Func<Vector3> from;
    internal Action<Vector3> apply;
    internal Vector3 start, to;
    internal float time, passed;
    internal bool started;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
    public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
    public LTDescr setUseEstimatedTime(bool useEstimatedTime) { return this; }

    internal float Eased(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutQuad: return t * (2f - t);
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            case LeanTweenType.easeSpring:
                return t >= 1f ? 1f : (float)((Math.Sin(t * Math.PI * (0.2f + 2.5f * t * t * t)) * Math.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t)));
            default: return t;
        }
    }
}

public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTween runner;

    static LTDescr Add(GameObject go, Func<Vector3> from, Action<Vector3> apply, Vector3 to, float time)
    {
        if (runner == null)
        {
            tweens.Clear();
            runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
            DontDestroyOnLoad(runner);
        }
        var d = new LTDescr { target = go, from = from, apply = apply, to = to, time = time };
        tweens.Add(d);
        return d;
    }

    void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.target == null) { tweens.Remove(d); continue; }
            if (!d.started) { d.started = true; d.start = d.from(); }
            d.passed += Time.deltaTime;
            float t = d.time <= 0f ? 1f : Mathf.Clamp01(d.passed / d.time);
            float e = d.Eased(t);
            d.apply(d.start + (d.to - d.start) * e);
            if (t >= 1f)
            {
                tweens.Remove(d);
                d.apply(d.to);
                d.onComplete?.Invoke();
            }
        }
    }

    public static LTDescr move(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Add(go, () => t.position, v => t.position = v, to, time);
    }
    public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Add(go, () => t.localPosition, v => t.localPosition = v, to, time);
    }
    public static LTDescr moveLocalX(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Add(go, () => t.localPosition, v => t.localPosition = v, new Vector3(to, t.localPosition.y, t.localPosition.z), time);
    }
    public static LTDescr moveLocalY(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Add(go, () => t.localPosition, v => t.localPosition = v, new Vector3(t.localPosition.x, to, t.localPosition.z), time);
    }
    public static LTDescr rotateY(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        Vector3 e = t.localEulerAngles;
        return Add(go, () => t.localEulerAngles, v => t.localEulerAngles = v, new Vector3(e.x, to, e.z), time);
    }
    public static LTDescr rotateZ(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        Vector3 e = t.localEulerAngles;
        return Add(go, () => t.localEulerAngles, v => t.localEulerAngles = v, new Vector3(e.x, e.y, to), time);
    }
}
