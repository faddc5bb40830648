/*
 * Input prompt that forwards typed text to the hivemind view's encrypted-node search and then
 * clears the field. It starts hidden, flickers in and out with short yoyo fades, and listens for
 * Enter only while isEnabled, which FadeIn sets and FadeOut and Hide clear.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Hypertext;

public class EncryptionGate : MonoBehaviour
{
	public CanvasGroup grp;

    public InputField input;

    public bool isOn;

    private bool isEnabled;

	// Use this for initialization
	void Start ()
    {
        Hide();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(isEnabled) {
            if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) && !string.IsNullOrEmpty(input.text)){
                Submit();
            }
        }
	}

    public void FadeIn()
    {
        DOTween.Kill(grp);
        // Three 0.05-second yoyo loops go to full, back toward the start, and to full again, a
        // 0.15-second flicker that ends visible.
        grp.DOFade(1f, 0.05f).SetLoops(3, LoopType.Yoyo);
        grp.interactable = true;
        grp.blocksRaycasts = true;
        isOn = true;
        isEnabled = true;
    }

    public void FadeOut()
    {
        DOTween.Kill(grp);
        grp.DOFade(0f, 0.05f).SetLoops(3, LoopType.Yoyo);
        grp.interactable = false;
        grp.blocksRaycasts = false;
        isEnabled = false;
        isOn = false;
    }

    public void Hide()
    {
        grp.alpha = 0f;
        grp.interactable = false;
        grp.blocksRaycasts = false;
        isEnabled = false;
        isOn = false;
    }

    public void Submit()
    {
        ARController.GetInstance().hivemindView.SearchEncryptedNode(input.text);
        input.text = string.Empty;
    }
}
