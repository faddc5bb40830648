/*
 * Drives one entry in a file browser listing, which can be a folder, a text file, an upload target
 * or the back entry. A manager fills it with SetData and then SetIcon. SetIcon picks the icon,
 * shows rights and owner only under the "SCP Browser" app title, and unlocks the entry when its
 * name or rights allow it. UnlockFile and uploadAvailable swap the visible image and record the
 * name in the manager's unlocked list. Clicks pass through a 0.4 second double-click window that
 * Update keeps, and RefreshTheme recolors whatever state the entry is in.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HydraFolder : MonoBehaviour
{
	public bool isBackFolder;
	public bool isUnlocked;
	public bool isUploadMenu;
	public bool isUploaded;
	public string title;
	public string type;
	public string currentF;
	public string state;
	public string right;
	public string owner;
	public string backpath;
	public string path;
	public string serverName;
	public Text directoryTxt;
	public Text rightTxt;
	public Text ownerTxt;
	public RawImage icon;
	public RawImage lockedFolder;
	public RawImage fileImg;
	public RawImage unlockedFileImg;
	public RawImage uploadedFile;
	public RawImage uploadBg;
	public RawImage selectedBg;
	public RawImage uploadedIcon;
	public Texture2D folderIcon;
	public Texture2D fileIcon;
	public FoldersManager foldersManagerRef;
	public CanvasGroup grp;
	public bool isClicked;
	/// <summary>
	/// Set by the first click. While it is set, Update counts timerclick down and raises
	/// clickedSecond, so the next OnClick counts as a double click.
	/// </summary>
	private bool clickedFirst;
	private bool clickedSecond;
	public float timerclick = 0.4f;
	public AudioSource audioSrc;
	public AudioClip audioClip;

	private void Start()
	{
		// Caches the label text at Start as the name later passed to the manager for uploads,
		// downloads and the unlocked list, so label changes after Start do not reach title.
		title = directoryTxt.text;

		if (this.selectedBg != null)
		{
			selectedBg.color = GameController.GetInstance().theme.baseColor;
		}
	}

	private void Update()
	{
		// Example: a click at t=0 sets clickedFirst, and the next frame sets clickedSecond, so a
		// click at t=0.3 is a double click. With no second click by t=0.4, both flags clear and
		// the window resets. Two clicks in one frame, before Update runs, do not count, because
		// clickedSecond is still false.
		if (clickedFirst)
		{
			timerclick -= Time.deltaTime;
			clickedSecond = true;
			if (timerclick <= 0)
			{
				clickedFirst = false;
				clickedSecond = false;
				timerclick = 0.4f;
			}
		}
	}

	public void SetIcon(FolderData data)
	{
		if (type == "Text" || type == "Document")
		{
			icon.gameObject.SetActive(false);
			lockedFolder.gameObject.SetActive(false);
			fileImg.gameObject.SetActive(true);
		}

		if (foldersManagerRef.BrowserRef.appTitle == "SCP Browser")
		{
			rightTxt.text = data.rights;
			ownerTxt.text = data.owner;
		}
		else
		{
			rightTxt.text = string.Empty;
			ownerTxt.text = string.Empty;
		}

		// The check reads the label, so SetData must run before SetIcon.
		if (foldersManagerRef.unlockedFiles.Contains(directoryTxt.text) || data.rights.Contains("rwxrwxrwx"))
		{
			UnlockFile();
		}
	}

	public void SetIcon(SCPSavedFolders data)
	{
		if (type == "Text" || type == "Document")
		{
			icon.gameObject.SetActive(false);
			lockedFolder.gameObject.SetActive(false);
			fileImg.gameObject.SetActive(true);
		}

		if (foldersManagerRef.BrowserRef.appTitle == "SCP Browser")
		{
			rightTxt.text = data.right;
			ownerTxt.text = data.owner;
		}
		else
		{
			rightTxt.text = string.Empty;
			ownerTxt.text = string.Empty;
		}

		// Entries rebuilt from saved SCP folders are always shown as uploaded and unlocked.
		isUploaded = true;

		UnlockFile();
	}

	public void SetData(FolderData data, string parsedDirectory, string parsedBackPath)
	{
		type = data.type;
		directoryTxt.text = parsedDirectory;
		// currentF is the path handed to the manager's CSVCall when a directory is double-clicked.
		currentF = data.directory;
		state = data.state;
		backpath = parsedBackPath;
	}

	public void SetData(SCPSavedFolders data, string parsedDirectory, string parsedBackPath)
	{
		type = data.type;
		directoryTxt.text = parsedDirectory;
		currentF = data.path;
		state = data.state;
		backpath = parsedBackPath;
	}

	public void OnClick()
	{
		if (clickedSecond)
		{
			audioSrc.Play();

			if (isUploadMenu)
			{
				foldersManagerRef.StartUpload(title, this);
			}
			// The back entry navigates only when the manager's history holds more than one level
			// and savedFolder is not a single space. These are independent ifs, so an entry
			// matching several conditions triggers each of them.
			if (isBackFolder && foldersManagerRef.backLog.Count > 1 && foldersManagerRef.savedFolder != " ")
			{
				foldersManagerRef.CSVCall(foldersManagerRef.savedFolder, true);
				Debug.Log(foldersManagerRef.savedFolder);
			}

			// Directories and text files act only once unlocked; a locked one just plays the click
			// sound.
			if (type.Contains("Directory") && isUnlocked)
			{
				foldersManagerRef.CSVCall(currentF, false);
			}

			if (type.Contains("Text") && isUnlocked)
			{
				foldersManagerRef.StartDownload(title);
			}

			clickedFirst = false;
			clickedSecond = false;
			timerclick = 0.4f;
		}
		else
		{
			clickedFirst = true;
			// On a first click, a regular entry notifies the manager and keeps a 0.25 highlight,
			// which OnOver and OnExit then leave alone.
			if (!isBackFolder && !isUploadMenu)
			{
				foldersManagerRef.isFolderClicked();
				isClicked = true;
				selectedBg.GetComponent<CanvasGroup>().alpha = 0.25f;
			}
		}
	}

	public void uploadAvailable()
	{
		// RefreshTheme colors the entry afterwards, but an unlocked text entry takes its first
		// branch and keeps the unlocked-file coloring.
		isUploaded = true;
		fileImg.gameObject.SetActive(false);
		icon.gameObject.SetActive(false);
		lockedFolder.gameObject.SetActive(false);
		uploadedFile.gameObject.SetActive(true);
		uploadedIcon.GetComponent<CanvasGroup>().alpha = 1f;

		RefreshTheme(GameController.GetInstance().theme);
	}

	public void UnlockFile()
	{
		// Text entries switch to the unlocked image, take the theme color and show full rights,
		// while directories only reveal the folder icon. The uploaded branch runs after either
		// one, so an uploaded text file calls Add on the unlocked list a second time.
		if (type.Contains("Text"))
		{
			fileImg.gameObject.SetActive(false);
			icon.gameObject.SetActive(false);
			lockedFolder.gameObject.SetActive(false);
			unlockedFileImg.gameObject.SetActive(true);

			unlockedFileImg.color = GameController.GetInstance().theme.baseColor;
			directoryTxt.color = GameController.GetInstance().theme.baseColor;
			rightTxt.color = GameController.GetInstance().theme.baseColor;

			rightTxt.text = "rwxrwxrwx";
			foldersManagerRef.unlockedFiles.Add(title);
			this.isUnlocked = true;
		}

		if (type.Contains("Directory"))
		{
			this.isUnlocked = true;
			icon.gameObject.SetActive(true);
			lockedFolder.gameObject.SetActive(false);
		}

		if (this.isUploaded)
		{
			this.uploadedFile.gameObject.SetActive(true);
			this.lockedFolder.gameObject.SetActive(false);
			uploadedFile.color = GameController.GetInstance().theme.baseColor;
			directoryTxt.color = GameController.GetInstance().theme.baseColor;
			rightTxt.color = GameController.GetInstance().theme.baseColor;

			rightTxt.text = "rwxrwxrwx";
			foldersManagerRef.unlockedFiles.Add(title);
		}
	}

	public void OnOver()
	{
		if (!isClicked && !isUploadMenu && !isBackFolder)
		{
			selectedBg.GetComponent<CanvasGroup>().alpha = 0.25f;
		}

		// The condition reduces to isBackFolder or isUploadMenu, and those entries dim the whole
		// group to half alpha instead of using the highlight.
		if ((!isClicked && isUploadMenu) || isBackFolder || isUploadMenu)
		{
			grp.alpha = 0.5f;
		}
	}

	public void OnExit()
	{
		if (!isClicked && !isUploadMenu && !isBackFolder)
		{
			selectedBg.GetComponent<CanvasGroup>().alpha = 0f;
		}

		// Mirrors OnOver: restores full group alpha, and clears the highlight only for unselected
		// regular entries.
		if ((!isClicked && isUploadMenu) || isBackFolder || isUploadMenu)
		{
			grp.alpha = 1f;
		}
	}

	public void RefreshTheme(Theme t)
	{
		// selectedBg takes the passed theme, while the state-specific elements read the
		// controller's current theme. The unlocked-text branch wins over the uploaded one.
		if (!isUploadMenu && this.selectedBg != null)
		{
			selectedBg.color = t.baseColor;
		}
		if (this.isUnlocked && type.Contains("Text"))
		{
			unlockedFileImg.color = GameController.GetInstance().theme.baseColor;
			directoryTxt.color = GameController.GetInstance().theme.baseColor;
			rightTxt.color = GameController.GetInstance().theme.baseColor;
		}
		else if (this.isUploaded)
		{
			uploadedFile.color = GameController.GetInstance().theme.baseColor;
			directoryTxt.color = GameController.GetInstance().theme.baseColor;
			uploadedIcon.color = GameController.GetInstance().theme.baseColor;
			if (uploadBg != null)
			{
				uploadBg.color = GameController.GetInstance().theme.baseColor;
			}
		}
	}
}
