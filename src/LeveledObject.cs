/*
 * Holds a level number and shows or hides its GameObject on request.
 */
using UnityEngine;

public class LeveledObject : MonoBehaviour
{
    public int level;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);       
    }
}
