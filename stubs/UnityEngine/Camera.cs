// Stands in for UnityEngine.Camera (nothing is rendered); main is the first enabled camera in the scene.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; }

        public static Camera main
        {
            get { return Object.FindObjectOfType<Camera>(); }
        }
    }
}
