using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The welcome panel on the desktop, greeting the agent by name. Shown on the empty desktop and
/// hidden while a view or section covers it.
/// </summary>
public class Welcome : MonoBehaviour {

	private static Welcome instance;

	public Text agentName;
	public bool isVisible = false;

	private CanvasGroup grp;

	public static Welcome GetInstance() {
		return instance;
	}

	void Start() {
		instance = this;
		grp = GetComponent<CanvasGroup>();
		grp.alpha = 0f;
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}

	public void Show(float delay) {
		isVisible = true;
		if (PlayerController.GetInstance() != null) {
			agentName.text = PlayerController.GetInstance().agentName;
		}
		grp.DOKill();
		grp.DOFade(1f, 0.5f).SetDelay(delay);
		grp.interactable = true;
		grp.blocksRaycasts = true;
	}

	public void Hide() {
		isVisible = false;
		grp.DOKill();
		grp.DOFade(0f, 0.3f);
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}
}
