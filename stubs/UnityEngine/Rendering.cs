// Stand-in for Unity's rendering classes (UnityEngine): renderers, meshes, materials, textures, sprites and gradients hold their values; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material mat;

        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public Material sharedMaterial { get { return mat; } set { mat = value; } }

        // As in Unity, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (mat == null || mat.owner != this)
                {
                    mat = mat == null ? new Material((Shader)null) : new Material(mat) { name = mat.name + " (Instance)" };
                    mat.owner = this;
                }
                return mat;
            }
            set { mat = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public class MeshFilter : Component
    {
        Mesh shared;

        public Mesh sharedMesh { get { return shared; } set { shared = value; } }

        // As in Unity, reading mesh gives this filter its own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (shared == null || shared.owner != this)
                {
                    shared = shared == null ? new Mesh() : shared.Copy();
                    shared.owner = this;
                }
                return shared;
            }
            set { shared = value; }
        }
    }

    // The arrays are copied in and out, as Unity's are.
    public sealed class Mesh : Object
    {
        [NonSerialized] internal MeshFilter owner;
        Vector3[] verts = new Vector3[0];
        int[] tris = new int[0];
        Vector2[] uvs = new Vector2[0];
        Color32[] cols = new Color32[0];

        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])(value ?? new Vector3[0]).Clone(); } }
        public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])(value ?? new int[0]).Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])(value ?? new Vector2[0]).Clone(); } }
        public Color32[] colors32 { get { return (Color32[])cols.Clone(); } set { cols = (Color32[])(value ?? new Color32[0]).Clone(); } }
        public int vertexCount { get { return verts.Length; } }

        /// <summary>
        /// Both methods do nothing in this stub, whereas Unity recomputes the mesh's bounds and
        /// normals from its vertices.
        /// </summary>
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }

        internal Mesh Copy()
        {
            return new Mesh { name = name + " Instance", verts = verts, tris = tris, uvs = uvs, cols = cols };
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader with that name, whereas Unity returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        [NonSerialized] internal Renderer owner;
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Shader shader) { this.shader = shader; name = shader == null ? "Material" : shader.name; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            mainTexture = source.mainTexture;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Texture mainTexture { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name)
        {
            Color c;
            return colors.TryGetValue(name, out c) ? c : Color.white;
        }

        internal override Object CloneAsset()
        {
            return new Material(this) { name = name + "(Clone)" };
        }
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    // A blank texture: captures and pixel reads leave it as it is.
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// The format and mipChain arguments are ignored here, whereas Unity creates the texture
        /// with that format and with or without mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot argument is dropped in this stub, whereas a Unity sprite keeps it as its
            // pivot.
            return new Sprite { texture = texture, rect = rect, name = texture == null ? "Sprite" : texture.name };
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }
    }
}
