// Stand-in for Unity's Transform: position and turn relative to a parent, and the children below it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
                Host.Refresh(gameObject);
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public int GetChildCount()
        {
            return children.Count;
        }

        /// <summary>Finds a direct child by name, active or not, or a path of names split by '/'.</summary>
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform found = null;
                foreach (Transform child in current.children)
                    if (child.name == part && !child.IsGone) { found = child; break; }
                if (found == null) return null;
                current = found;
            }
            return current;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        /// <summary>Turns about the up axis only, to face the point.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.x * d.x + d.z * d.z > 0f)
                rotation = Quaternion.AngleAxis(Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, Vector3.up);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return Array.ConvertAll(GetComponentsInChildren(typeof(T)), c => (T)c);
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (GameObject go in Host.Tree(gameObject))
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
            return list.ToArray();
        }
    }
}
