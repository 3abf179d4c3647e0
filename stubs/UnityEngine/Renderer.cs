// Stand-in for Unity's Renderer: holds a material and hands out its own copy of it; draws nothing.
using System;

namespace UnityEngine
{
    public class Renderer : Behaviour
    {
        private Material _sharedMaterial;
        [NonSerialized] private Material _instance;

        /// <summary>The renderer's own copy, named "name (Instance)"; with none set, a blank "Default-Material".</summary>
        public Material material
        {
            get
            {
                if (_instance == null)
                    _instance = _sharedMaterial == null ? new Material("Default-Material") : new Material(_sharedMaterial) { name = _sharedMaterial.name + " (Instance)" };
                return _instance;
            }
            set { _sharedMaterial = value; _instance = null; }
        }
    }
}
