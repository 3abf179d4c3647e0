// Stand-in for Unity's AnisotropicFiltering.
namespace UnityEngine
{
    public enum AnisotropicFiltering
    {
        Disable,
        Enable,
        ForceEnable
    }
}
