using UnityEngine;

/// The rendering system gets the shape of each object from its mesh. In fact, the part of the object that renders the mesh is the MeshFilter component. A mesh filter can reference a mesh, but the actual data isn't part of the object. It's an asset 
/// The red wireframe grid is how Unity visualizes the mesh within the scene view.
public class CubeGenerator : MonoBehaviour
{
    /// <summary>
    /// Grid size in tiles; tile (i, j) sits at (-Width/2 + i, -Heigth/2 + j), which centres the
    /// grid on this object.
    /// </summary>
    public int Width;
    public int Heigth;

    public CubeMesh CubeMeshPrefab;

    CubeMesh[] _cubeMeshes;

    // Start is called before the first frame update
    void Start()
    {
        _cubeMeshes = new CubeMesh[Width * Heigth];

        for (int i = 0; i < Width; i++)
        {
            for (int j = 0; j < Heigth; j++)
            {
                // Example: Width 4 gives x = -2, -1, 0, 1.
                _cubeMeshes[i * Heigth + j] = Instantiate(CubeMeshPrefab, new Vector3(-Width / 2f + i, -Heigth / 2f + j, 0), Quaternion.identity, transform);
                _cubeMeshes[i * Heigth + j].Initialize();
                // Each tile gets its own 1/Width by 1/Heigth slice of the texture.
                _cubeMeshes[i * Heigth + j].SetUVs(Width,Heigth, i, j);
            }
        }
    }
}
