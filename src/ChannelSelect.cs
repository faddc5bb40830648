/*
 * Labels a clickable entry with a channel name and, when it is clicked, finds a ChatManager in the
 * scene and asks it to show that channel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChannelSelect : MonoBehaviour, IPointerClickHandler
{
    public string channel;

    public void SetChannel(string chan)
    {
        channel = chan;

        UnityEngine.UI.Text label = GetComponentInChildren<UnityEngine.UI.Text>();

        label.text = channel;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        ChatManager mgr = GameObject.FindObjectOfType<ChatManager>();

        mgr.ShowChannel(channel);
    }
}
