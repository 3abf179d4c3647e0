// Stand-in for Unity's YieldInstruction.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
