// Stand-in for Unity's Camera (UnityEngine): draws nothing; projects points by plain perspective maths.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Vertical field of view in degrees.
        public float fieldOfView { get; set; } = 60f;
        public RenderTexture targetTexture { get; set; }

        public void Render() { }

        // The first enabled camera, active in the hierarchy, tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject root in Engine.Roots)
                    foreach (Camera c in root.GetComponentsInChildren<Camera>())
                        if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // Screen pixels from the bottom left; z is the depth in front of the camera, in world units.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = (float)Math.Tan(fieldOfView * 0.5 * Math.PI / 180.0) * local.z;
            float w = h * Screen.width / Screen.height;
            return new Vector3((local.x / w + 1) * 0.5f * Screen.width, (local.y / h + 1) * 0.5f * Screen.height, local.z);
        }
    }
}
