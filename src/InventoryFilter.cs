/*
 * An inventory filter button that shows or hides its CanvasGroup at once and keeps its SpecialBtn
 * in step. It resets the list's scrollbar on activation unless the group is named "Items".
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryFilter : MonoBehaviour {
    public string filterClass;
    public CanvasGroup grp;
    public Scrollbar bar;
    public SpecialBtn specialBtnRef;
    // Use this for initialization
    void Start () {
        // Only GetRefreshTheme uses this cached reference, so it does nothing before Start;
        // Activate and Deactivate look the component up each time.
        specialBtnRef = GetComponent <SpecialBtn>();
    }

    public void ActivateFilter () {
        GetComponent<SpecialBtn>().Activate();
        grp.alpha = 1f;
        grp.interactable = true;
        grp.blocksRaycasts = true;

        if (grp.gameObject.name != "Items") {
            bar.value = 1f;
        }
    }

    public void DeactivateFilter () {

        GetComponent<SpecialBtn>().Deactivate();
        grp.alpha = 0f;
        grp.interactable = false;
        grp.blocksRaycasts = false;
    }

    public void GetRefreshTheme () {

        if (specialBtnRef != null) {
            specialBtnRef.RefreshTheme (GameController.GetInstance ().theme);
        }
    }

    
}
