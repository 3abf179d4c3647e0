// Stand-in for Unity's HideInInspector: only marks a field; it is still copied.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
