/*
 * Previews the selected skin in the selected color. The two buttons cycle through the store's
 * color list with wrap-around, save the choice in the store, recolor the cube and play a short
 * punch-scale on the outer skin. UpdateSkin replaces the costume with the store's selected skin.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class SkinSelector : MonoBehaviour
{
	public Button m_NextSkinButton;
	public Button m_PreviousSkinButton;
	public MeshRenderer m_OuterSkin;
	public CubeMesh SkinMesh;
	public InnerCube InnerCube;
	public Transform costumeContainer;
	private GameObject _costume;

	private int m_color_index;

	private Tween shakeTween;

	public void Awake()
	{
		// Run in Awake so the meshes exist before Init or a button calls SetColor.
		SkinMesh.Initialize();
		InnerCube.Initialize();
	}

	public void Start()
	{
		m_NextSkinButton.onClick.AddListener(Handle_NextSkin);
		m_PreviousSkinButton.onClick.AddListener(Handle_PreviousSkin);
	}

	public void Init()
	{
		UpdateSkin();
		m_color_index = GameManager.Instance.ColorStore.GetSelectedColorIndex();
		SetColor(GameManager.Instance.ColorStore.GetSelectedColor());

		SkinMesh.GetComponent<Renderer>().material.renderQueue = 3000;
	}

	public void UpdateSkin()
	{
		var skin = GameManager.Instance.SkinStore.GetSelectedSkin();
		if (_costume != null)
		{
			Destroy(_costume);
		}
		if (skin != null)
		{
			var position = Vector3.zero;
			// The costume is spawned at the world origin, then its local position under
			// costumeContainer is overwritten to y -135, at scale 150.
			var costume = Instantiate(skin.SkinData.SkinPrefab, position, Quaternion.identity, costumeContainer);
			costume.localScale = new Vector3(150, 150, 150);
			position.y = -135;
			costume.localPosition = position;
			costume.localRotation = Quaternion.identity;
			_costume = costume.gameObject;
		}
	}

	private void Handle_NextSkin()
	{
		// Wraps around: with 8 colors, index 7 goes to 0, and Handle_PreviousSkin sends 0 to 7.
		if (m_color_index == GameManager.Instance.ColorStore.Colors.Length - 1)
		{
			m_color_index = 0;
		}
		else
		{
			m_color_index++;
		}
		GameManager.Instance.ColorStore.SetSelectedColorIndex(m_color_index);
		SetColor(GameManager.Instance.ColorStore.GetSelectedColor());

		// A new punch starts only when none is playing, so rapid clicks do not stack scale
		// offsets.
		if (shakeTween == null || !shakeTween.IsActive() || !shakeTween.IsPlaying())
		{
			// Punches by 50 along y for 0.2 seconds, with 10 vibrations and no elasticity.
			shakeTween = m_OuterSkin.transform.DOPunchScale(Vector3.up * 50, 0.2f, 10, 0);
		}
	}

	private void Handle_PreviousSkin()
	{
		if (m_color_index == 0)
		{
			m_color_index = GameManager.Instance.ColorStore.Colors.Length - 1;
		}
		else
		{
			m_color_index--;
		}
		GameManager.Instance.ColorStore.SetSelectedColorIndex(m_color_index);
		SetColor(GameManager.Instance.ColorStore.GetSelectedColor());

		if (shakeTween == null || !shakeTween.IsActive() || !shakeTween.IsPlaying())
		{
			shakeTween = m_OuterSkin.transform.DOPunchScale(Vector3.up * 50, 0.2f, 10, 0);
		}
	}

	private void SetColor(ColorData data)
	{
		SkinMesh.SetUVs(4, 4, data.Index % 4, Mathf.FloorToInt(data.Index/4));
		InnerCube.SetColor(data.InnerColor);
	}
}
