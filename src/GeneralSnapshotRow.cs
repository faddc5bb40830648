/*
 * Shows one snapshot row with a user label and an address label. Depending on type, the row is
 * filled with a random MAC vendor and address or with a random IP from RandomIpGenerator. Rows
 * switch between a default colour and an active colour. Only an active, clickable MAC row opens
 * the phone remote app with its address and user; an active, clickable Ip row just logs its
 * address.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneralSnapshotRow : SnapshotRow
{
    public override void Start()
    {
        base.Start();
        // A row whose user was set before Start, such as the target, keeps its id.
        if(string.IsNullOrEmpty(user))
        {
            AssignRandomId();
        }

          SetRowDefault();
    }

    public override void AssignRandomId()
    {

        base.AssignRandomId();
        // Matching is exact and case-sensitive. Any type other than "MAC" or "Ip" keeps only
        // whatever base.AssignRandomId set.
        switch(type)
        {
            case("MAC"):
                SetId(MacGenerator.GetRandomVendor(),MacGenerator.GetRandomMacAddress());
            break;
            case("Ip"):
                SetId("IP: ",RandomIpGenerator.GetRandomIp(192, 168, 1, 1, 254));
            break;
        }
    }

    public override void SetId(string v,string m)
    {
        base.SetId(v,m);
        // The labels read user and address after base.SetId, so they show the values the base
        // class stored.
        vendorTitle.text = user;
        macTitle.text = address;
    }

    public Text vendorTitle;
    public Text macTitle;
    public PhoneRemote remoteApp;

    public override void OnClick()
    {
        base.OnClick();
        Debug.Log(type);
        if(isRowActive && isClickable && type == "MAC")
        {
            Debug.Log("papiieiert");
            // The as cast yields null when the launched app is not a PhoneRemote, and in that case
            // nothing is tracked or passed on.
            PhoneRemote p = AppManager.GetInstance().LaunchApp(remoteApp) as PhoneRemote;
            if( p != null)
            {
                AnalyticsController.GetInstance().TrackPageView("App/SatelliteView/Billboard/MacAddress");
                p.SetInfo(address,user);
            }
        }
        else if(isRowActive && isClickable && type == "Ip")
        {
            Debug.Log(address);
        }
    }

    public void SetRowDefault()
    {
        isRowActive = false;
        vendorTitle.color = colorNormal;
        macTitle.color = colorNormal;
    }

    public void SetRowActive()
    {
        isRowActive = true;
        vendorTitle.color = colorActive;
        macTitle.color = colorActive;

    }

    public override void RefreshTheme(Theme t)
    {
        base.RefreshTheme(t);
        // Only active rows have their colour reapplied here. Inactive rows are left to
        // base.RefreshTheme.
        if(isRowActive)
        {
            vendorTitle.color = colorActive;
            macTitle.color = colorActive;
        }
    }
}
