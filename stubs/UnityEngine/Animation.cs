// Stand-in for Unity's Animation: remembers the clip it was last asked to play.
using System;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        [NonSerialized] internal string lastClip;

        public void CrossFade(string animation)
        {
            lastClip = animation;
        }
    }
}
