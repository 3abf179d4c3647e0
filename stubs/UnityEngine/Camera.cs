// Stand-in for Unity's Camera: renders nothing; the main one is the enabled camera tagged MainCamera.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float aspect = 16f / 9f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.Objects())
                {
                    Camera c = go.camera;
                    if (c != null && c.enabled && go.tag == "MainCamera" && go.activeInHierarchy) return c;
                }
                return null;
            }
        }

        public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray();
        }
    }
}
