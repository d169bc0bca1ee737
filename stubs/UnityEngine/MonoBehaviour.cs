// Stand-in for Unity's engine (UnityEngine): MonoBehaviour with coroutines and Invoke, run by World.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Yield instructions and MonoBehaviour, whose coroutine, stop and Invoke calls are handed to
    /// World, which records them and steps them each frame.
    /// </summary>
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done, endOfFrame;
        internal float waitUntil;
        internal int resumeFrame;
        internal Coroutine waitFor;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object r = World.Invoke(this, methodName, value, out bool found);
            if (!found) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return r is IEnumerator e ? World.StartCoroutine(this, e, methodName) : null;
        }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in World.coroutines) if (c.owner == this && c.methodName == methodName) c.done = true;
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in World.coroutines) if (c.owner == this && c.routine == routine) c.done = true;
        }
        public void StopCoroutine(Coroutine co) { if (co != null) co.done = true; }

        public void Invoke(string methodName, float time) { World.AddInvoke(this, methodName, time); }
    }
}
