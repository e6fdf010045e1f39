// Stand-in for Paint in 3D's P3dTeam: the colour a character paints with.
using UnityEngine;

namespace PaintIn3D
{
    public class P3dTeam : MonoBehaviour
    {
        public Color Color;
    }
}
