/*
 * Handles one input row of a password attack form. On each edit it checks the text against
 * form.data["data"]. That check is either a single named property or, for "keyword", any word in
 * the keywords lines that no other row has already claimed. It then switches the row's icon
 * between locked, normal and done, with a sound, and notifies the form through OnDictionaryChange.
 * keywordIndex holds the matched keywords line, or -1 when there is none, so the form can refuse
 * the same line twice.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using DG.Tweening;
using System;

public class PrinceConfigRow : MonoBehaviour
{
    public string validationProperty;
    public PasswordAttackForm form;
    public RawImage icon;
    public CanvasGroup iconGrp;
    public InputField field;
    public Texture2D iconLocked;
    public Texture2D iconNormal;
    public Texture2D iconDone;
    public float pound = 0;
    public bool isLocked = false;
    public bool isValid = false;
    public Color successColor = Color.white;
    public int keywordIndex = -1;

    public AudioSource audioSrc;
    public AudioClip audioLocked;
    public AudioClip audioDone;

    void Start()
    {
        RefreshTheme(GameController.GetInstance().theme);
        icon.texture = iconLocked;
    }
    public void OnValueChange()
    {
        // Empty text shows the locked icon, a match shows done, and any other text shows normal;
        // only the match keeps keywordIndex.
        if(string.IsNullOrEmpty(field.text))
        {
            isValid = false;
            SwitchIcon(iconLocked);
            keywordIndex = -1;
        }
        else if (isValidInput())
        {
            isValid = true;
            SwitchIcon(iconDone);
        }
        else
        {
            isValid = false;
            SwitchIcon(iconNormal);
            keywordIndex = -1;
        }

        form.OnDictionaryChange();
    }
    public void OnEndEdit()
    {
    }
    public bool isValidInput()
    {
        if (validationProperty == "keyword")
        {            
            // This local variable shadows the field and counts keyword lines, not words. With
            // keywords [["cat","dog"],["sun"]], typing "Sun" matches at index 1.
            int keywordIndex = 0;
            foreach (JSONNode line in form.data["data"]["keywords"].AsArray)
            {
                foreach (JSONNode word in line.AsArray)
                {
                    // The match ignores case and strips carriage returns from the stored word, and
                    // it fails if IsKeywordUsed reports another row has already claimed this line.
                    if (field.text.ToLower() == word.Value.ToLower().Replace("\r", string.Empty) && !form.IsKeywordUsed(keywordIndex, this))
                    {
                        this.keywordIndex = keywordIndex;
                        return true;
                    }
                }
                keywordIndex++;
            }
        }
        else
        {
            // Other properties need a case-insensitive exact match. keywordIndex is not touched
            // here, but OnValueChange resets it to -1 on failure.
            return field.text.ToLower() == form.data["data"][validationProperty].Value.ToLower();
        }

        keywordIndex = -1;
        return false;
    }
    public void SwitchIcon(Texture2D i)
    {
        // Nothing happens when the icon already shows i, so typing that doesn't change the row's
        // state replays no sound or blink.
        if(icon.texture != i)
        {
            iconGrp.alpha = 0;
            icon.texture = i;
            if (icon.texture == iconDone)
            {
                icon.color = successColor;
                audioSrc.clip = audioDone;
            }
            else
            {
                icon.color = Color.white;
                audioSrc.clip = audioLocked;
            }

            audioSrc.Play();


            DOTween.Kill(iconGrp, false);
            // Three yoyo loops make the icon blink and end visible.
            iconGrp.DOFade(1f, 0.05f).SetLoops(3, LoopType.Yoyo);
        }        
    }
    public void RefreshTheme(Theme t)
    {
        // Only an icon in the done state is recolored right away; other states stay white.
        successColor = t.baseColor;
        if(icon.texture == iconDone)
        {
            icon.color = successColor;
        }
    }
}
