/*
 * Fills one credentials row from a PlayerCaseFileCredentials entry and, on access, opens the app
 * its type needs. SetData picks labels and icon by the type string, loads the picture through
 * MediaLoader, and raises the vignette counter if the entry is new. Access undoes that count once
 * and clears isNew on the entry in the stored case file. It then saves and has CaseFile refresh
 * the credentials tab flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// CaseFileCredentials displays one credentials entry of the case file and launches the matching app.
/// </summary>
public class CaseFileCredentials : MonoBehaviour
{
    public Text title;
    public Text subtitle;
    public Text password;
    public Image picture;
    public Image icon;
    /// <summary>
    /// Indexed 0 for phone, 1 for filebrowser and 2 for password, so at least three sprites are
    /// needed.
    /// </summary>
    public List<Sprite> typeIcons;
    public CanvasFader accessBtn;
    public CanvasFader passwordDump;
    public CanvasGroup assetGrp;
    public PlayerCaseFileCredentials data;
    public CommandCenterShareBtn shareBtn;
    public CommandCenterNewFlag newFlag;
    public bool isNotOpenedYet;

    [SerializeField]
    private Sprite defaultSprite;

    [Header("Launchers")]
    public PhoneRemote newPhoneRemote;
    public FileBrowser newFileBrowser;


    public void SetData(PlayerCaseFileCredentials d)
    {
        data = d;

        // Types other than these three leave the prefab's text and icon unchanged.
        if (data.type == "phone")
        {
            title.text = data.targetName;
            subtitle.text = data.mac;
            icon.sprite = typeIcons[0];
        }

        if (data.type == "filebrowser")
        {
            title.text = data.username;
            subtitle.text = data.url;
            icon.sprite = typeIcons[1];
        }

        if (data.type == "password")
        {
            // Password entries have no launcher. The access button is hidden, the asset group is
            // made invisible, and the password text is shown at once.
            passwordDump.overrideInteractivity = true;
            accessBtn.Hide();
            assetGrp.alpha = 0f;
            title.text = data.username;
            subtitle.text = data.url;
            icon.sprite = typeIcons[2];
            password.text = data.password;
            passwordDump.FadeIn(0f, 0f);
        }

        shareBtn.SetCaseFileData(data);
        SetProfileImage();

        // Each new row raises the vignette counter by one, and Access lowers it again the first
        // time the row is opened.
        if (data.isNew)
        {
            isNotOpenedYet = true;
            newFlag.Activate();
            CaseFileVignette.GetInstance().ModifyCounter(1);
        }
    }

    private void SetProfileImage()
    {
        if (data.targetPicture == null)
        {
            picture.sprite = defaultSprite;
        }
        else
        {
            MediaLoader.GetInstance().GetSprite(data.targetPicture, new MediaLoaderSpriteComplete(OnGetPicture), new MediaLoaderError(OnError), false);
        }
    }

    private void OnGetPicture(Sprite newPicture)
    {
        // The sprite may arrive after RefreshFiles destroyed the row, so a destroyed Image is
        // skipped through Unity's null check.
        if (newPicture != null && picture != null)
        {
            picture.sprite = newPicture;
        }
    }

    private void OnError(string e)
    {
        Debug.LogError(e);
    }

    private void UnsetNewFlag()
    {
        newFlag.Deactivate();

        PlayerCaseFile playerCaseFile;
        // Looks up the case file by the same key CaseFile uses, so the flag is cleared on the
        // stored entry matched by uid.
        if (PhotonController.GetInstance().isInHivemind)
        {
            playerCaseFile = PlayerController.GetInstance().GetCaseFile(HivemindView.GetInstance().globeLayer.activeZone.address);
        }
        else
        {
            playerCaseFile = PlayerController.GetInstance().GetCaseFile(CaseFileVignette.GetInstance().chapter.chapterUID);
        }

        foreach (PlayerCaseFileCredentials credentials in playerCaseFile.credentials)
        {
            if (credentials.uid == data.uid)
            {
                credentials.isNew = false;
                break;
            }
        }

        PlayerController.GetInstance().Save();
        CaseFile.GetInstance().CheckToggleSectionNewFlagCredentials();
    }

    public void Access()
    {
        if (isNotOpenedYet)
        {
            isNotOpenedYet = false;
            UnsetNewFlag();
            CaseFileVignette.GetInstance().ModifyCounter(-1);
        }

        if (data.type == "phone")
        {
            PhoneRemote phoneRemote = AppManager.GetInstance().LaunchApp(newPhoneRemote) as PhoneRemote;
            phoneRemote.SetInfo(data.mac, data.vendor);
        }

        if (data.type == "filebrowser")
        {
            // Switches to the network whose address is the stored proxy before launching. It then
            // fills the URL, starts detection, and only afterwards sets the username and password.
            TurbineC2Registry.GetInstance().SwitchNetwork(TurbineC2Registry.GetInstance().GetNetworkByAddress(data.proxy));

            FileBrowser fileBrowser = AppManager.GetInstance().LaunchApp(newFileBrowser) as FileBrowser;
            fileBrowser.sInput.text = data.url;
            fileBrowser.StartDetect();
            fileBrowser.uInput.text = data.username;
            fileBrowser.pInput.text = data.password;
        }
    }
}
