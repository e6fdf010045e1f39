// Stand-in for Paint in 3D's P3dPaintableTexture: the paint texture of the map; rendering is not rebuilt, so it stays blank.
using UnityEngine;

namespace PaintIn3D
{
    public class P3dPaintableTexture : MonoBehaviour
    {
        private Texture2D current;

        public Texture2D Current
        {
            get
            {
                if ((object)current == null)
                    current = new Texture2D(1024, 1024) { name = "PaintTexture" };
                return current;
            }
        }
    }
}
