/*
 * Shows one record in a popup panel. ShowRecord(string) looks the id up in the JSON records held
 * by XkeyscoreView, builds a file node and passes it to the node overload. That overload hides
 * every template, then fills and shows the one that matches the file type, updates the sidebar,
 * reports the view to MissionCenter and animates the panel open. The node stays in activeFile, so
 * OpenFileInWindow and AddToCaseFile act on the last record shown, and both do nothing until a
 * record has been shown.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using SimpleJSON;

public class XKeyscoreRecordViewer : MonoBehaviour
{
  public CanvasFader fader;
  public XKeyscoreOptionBox options;
  public XKeyscoreRecordSidebar sidebar;
  public XKeyscoreImageTemplate imgTemplate;
  public XKeyscoreEmailTemplate emailTemplate;
  public XKeyscoreTranscriptTemplate transcriptTemplate;
  public Text documentTitle;

  public RectTransform container;
  public CanvasFader inner;

  private XKeyscoreGraphFileNode activeFile;

  /// <summary>
  /// Set in Awake, so GetInstance returns null before any viewer has woken, and the last viewer to
  /// run Awake replaces earlier ones.
  /// </summary>
  private static XKeyscoreRecordViewer instance;

  public static XKeyscoreRecordViewer GetInstance()
  {
    return instance;
  }

  void Awake()
  {
    instance = this;
  }


  /// <summary>
  /// The id must carry the "xks-" prefix: "xks-42" matches a record whose id is "42". When no
  /// record matches, the method returns without showing anything or changing activeFile.
  /// </summary>
  public void ShowRecord(string id)
  {
    JSONArray records = XkeyscoreView.GetInstance().data["data"]["records"].AsArray;
    foreach (JSONNode record in records)
    {
      if ("xks-" + record["id"].Value == id)
      {
        XKeyscoreGraphFileNode file = new XKeyscoreGraphFileNode();
        file.strTitle = record["title"].Value;
        file.id = record["id"].Value;
        file.SetData(record["config"]);
        ShowRecord(file);
        return;
      }
    }
  }

  public void ShowRecord(XKeyscoreGraphFileNode file)
  {
    activeFile = file;
    // Every template is hidden and every option re-enabled first, so a template or disabled option
    // from the previous record never carries over.
    HideTemplates();
    options.EnableAllOptions();
    if (file.type == XKeyscoreGraphFileNode.FileType.Image)
    {
      imgTemplate.SetImage(file.GetData("url"));
      imgTemplate.SetDescription(file.GetData("description"));
      imgTemplate.Show();
    }

    if (file.type == XKeyscoreGraphFileNode.FileType.Email)
    {
      emailTemplate.SetFrom(file.GetData("from"));
      emailTemplate.SetTo(file.GetData("to"));
      emailTemplate.SetSubject(file.GetData("subject"));
      emailTemplate.SetMessage(file.GetData("message"));
      emailTemplate.Show();
      // Option 0 is disabled for emails and transcripts, so it stays enabled only for images.
      options.DisableOption(0);

    }

    if (file.type == XKeyscoreGraphFileNode.FileType.Transcript)
    {
      transcriptTemplate.SetHeader(file.GetData("header"));
      transcriptTemplate.SetIntro(file.GetData("intro"));

      // The transcript is passed as a raw JSON node, because the template iterates it as an array
      // of entries.
      transcriptTemplate.SetTranscript(file.GetDataNode("transcript"));
      transcriptTemplate.Show();
      options.DisableOption(0);

    }

    sidebar.SetInfo(file.GetInfo());



    // These key/value pairs describe the viewing as a command, and the record is reported as a
    // successful one.
    Dictionary<string, string> log = new Dictionary<string, string>();
    log.Add("command", "xkeyscore-event");
    log.Add("target", file.strTitle);
    log.Add("-i", file.id);
    MissionCenter.GetInstance().RegisterSuccessfulCommand(log);

    if (file.id == "016")
    {
      Singleton<QuickTutorialManager>.Instance.ShowItem(Tuto.XKEYSCORE_FUNCTIONALITY, 0f);
    }

    // The AudioSource is optional and plays only when one is attached to the same GameObject.
    if (GetComponent<AudioSource>() != null)
    {
      GetComponent<AudioSource>().Play();
    }
    documentTitle.text = file.strTitle.ToUpper();
    Show();
  }

  void HideTemplates()
  {
    imgTemplate.Hide();
    emailTemplate.Hide();
    transcriptTemplate.Hide();
  }

  /// <summary>
  /// Only image files are opened in the app. For any other type, or with no record shown, this just
  /// closes the viewer.
  /// </summary>
  public void OpenFileInWindow()
  {
    if (activeFile != null)
    {
      if (activeFile.type == XKeyscoreGraphFileNode.FileType.Image)
      {
        AppManager.GetInstance().OpenImage(activeFile.GetData("url"));
      }

      Hide();
    }
  }

  public void AddToCaseFile()
  {
    if (activeFile != null)
    {
      PlayerCaseFileDocument doc = new PlayerCaseFileDocument();
      // The uid uses the same "xks-" prefix format that ShowRecord(string) expects.
      doc.uid = "xks-" + activeFile.id;
      doc.title = activeFile.strTitle;
      doc.type = "xkeyscore";
      doc.fileType = activeFile.GetData("type");
      doc.fileUrl = activeFile.GetData("url");
      doc.isNew = true;
      CaseFileVignette.GetInstance().AddDocument(doc, false);
      Hide();
    }
  }

  /// <summary>
  /// Any running tween is killed and the height is reset to 450 before it grows to 1300 over 0.5 s.
  /// Each opening therefore animates from collapsed, even when a Hide tween was still in progress.
  /// </summary>
  public void Show()
  {
    fader.FadeIn(0f, 0f);
    container.DOKill();
    container.sizeDelta = new Vector2(1000, 450);
    container.DOSizeDelta(new Vector2(1000, 1300), 0.5f).SetEase(Ease.InOutQuint);
    inner.GlitchIn(0.5f);
  }

  /// <summary>
  /// Kills any opening tween, then shrinks the panel back to 450 while it fades out over 0.3 s.
  /// </summary>
  public void Hide()
  {
    options.Hide();
    fader.FadeOut(0.3f);
    HideTemplates();
    container.DOKill();
    container.DOSizeDelta(new Vector2(1000, 450), 0.5f).SetEase(Ease.InOutQuint);
    inner.Hide();
  }

  public void ShowOptions()
  {
    options.Show();
  }

  public void HideOptions()
  {
    options.Hide();
  }
}
