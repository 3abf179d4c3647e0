// Stand-in for Unity's Component: a part of one GameObject, with the shortcuts Unity 4 gives it.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        internal override bool IsGone { get { return destroyed || owner == null || owner.destroyed; } }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public Renderer renderer { get { return owner.renderer; } }
        public Rigidbody rigidbody { get { return owner.rigidbody; } }
        public AudioSource audio { get { return owner.audio; } }
        public Animation animation { get { return owner.animation; } }

        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() where T : Component
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return owner.GetComponents<T>();
        }
    }
}
