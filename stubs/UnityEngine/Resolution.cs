// Stand-in for Unity's Resolution.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
    }
}
