/*
 * Adds each frame's mouse scroll wheel input directly to the scrollbar's value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManualScroller : MonoBehaviour
{
    public Scrollbar scroll;

    private void Update()
    {
        this.scroll.value += Input.GetAxis("Mouse ScrollWheel");
    }
}
