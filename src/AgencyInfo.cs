/*
 * Builds and animates a panel of agency reputation gauges. InitAgencies removes the old gauges and
 * creates one gauge per code in the data's "primary" array, then one per code in its "secondary"
 * array. It looks each code up through ReputationPanel and resizes the panel to fit the gauges.
 * Show and Hide flicker the CanvasGroup in or out, and Show also refreshes every gauge's
 * reputation from AgentProfile.
 */
using System.Collections.Generic;
using DG.Tweening;
using SimpleJSON;
using UnityEngine;

public class AgencyInfo : MonoBehaviour {
    public CanvasGroup grp;
    public MissionAgencyGage agencyObj;
    public Transform container;
    public List<MissionAgencyGage> agencies;

    /// <summary>
    /// The panel starts invisible and ignores clicks; only Show makes it visible and interactive.
    /// </summary>
    void Start() {
        grp.alpha = 0f;
        grp.interactable = false;
        grp.blocksRaycasts = false;
    }

    public void Show(float delay = 0f) {
        gameObject.SetActive(true);
        grp.DOKill();
        // Three yoyo legs of 0.05 s each run from 0 to 1, back to 0 and to 1 again, so the panel
        // flickers and ends fully opaque.
        grp.DOFade(1f, 0.05f).SetLoops(3, LoopType.Yoyo).SetDelay(delay);
        grp.interactable = true;
        grp.blocksRaycasts = true;
        RefreshReputation();
    }

    public void Hide() {
        grp.DOKill();
        // Because the loop count is odd, the flicker ends at alpha 0, and only then is the object
        // deactivated.
        grp.DOFade(0f, 0.05f).SetLoops(3, LoopType.Yoyo).OnComplete(DisableObject);
        grp.interactable = false;
        grp.blocksRaycasts = false;
    }

    public void DisableObject() {
        gameObject.SetActive(false);
    }

    public void InitAgencies(JSONNode data) {
        ClearAgencies();
        InstantiateAgencies(data["primary"]);
        InstantiateAgencies(data["secondary"]);
        // Each gauge adds 110 units to a base of 100, so three agencies give a height of 430.
        float newHeight = 100f + agencies.Count * 110f;
        Vector2 size = GetComponent<RectTransform>().sizeDelta;
        size.y = newHeight;
        GetComponent<RectTransform>().sizeDelta = size;
    }

    public void ClearAgencies() {
        foreach (MissionAgencyGage a in agencies) {
            Destroy(a.gameObject);
        }
        agencies.Clear();
    }

    public void InstantiateAgencies(JSONNode data) {
        foreach (JSONNode i in data.AsArray) {
            MissionAgencyGage newAgency = Instantiate(agencyObj);
            newAgency.transform.SetParent(container, false);
            JSONNode agency = ReputationPanel.GetInstance().GetAgency(i.Value);
            newAgency.title.text = agency["code"].Value;
            newAgency.min = agency["min_rep"].AsFloat;
            newAgency.max = agency["max_rep"].AsFloat;
            newAgency.SetFlag(agency["country"].Value);
            newAgency.SetIcon(agency["code"].Value);
            agencies.Add(newAgency);
        }
    }

    public void RefreshReputation() {
        float delay = 0.2f;
        foreach (MissionAgencyGage a in agencies) {
            // The gauge's title text holds the agency code, which also serves as the stat key.
            // Delays start at 0.2 s and grow by 0.1 s per gauge (0.2, 0.3, 0.4...), so the gauges
            // animate one after another.
            a.SetReputation(AgentProfile.GetInstance().GetAgentStat(a.title.text), delay);
            delay += 0.1f;
        }
    }
}
