/*
 * Lets the player pick an image file, size it inside fixed limits, and upload a cropped region as
 * their avatar. SelectFile loads the file, and OnFileLoaded moves the UI from intro to edit.
 * ZoomIn and ZoomOut resize the image but always pass through ClampSize, which keeps zoom in step
 * with the displayed size. Save captures the screen pixels under cropArea, posts them as a PNG
 * with the PlayFab id, and stores the returned URL. Reset returns to the intro state after every
 * upload.
 */
using System.Collections;
using System.Collections.Generic;
using SFB;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class AvatarAssistant : MonoBehaviour
{
    [Header("Components")]
    public string endpoint;
    public CanvasFader intro;
    public CanvasFader edit;
    public CanvasFader processing;
    public RawImage src;
    public RectTransform cropArea;
    public GameObject shade;

    [Header("Browser Settings")]
    public string title;
    public string directory;
    public string extension;
    public bool multiselect;
    public Texture2D avatar;

    [Header("Settings")]
    public Vector2 maxSize = new Vector2(1500f, 810f);
    public Vector2 minSize = new Vector2(300f, 300f);
    public float zoom = 1f;
    public float zoomSensitivity = 0.1f;

    Vector2 avatarSize = Vector2.zero;

    public void SelectFile()
    {
        var paths = StandaloneFileBrowser.OpenFilePanel(title, directory, extension, multiselect);
        if (paths.Length > 0)
        {
            // Only the first selected path is used; it is turned into a file URI so WWW can load
            // it from disk.
            StartCoroutine(LoadFile(new System.Uri(paths[0]).AbsoluteUri));
        }
    }

    IEnumerator LoadFile(string url)
    {
        Debug.Log("URL: " + url);
        WWW loader = new WWW(url);
        yield return loader;
        avatar = loader.texture;
        OnFileLoaded();
    }

    /// <summary>
    /// The image starts at its native pixel size and is then clamped into the limits.
    /// </summary>
    public void OnFileLoaded()
    {
        if (avatar != null)
        {
            src.texture = avatar;
            avatarSize = new Vector2(avatar.width, avatar.height);
            src.GetComponent<RectTransform>().sizeDelta = avatarSize;
            intro.Hide();
            edit.FadeIn(0, 0);
            ClampSize();
        }
    }

    /// <summary>
    /// Clamps the shorter side and rebuilds the other side from the native aspect ratio. A portrait
    /// image clamps its width to 300–1500; any other image clamps its height to 300–810. For
    /// example, 4000×3000 becomes 1080×810 with zoom 0.27. Zoom is recomputed from the result, so
    /// zooming past a limit snaps back: 0.27 + 0.1 gives height 1110, which is clamped to 810, and
    /// zoom returns to 0.27.
    /// </summary>
    void ClampSize()
    {
        Vector2 s = src.GetComponent<RectTransform>().sizeDelta;
        Vector2 r = s;
        if (s.y > s.x)
        {
            if (s.x > maxSize.x) r.x = maxSize.x;
            if (s.x < minSize.x) r.x = minSize.x;
            r.y = r.x * avatarSize.y / avatarSize.x;
            zoom = r.x / avatarSize.x;
        }
        else
        {
            if (s.y > maxSize.y) r.y = maxSize.y;
            if (s.y < minSize.y) r.y = minSize.y;
            r.x = r.y * avatarSize.x / avatarSize.y;
            zoom = r.x / avatarSize.x;
        }
        src.GetComponent<RectTransform>().sizeDelta = r;
    }

    public void ZoomIn()
    {
        Vector2 s = avatarSize;
        zoom += zoomSensitivity;
        src.GetComponent<RectTransform>().sizeDelta = s * zoom;
        ClampSize();
    }

    public void ZoomOut()
    {
        Vector2 s = avatarSize;
        zoom -= zoomSensitivity;
        src.GetComponent<RectTransform>().sizeDelta = s * zoom;
        ClampSize();
    }

    public void Reset()
    {
        edit.Hide();
        processing.Hide();
        avatar = null;
        zoom = 1f;
        avatarSize = Vector2.zero;
        intro.FadeIn(0, 0);
        shade.SetActive(true);
    }

    public void Save()
    {
        shade.SetActive(false);
        StartCoroutine("UploadImage");
    }

    /// <summary>
    /// Hides the shade first and waits for the end of the frame, so ReadPixels reads a finished
    /// frame without the shade. The UI size is multiplied by the canvas scale factor to give the
    /// pixel size. Reset runs whether or not the upload succeeds.
    /// </summary>
    IEnumerator UploadImage()
    {
        yield return new WaitForEndOfFrame();
        var s = cropArea.sizeDelta * MainCanvas.GetInstance().ui.scaleFactor;
        Rect rect = RectTransformToScreenSpace(cropArea);
        Texture2D tex = new Texture2D((int)s.x, (int)s.y, TextureFormat.RGB24, false);
        tex.ReadPixels(rect, 0, 0);
        tex.Apply();
        edit.Hide();
        processing.Show();
        byte[] bytes = tex.EncodeToPNG();
        Destroy(tex);
        string playfabId = PlayerController.GetInstance().playFabId;
        WWWForm form = new WWWForm();
        form.AddField("playfabId", playfabId);
        form.AddBinaryData("avatar", bytes, playfabId + ".png", "image/png");

        WWW www = new WWW(endpoint, form);
        yield return www;
        var o = JSON.Parse(www.text);
        if (o["success"].AsBool)
        {
            var url = o["data"]["url"].Value;
            PlayerController.GetInstance().avatarUrl = url;
            VirtualLocation.GetInstance().SetAvatar(url);
        }
        else
        {
            Debug.LogError(o["message"].Value);
        }
        Reset();
    }

    /// <summary>
    /// Treats the transform's position as the rect's centre in screen pixels and builds the rect
    /// from its scaled size.
    /// </summary>
    Rect RectTransformToScreenSpace(RectTransform rt)
    {
        Vector2 s = rt.sizeDelta * MainCanvas.GetInstance().ui.scaleFactor;
        Vector3 p = rt.transform.position;
        return new Rect(p.x - s.x / 2, p.y - s.y / 2, s.x, s.y);
    }
}
