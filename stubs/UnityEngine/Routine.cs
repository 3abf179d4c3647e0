// Part of the stand-in's Host: one running coroutine and the waits it yielded.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class Routine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float wakeAt;
        internal int steppedFrame;
    }
}
