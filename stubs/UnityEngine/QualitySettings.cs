// Stand-in for Unity's QualitySettings: the values are kept, nothing is rendered with them.
namespace UnityEngine
{
    /// <summary>
    /// SetQualityLevel only stores the index; unlike Unity, it applies no preset to the other
    /// fields.
    /// </summary>
    public static class QualitySettings
    {
        private static int _level;
        public static int antiAliasing;
        public static int shadowCascades;
        public static float shadowDistance;
        public static ShadowProjection shadowProjection;
        public static AnisotropicFiltering anisotropicFiltering;
        public static int vSyncCount;

        public static int GetQualityLevel()
        {
            return _level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            _level = index;
        }

        internal static void Reset()
        {
            _level = 0;
            antiAliasing = 0;
            shadowCascades = 0;
            shadowDistance = 0f;
            shadowProjection = ShadowProjection.CloseFit;
            anisotropicFiltering = AnisotropicFiltering.Disable;
            vSyncCount = 0;
        }
    }
}
