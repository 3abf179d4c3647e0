// Stand-in for Unity's Coroutine: what StartCoroutine hands back.
namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
    }
}
