/*
 * Displays one navigation entry's title, icon, two-digit number, lock state, "new" flag and
 * tutorial pulse. Start takes the title and icon from an AppLauncher or SkinLauncher on the same
 * object, and RefreshNav re-evaluates the lock, checking PlayFabController's inventory for skins.
 * The new flag spreads up the parent chain, and the theme recolours pulsing items.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NavItem : MonoBehaviour
{
    [Header("Settings")]
    public string title;
    public Texture2D icon;
    public int number;
    public bool isLocked;
    public bool isNew;
    public bool isPulsing;
    public int unlockAfter;
    public int moduleId;

    [Header("Components")]
    public NavItem parent;
    public Text titleText;
    public RawImage iconImg;
    public Text numberText;
    public GameObject lockObj;
    public CanvasGroup grp;
    public Pulse newFlag;
    public Pulse iconPulse;
    public CanvasGroup titleGrp;

    AppLauncher launcher;
    SkinLauncher skinLauncher;

    public void Start()
    {
        if (grp == null)
        {
            grp = GetComponent<CanvasGroup>();
        }

        launcher = GetComponent<AppLauncher>();
        skinLauncher = GetComponent<SkinLauncher>();

        if (launcher != null)
        {
            title = launcher.app.appTitle;

            // Numbered items keep their own icon; only unnumbered ones take the app's icon.
            if (number == 0)
            {
                icon = launcher.app.appIcon;
            }
        }

        // Checked after the launcher, so a skin's title and icon win when both components exist.
        if (skinLauncher != null)
        {
            title = skinLauncher.skin.title;
            icon = skinLauncher.skin.icon;
        }

        titleText.text = title.ToUpper();

        if (iconImg != null)
        {
            iconImg.texture = icon;
        }

        if (number > 0)
        {
            // Pads single digits: 7 shows "07" and 12 shows "12"; zero or negative numbers leave
            // the text untouched.
            numberText.text = (number < 10 ? "0" : string.Empty) + number.ToString();
        }

        if (isLocked)
        {
            ActivateLock();

            // A locked item never shows the new flag on start.
            DisableNewFlag();
        }
        else
        {
            DeactivateLock();
        }
    }

    public void SetTitle(string t)
    {
        titleText.text = t.ToUpper();
    }

    public void RefreshNav()
    {
        DisableNewFlag();

        if (launcher != null)
        {
            // App entries are always unlocked on refresh.
            isLocked = false;
            DeactivateLock();
        }

        // Skins without an item id keep their current lock state; otherwise they are locked unless
        // the item is in the inventory.
        if (skinLauncher != null && !string.IsNullOrEmpty(skinLauncher.skin.itemId))
        {
            if (!PlayFabController.GetInstance().IsInInventory(skinLauncher.skin.itemId))
            {
                isLocked = true;
                ActivateLock();
            }
            else
            {
                isLocked = false;
                DeactivateLock();
            }
        }
    }

    public void ActivateLock()
    {
        lockObj.SetActive(true);
        // Locked items are dimmed to 20% alpha and stop receiving clicks and raycasts.
        grp.alpha = 0.2f;
        grp.interactable = false;
        grp.blocksRaycasts = false;
    }

    public void DeactivateLock()
    {
        lockObj.SetActive(false);
        grp.alpha = 1;
        grp.interactable = true;
        grp.blocksRaycasts = true;
    }

    public void EnableNewFlag()
    {
        // An item without a newFlag changes nothing, its parents included; otherwise each ancestor
        // is flagged too, while DisableNewFlag clears only this item.
        if (newFlag != null)
        {
            isNew = true;
            newFlag.gameObject.SetActive(true);
            newFlag.Show();

            if(parent != null)
            {
                parent.EnableNewFlag();
            }
        }
    }

    public void DisableNewFlag()
    {
        if (newFlag != null)
        {
            isNew = false;
            newFlag.Hide();
        }
    }

    public void RefreshTheme(Theme t)
    {
        if (newFlag != null)
        {
            newFlag.GetComponent<RawImage>().color = t.successColor;
        }
        // Non-pulsing items keep their current colours; DeactivateNavTutorialToClick is what
        // restores white.
        if (isPulsing)
        {
            iconImg.color = t.altColor;
            titleText.color = t.altColor;
        }
    }

    public void ShowTitle()
    {
        if(titleGrp != null)
        {
            titleGrp.DOKill();
            titleGrp.DOFade(1, 0.2f);
        }
    }

    public void HideTitle()
    {
        if (titleGrp != null)
        {
            titleGrp.DOKill();
            titleGrp.DOFade(0, 0.2f);
        }
    }

    public void NavTutorialToClick()
    {
        if (iconPulse != null)
        {
            iconPulse.StartPulse();

        }
        isPulsing = true;
        // isPulsing is set before RefreshTheme so that the icon and title get the theme's
        // altColor.
        RefreshTheme(GameController.GetInstance().theme);
    }

    public void DeactivateNavTutorialToClick()
    {
        if (iconPulse != null)
        {
            iconPulse.StopPulse();
        }
        isPulsing = false;
        iconImg.color = Color.white;
        titleText.color = Color.white;
    }
}
