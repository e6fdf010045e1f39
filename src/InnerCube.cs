/*
 * Paints the whole mesh in one colour through per-vertex colours and sets its sorting layer.
 * Initialize must run first, because it caches the renderer, the mesh and a colour buffer with one
 * entry per vertex.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class InnerCube : MonoBehaviour
{
    private MeshRenderer _meshRenderer;
    private Mesh _mesh;
    private Color32 _color;
    private Color32[] _colors;

    public void Initialize()
    {
        _meshRenderer = GetComponent<MeshRenderer>();
        _mesh = GetComponent<MeshFilter>().mesh;
        _color = Color.white;
        _colors = new Color32[_mesh.vertexCount];
    }

    public void SetSortingLayer(string layerName)
    {
        _meshRenderer.sortingLayerName = layerName;
    }

    public void SetColor(Color color)
    {
        _color = color;
        for (int i = 0; i < _colors.Length; i++)
        {
            _colors[i] = _color;
        }
        _mesh.colors32 = _colors;
    }
}
