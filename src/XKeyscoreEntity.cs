using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using PlayFab.ClientModels;
using DG.Tweening;

/// <summary>
/// Entity row of the XKeyscore inventory (a person, organization, location...). Dragged onto the
/// graph it becomes a node and stays activated until that node is removed.
/// </summary>
public class XKeyscoreEntity : MonoBehaviour
{
	public List<Sprite> icons;

	public string id;
	public string itemClass;

	public Text title;
	public Image icon;
	public Image background;

	public bool activated;
	public int itemLevel = 1;

	public Image iconLevel;
	public List<Sprite> levels;

	[Header("Components")]
	public CanvasFader container;
	public Transform loader;
	public float animSpeed = 0.4f;

	public Color colorNormal = Color.white;
	public Color colorActive = Color.white;

	public AudioSource toggleAudio;

	private bool hidden = false;
	private bool audioOn = true;
	private bool dragging;

	void Start()
	{
		RefreshTheme(GameController.GetInstance().theme);
	}

	/// <summary>
	/// Every enable replays the loader sweep, then the content glitches in.
	/// </summary>
	void OnEnable()
	{
		hidden = false;

		container.Hide();
		loader.localScale = new Vector3(0, 1, 1);
		DOTween.Kill(loader, false);
		loader.DOScale(Vector3.one, animSpeed).SetEase(Ease.InOutQuad).OnComplete(OnLoaderComplete);

		PlayLoaderAudio();
	}

	/// <summary>
	/// Returns this so the call can be chained.
	/// </summary>
	public XKeyscoreEntity SetAudio(bool a)
	{
		audioOn = a;
		return this;
	}

	public void OnLoaderComplete()
	{
		container.GlitchIn();
		loader.localScale = new Vector3(0, 1, 1);
	}

	/// <summary>
	/// Sweeps out, then deactivates the row. Repeated calls while hiding are ignored.
	/// </summary>
	public void Hide()
	{
		if (!hidden)
		{
			hidden = true;

			container.Hide();
			loader.localScale = Vector3.one;
			DOTween.Kill(loader, false);
			loader.DOScale(new Vector3(0, 1, 1), animSpeed).SetEase(Ease.InOutQuad).OnComplete(OnHideComplete);

			PlayLoaderAudio();
		}
	}

	public void OnHideComplete()
	{
		gameObject.SetActive(false);
	}

	void PlayLoaderAudio()
	{
		AudioSource src = loader.GetComponent<AudioSource>();
		if (src != null && audioOn)
		{
			src.Play();
		}
	}

	public void SetItem(ItemInstance item)
	{
		SetInfo(item.ItemId, item.DisplayName, item.ItemClass);

		CatalogItem catalogItem = XkeyscoreView.GetInstance().GetCatalogItem(item.ItemId);
		if (catalogItem != null)
		{
			SetLevel(catalogItem.CustomData);
		}
	}

	public void SetCatalogItem(CatalogItem item)
	{
		SetInfo(item.ItemId, item.DisplayName, item.ItemClass);
		SetLevel(item.CustomData);
	}

	/// <summary>
	/// Icons are ordered person, organization, location, then one for any other class.
	/// </summary>
	void SetInfo(string i, string displayName, string c)
	{
		id = i;
		title.text = displayName;
		itemClass = c;

		int index = 3;
		if (itemClass == "entity_person")
		{
			index = 0;
		}
		else if (itemClass == "entity_organization")
		{
			index = 1;
		}
		else if (itemClass == "entity_location")
		{
			index = 2;
		}

		if (index < icons.Count)
		{
			icon.sprite = icons[index];
		}
	}

	// The level is the "level" key of the catalog's CustomData; a missing key reads as 0.
	void SetLevel(string customData)
	{
		JSONNode data = JSON.Parse(customData);
		if (data != null)
		{
			itemLevel = data["level"].AsInt;
			if (itemLevel < levels.Count)
			{
				iconLevel.sprite = levels[itemLevel];
			}
		}
	}

	public void Activate()
	{
		activated = true;
		SetColor(colorActive);
		if (toggleAudio != null)
		{
			toggleAudio.Play();
		}
	}

	public void Deactivate()
	{
		activated = false;
		SetColor(colorNormal);
		if (toggleAudio != null)
		{
			toggleAudio.Play();
		}
	}

	void SetColor(Color c)
	{
		background.DOKill();
		background.DOColor(c, 0.2f);
		icon.DOKill();
		icon.DOColor(c, 0.2f);
		title.DOKill();
		title.DOColor(c, 0.2f);
	}

	/// <summary>
	/// An entity already on the graph, or any entity during a run, cannot be dragged.
	/// </summary>
	public void OnDragStart()
	{
		XkeyscoreView view = XkeyscoreView.GetInstance();
		if (activated || view.IsAnalysing())
		{
			return;
		}

		dragging = true;
		Activate();
		view.dragHandle.Show(this);
	}

	/// <summary>
	/// The view places the node when dropped over the graph and deactivates the entity otherwise.
	/// </summary>
	public void OnDragEnd()
	{
		if (!dragging)
		{
			return;
		}

		dragging = false;
		XkeyscoreView view = XkeyscoreView.GetInstance();
		view.CheckDrop();
		view.dragHandle.Hide();
	}

	public void RefreshTheme(Theme t)
	{
		colorActive = t.baseColor;
		if (activated)
		{
			SetColor(colorActive);
		}
	}
}
