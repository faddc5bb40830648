/*
 * Final briefing slide that shows a message and a logo; clicking it quits the mission center.
 */
using UnityEngine;
using UnityEngine.UI;

public class BriefingSlideConclusion : BriefingSlide {
    public Text message;
    public Image icon;

    public void OnClick() {
        MissionCenter.GetInstance().QuitMissionCenter();
    }

    public void SetMessage(string m) {
        // An empty message keeps the text already set on the component.
        if (!string.IsNullOrEmpty(m)) {
            message.text = m;
        }
    }

    public void SetLogo(Sprite logo) {
        icon.sprite = logo;
    }
}
