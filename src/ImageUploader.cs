/*
 * Encodes the RawImage's texture as PNG and posts it with playfabId as a form to endpoint, logging
 * the reply text; Upload starts the coroutine by name.
 */
using NCMB;
using PlayFab.ClientModels;
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageUploader : MonoBehaviour
{

    public string playfabId;
    public string endpoint;
    public RawImage img;

    public void Upload()
    {
        StartCoroutine("UploadImage");
    }


    private IEnumerator UploadImage()
    {
        yield return new WaitForEndOfFrame();
        Texture2D texture = img.texture as Texture2D;
        var bytes = texture.EncodeToPNG();

        WWWForm form = new WWWForm();
        form.AddField("playfabId", playfabId);
        // The file name joins the id and "png" directly, so id "A1" sends "A1png".
        form.AddBinaryData("avatar", bytes, playfabId + "png", "image/png");

        WWW www = new WWW(endpoint, form);

        yield return www;
        Debug.Log(www.text);
    }

}
