// Stand-in for Unity's Object: a name, copying, destruction, and a destroyed object equal to null.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A destroyed object compares equal to null, as in Unity; Destroy only queues the object, and
    /// Host removes it after the frame's OnGUI.
    /// </summary>
    public class Object
    {
        private string _name = string.Empty;
        [NonSerialized] internal bool destroyed;
        private static int _count;
        internal readonly int id = ++_count;

        public virtual string name { get { return _name; } set { _name = value; } }

        internal virtual bool IsGone { get { return destroyed; } }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.IsGone;
            bool bNull = (object)b == null || b.IsGone;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other == null && IsGone);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Host.Copy(original, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            Host.Destroy(obj);
        }

        public static Object FindObjectOfType(Type type)
        {
            return Host.FindObjectOfType(type);
        }
    }
}
