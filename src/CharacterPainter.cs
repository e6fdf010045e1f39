/*
 * Paints the character's colour on the floor through a PaintIn3D decal, either under the character
 * with the current radius or as a one-off splash at a given point.
 */
using UnityEngine;
using PaintIn3D;


[RequireComponent(typeof(P3dPaintDecal))]
[RequireComponent(typeof(Collider))]
public class CharacterPainter : MonoBehaviour
{
    public P3dPaintDecal PaintDecal;

    public float PaintSize
    {
        get
        {
            return PaintDecal.Radius;
        }
        set
        {
            PaintDecal.Radius = value;
        }
    }

    public int PaintIndex;

    public void SetColor(Color color)
    {
        PaintDecal.Color = color;
    }

    public void Paint()
    {
        Vector3 pos = transform.position;
        // Height is flattened to 0 and the decal is projected along the up axis.
        pos.y = 0;

        PaintDecal.SetPaintIndex(PaintIndex);
        PaintDecal.HandleHit(pos, Vector3.up, false, 1.0f);
    }

    public void PaintAtPoint(Vector3 position, float scale)
    {
        var radius = PaintDecal.Radius;

        PaintDecal.Radius = scale;
        PaintDecal.SetPaintIndex(PaintIndex);
        PaintDecal.HandleHit(position, Vector3.up, false, 1.0f);

        // The splash radius applies only to this hit; the level-based radius is put back.
        PaintDecal.Radius = radius;
    }
}
