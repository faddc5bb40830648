using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tool of the FOXACID inventory; attributing it puts it in its slot of the attack.
/// </summary>
public class FoxacidItem : MonoBehaviour
{
	public Text Title;
	public CanvasGroup selected;
	public string itemId;
	public bool isAttributed;

	private FoxacidServer server;

	public void Set(FoxacidServer s, ItemInstance i)
	{
		server = s;
		itemId = i.ItemId;
		Title.text = i.DisplayName;
	}

	public void AttributeItem()
	{
		isAttributed = true;
		selected.alpha = 1f;
		server.Attribute(this);
	}
}
