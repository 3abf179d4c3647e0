using UnityEngine;

/// <summary>
/// Writes a text as one plane per character, each a child named by its character and skinned with
/// the PlaneText material of that character.
/// </summary>
public class PlaneTextGenerator : MonoBehaviour
{
    [SerializeField] private string _tag;
    [SerializeField] private float _spacing = 1f;

    public void SetText(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            GameObject plane = GameObject.CreatePrimitive(PrimitiveType.Plane);
            plane.name = text[i].ToString();
            plane.tag = _tag;
            plane.transform.parent = transform;
            plane.transform.localPosition = new Vector3(i * _spacing, 0, 0);
            plane.renderer.material = Resources.Load("PlaneText/" + text[i]) as Material;
        }
    }
}
