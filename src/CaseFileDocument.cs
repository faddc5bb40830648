/*
 * Fills one document tile from a PlayerCaseFileDocument entry and opens it on click. SetData picks
 * the icon, requests an image preview through MediaLoader or falls back to a placeholder chosen by
 * fileType, and raises the vignette counter for new entries. OnClick undoes that count once and
 * clears isNew on the stored entry. It then saves and has CaseFile refresh the documents tab flag.
 * Mouse handlers scale the frame with DOTween.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// CaseFileDocument displays one document entry of the case file and opens it in the matching viewer.
/// </summary>
public class CaseFileDocument : MonoBehaviour
{
    public Image preview;
    public Image icon;
    public RectTransform previewMask;
    public Text title;
    public Text type;
    public List<Sprite> typeIcons;
    public List<Sprite> typeThumbnails;
    public Transform frame;
    public AudioSource audioSrc;
    public CommandCenterShareBtn shareBtn;
    public CommandCenterNewFlag newFlag;
    public PlayerCaseFileDocument data;
    public bool isNotOpenedYet;


    public void SetData(PlayerCaseFileDocument d)
    {
        data = d;
        type.text = data.type.ToUpper();

        // Index 0 is the xkeyscore icon; every other type uses index 1.
        if (data.type == "xkeyscore")
        {
            SetDataType(0);
        }
        else
        {
            SetDataType(1);
        }

        // Only image documents with a non-empty URL are loaded, and no error callback is passed.
        if (data.fileType == "image" && !string.IsNullOrEmpty(data.fileUrl))
        {
            MediaLoader.GetInstance().GetSprite(data.fileUrl, new MediaLoaderSpriteComplete(OnPreviewLoaded), null, false);
        }
        else
        {
            SetThumbnailPlaceholder();
        }

        shareBtn.SetCaseFileData(data);

        if (data.isNew)
        {
            isNotOpenedYet = true;
            CaseFileVignette.GetInstance().ModifyCounter(1);
        }

        if (isNotOpenedYet)
        {
            newFlag.Activate();
        }
    }

    private void SetDataType(int index)
    {
        title.text = data.title;
        icon.sprite = typeIcons[index];
    }

    private void SetThumbnailPlaceholder()
    {
        // A null fileType leaves the preview unchanged, and unknown strings log an error.
        // Thumbnails are indexed audio, email, image, transcript and video, 0 to 4.
        if (data.fileType != null)
        {
            switch (data.fileType)
            {
                case "audio":
                    preview.sprite = typeThumbnails[0];
                    break;
                case "email":
                    preview.sprite = typeThumbnails[1];
                    break;
                case "image":
                    preview.sprite = typeThumbnails[2];
                    break;
                case "transcript":
                    preview.sprite = typeThumbnails[3];
                    break;
                case "video":
                    preview.sprite = typeThumbnails[4];
                    break;
                default:
                    Debug.LogError("Media type not recognized!");
                    break;
            }
        }
    }

    private void UnsetNewFlag()
    {
        newFlag.Deactivate();

        PlayerCaseFile playerCaseFile;
        if (PhotonController.GetInstance().isInHivemind)
        {
            playerCaseFile = PlayerController.GetInstance().GetCaseFile(HivemindView.GetInstance().globeLayer.activeZone.address);
        }
        else
        {
            playerCaseFile = PlayerController.GetInstance().GetCaseFile(CaseFileVignette.GetInstance().chapter.chapterUID);
        }

        foreach (PlayerCaseFileDocument document in playerCaseFile.documents)
        {
            if (document.uid == data.uid)
            {
                document.isNew = false;
                break;
            }
        }

        PlayerController.GetInstance().Save();
        CaseFile.GetInstance().CheckToggleSectionNewFlagDocuments();
    }

    public void OnPreviewLoaded(Sprite s)
    {
        if (preview != null)
        {
            preview.sprite = s;
            preview.SetNativeSize();

            // limit the preview height to the mask
            if (preview.rectTransform.rect.height > previewMask.rect.height)
            {
                preview.rectTransform.sizeDelta = new Vector2(preview.rectTransform.sizeDelta.x, previewMask.sizeDelta.y);
            }

            preview.preserveAspect = true;
        }
    }

    public void OnMouseOver()
    {
        // Killing tweens on the frame first keeps the hover and leave scales from overlapping.
        // Each one eases to its target over 0.2 s.
        DOTween.Kill(frame, false);
        frame.DOScale(new Vector3(1.04f, 1.04f, 1f), 0.2f).SetEase(Ease.InOutQuad);
        audioSrc.Play();
    }

    public void OnMouseLeave()
    {
        DOTween.Kill(frame, false);
        frame.DOScale(Vector3.one, 0.2f).SetEase(Ease.InOutQuad);
    }

    public void OnClick()
    {
        if (isNotOpenedYet)
        {
            isNotOpenedYet = false;
            UnsetNewFlag();
            CaseFileVignette.GetInstance().ModifyCounter(-1);
        }

        // Only the xkeyscore and audio types open anything; other types just clear the new flag.
        // Non-image xkeyscore records show in the record viewer, followed by OpenView(4).
        if (data.type == "xkeyscore")
        {
            if (data.fileType == "image")
            {
                AppManager.GetInstance().OpenImage(data.fileUrl);
            }
            else
            {
                XKeyscoreRecordViewer.GetInstance().ShowRecord(data.uid);
                ARController.GetInstance().OpenView(4);
            }
        }

        if (data.type == "audio")
        {
            AppManager.GetInstance().OpenAudio(data.fileUrl, null);
        }
    }
}
