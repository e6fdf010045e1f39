/*
 * Displays a skin pose: a costume prefab is parented under costumeContainer, and the cube mesh and
 * inner cube take the color selected in the store.
 */
using UnityEngine;

public class SkinPoseScript : MonoBehaviour
{
    public MeshRenderer m_OuterSkin;
    public CubeMesh SkinMesh;
    public InnerCube InnerCube;
    public Transform costumeContainer;
    private GameObject _costume;
    private int m_color_index;

    public void Awake()
    {
        // The meshes are prepared here so that SetColor in Start or Init can use them.
        SkinMesh.Initialize();
        InnerCube.Initialize();
    }

    public void Start()
    {
        SetColor(GameManager.Instance.ColorStore.GetSelectedColor());
    }

    public void Init(SkinData skin)
    {
        UpdateSkin(skin);
        m_color_index = GameManager.Instance.ColorStore.GetSelectedColorIndex();
        SetColor(GameManager.Instance.ColorStore.GetSelectedColor());
        // Render queue 3000 is the start of Unity's transparent range.
        SkinMesh.GetComponent<Renderer>().material.renderQueue = 3000;
    }

    public void UpdateSkin(SkinData skin)
    {
        // Only one costume exists at a time; a null skin just removes the current one.
        if (_costume != null)
        {
            Destroy(_costume);
        }
        if (skin != null)
        {
            var costume = Instantiate(skin.SkinPrefab, costumeContainer.position, Quaternion.identity, costumeContainer);
            costume.localScale = new Vector3(250, 250, 250);
            costume.localRotation = Quaternion.identity;
            _costume = costume.gameObject;
        }
    }

    private void SetColor(ColorData data)
    {
        // Index becomes column Index % 4 and row floor(Index / 4) for a 4 by 4 SetUVs call. For
        // example, Index 6 gives column 2, row 1.
        SkinMesh.SetUVs(4, 4, data.Index % 4, Mathf.FloorToInt(data.Index / 4));
        InnerCube.SetColor(data.InnerColor);
    }
}
