/*
 * Shows an input field as locked or editable. The lock icon, the underline and interactivity are
 * all set once in Start from isLocked, so callers must set isLocked before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomInputField : MonoBehaviour
{
    public CanvasFader lockIcon, line;

    public bool isLocked;

    public InputField field;

    private void Awake()
    {
        field = GetComponent<InputField>();
    }

    void Start()
    {
        if (isLocked)
        {
            // A locked field shows the lock icon, hides the line and refuses input; an unlocked
            // one is the reverse.
            lockIcon.FadeIn(0f, 0f);
            line.FadeOut(0f);
            field.interactable = false;
        }
        else
        {
            lockIcon.FadeOut(0f);
            line.FadeIn(0f, 0f);
            field.interactable = true;
        }
    }
}
