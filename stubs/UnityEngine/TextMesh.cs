// Stand-in for Unity's TextMesh: the text it would show.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = string.Empty;
    }
}
