// Stand-in for Unity's ShadowProjection.
namespace UnityEngine
{
    public enum ShadowProjection
    {
        CloseFit,
        StableFit
    }
}
