// Stand-in for Paint in 3D's P3dPaintDecal: instead of drawing, each hit marks the game's paint grid
// (GameManager.MatrixBuilder), which is where painted shares are counted.
using UnityEngine;

namespace PaintIn3D
{
    public class P3dPaintDecal : MonoBehaviour
    {
        public float Radius = 1f;
        public Color Color = Color.white;
        private int paintIndex;

        public void SetPaintIndex(int index)
        {
            paintIndex = index;
        }

        public void HandleHit(Vector3 position, Vector3 normal, bool preview, float pressure)
        {
            if (preview) return;
            // The grid is 1024 cells over ±MapScale*5 world units, so one world unit is 512 / (MapScale*5) cells;
            // the patch size is the brush's diameter (AddPatch fills size/2 each side of the centre).
            var cells = 2f * Radius / (GameManager.Instance.MapScale * 5f) * 512f;
            GameManager.Instance.MatrixBuilder.AddPatch(new Vector2(position.x, position.z), new Vector2(cells, cells), paintIndex);
        }
    }
}
