// Stand-in for Unity's Material: a name, a colour and a texture.
namespace UnityEngine
{
    /// <summary>
    /// SetColor keeps only "_Color" here; Unity sets any named colour property.
    /// </summary>
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        public Material(string name)
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }

        public void SetColor(string propertyName, Color value)
        {
            if (propertyName == "_Color") color = value;
        }
    }
}
