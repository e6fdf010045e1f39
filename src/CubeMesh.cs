/*
 * Builds a unit cube mesh in code and maps its texture coordinates to one cell of an image split
 * into a grid. Initialize caches the renderer and filter and creates a new Mesh, so each CubeMesh
 * owns its own mesh. SetUVs and SetSortingLayer depend on what Initialize caches, so they must be
 * called after it, as CubeGenerator does.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CubeMesh : MonoBehaviour
{
    Mesh _mesh;
    MeshRenderer _meshRenderer;
    MeshFilter _meshFilter;

    public void Initialize()
    {

        this._meshRenderer = this.GetComponent<MeshRenderer>();
        this._meshFilter = this.GetComponent<MeshFilter>();
        // A size of 1 puts the corners at ±0.5 on each axis, which matches the 1-unit spacing
        // CubeGenerator uses between cells.
        this.CreateMesh(1f);
    }

    /// <summary>
    /// creating of the cube mesh 
    /// </summary>
    void CreateMesh(float size)
    {
        // Fourteen vertices in all: positions 0 and 2 are repeated as 8, 9, 10 and 12, so the
        // faces that meet at those corners can each take their own UVs.
        var vertices = new Vector3[]
        {
            //base front
            new Vector3(-size / 2, size / 2, -size / 2), //0
            new Vector3(-size / 2, -size / 2, -size / 2),//1
            new Vector3(size / 2, size / 2, -size / 2),  //2
            new Vector3(size / 2, -size / 2, -size / 2), //3
            
            //side base
            new Vector3(-size / 2, -size / 2, size / 2), //4
            new Vector3(size / 2, -size / 2, size / 2),  //5

            //side
            new Vector3(- size / 2, size / 2 , size / 2), //6
            new Vector3(size / 2, size / 2 , size / 2), //7

            //base back
            new Vector3(-size / 2, size / 2, -size / 2),  //8
            new Vector3(size / 2, size / 2, -size / 2),   //9

            //güncel
            new Vector3(-size /2, size / 2, -size / 2), //10
            new Vector3(-size /2, size  / 2 , size / 2), //11
            new Vector3(size / 2, size / 2, -size / 2), //12
            new Vector3(size / 2, size / 2, size /2), //13
        };


        // Twelve triangles (36 indices); the order of each three indices sets which side of the
        // triangle faces outward.
        var indics = new int[] {
                    //front  
                    0, 2, 1,
                    1, 2, 3,
                    //bottom
                    4, 5, 6, 
                    5, 7, 6,
                    //back
                    6, 7, 8,
                    7, 9, 8,
                    //guncel + base front
                    1, 3, 4,
                    3, 5, 4,
                    //left
                    1, 11, 10,
                    1, 4, 11,
                    //right
                    3, 12, 5,
                    5, 12, 13,
            };

        _mesh = new Mesh();
        _mesh.name = "CubeMesh";
        _mesh.vertices = vertices;
        _mesh.triangles = indics;

        //normals  
        //vectors pointing up  
        //this will create the needed light shine  
        _mesh.RecalculateBounds();
        // Normals are derived from the triangles assigned above, so this call has to follow that
        // assignment.
        _mesh.RecalculateNormals();
        this.GetComponent<MeshFilter>().sharedMesh = _mesh;

    }

    public void SetUVs(int width, int heigth, int x, int y) {
        // This is the mesh CreateMesh built for this cube only, so rewriting its UVs leaves the
        // other cubes unchanged.
        Mesh mesh = this._meshFilter.sharedMesh;
        float spriteWidth = 1f / width;
        float spriteHeight = 1f / heigth;
        // There are fourteen entries, one per vertex, because Unity needs uv and vertices to be
        // the same length. With width 4, height 2, x 1 and y 0, each cell is 0.25 by 0.5, entry 0
        // is (0.25, 0.5) and entry 3 is (0.5, 0).
        var coordinates = new Vector2[]
        {
            new Vector2(x * spriteWidth, (y + 1)*spriteHeight),
            new Vector2((x + 1) * spriteWidth,(y + 1) * spriteHeight),
            new Vector2(x * spriteWidth, y*spriteHeight),
            new Vector2((x+1)*spriteWidth, y*spriteHeight),
        

            new Vector2(x * spriteWidth, (y + 1)*spriteHeight),
            new Vector2(x * spriteWidth,y * spriteHeight),
            new Vector2((x + 1) * spriteWidth, (y + 1) * spriteHeight),
            new Vector2((x + 1) * spriteWidth, y * spriteHeight),

            new Vector2(x * spriteWidth, (y + 1)*spriteHeight),
            new Vector2(x * spriteWidth, y*spriteHeight),
            new Vector2((x + 1)* spriteWidth, y*spriteHeight),
            new Vector2(x * spriteWidth, y * spriteHeight),
            new Vector2((x+1)*spriteWidth, (y+1)*spriteHeight),
            new Vector2(x * spriteWidth, (y+1)*spriteHeight)

    };
        mesh.uv = coordinates;
    }

    public void SetSortingLayer(string layerName) {
        this._meshRenderer.sortingLayerName = layerName;
    }
}
