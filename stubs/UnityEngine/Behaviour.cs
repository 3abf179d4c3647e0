// Stand-in for Unity's Behaviour: a component that can be switched on and off.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; Host.Sync(this); }
        }
    }
}
