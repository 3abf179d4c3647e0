// Stand-in for Unity's MonoBehaviour: the scripts' base, run by Host's frame loop.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Scripts' coroutines are handed to Host, which resumes them after each frame's Update.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool on;
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Host.StartCoroutine(this, (IEnumerator)Host.Call(this, methodName, null));
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return Host.StartCoroutine(this, (IEnumerator)Host.Call(this, methodName, value));
        }
    }
}
