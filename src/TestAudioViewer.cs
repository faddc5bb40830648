/*
 * Parses the assigned JSON asset and opens the audio viewer at url with its "config" node.
 */
using UnityEngine;
using SimpleJSON;

public class TestAudioViewer : MonoBehaviour
{

    public string url;
    public TextAsset data;

    public void LaunchAudioViewer()
    {
        JSONNode node = JSON.Parse(data.text);

        AppManager.GetInstance().OpenAudio(url, node["config"]);
    }
}
