// Stand-in for Unity's Light: lights nothing, keeps its shadow setting.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public LightShadows shadows;
    }
}
