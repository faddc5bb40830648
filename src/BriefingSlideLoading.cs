/*
 * Loading slide that lists the required preset downloads and animates a fill bar. Load starts
 * every preset and a fill tween over the given time, and isLoaded is set when the tween ends.
 * Update then waits until every slide in the supplied list is ready, calls the completion callback
 * once and discards it.
 */
using System.Collections.Generic;
using DG.Tweening;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class BriefingSlideLoading : BriefingSlide {
    public Image loading;
    public Image logo;
    public Transform presetContainer;
    public MissionPreset newPreset;

    public List<MissionPreset> presets;

    BriefingSlideLoadingComplete onComplete;

    int loadedPresets;
    int totalPresets;

    List<BriefingSlide> slides;

    bool isLoaded = false;

    void Update() {
        // Resetting isLoaded and clearing the callback makes completion fire only once per Load.
        if (isLoaded && IsReady()) {
            isLoaded = false;
            if (onComplete != null) {
                onComplete();
                onComplete = null;
            }
        }
    }

    public bool IsReady() {
        foreach (BriefingSlide s in slides) {
            if (!s.isReady) {
                return false;
            }
        }
        return true;
    }

    public void SetLogo(Sprite l) {
        logo.sprite = l;
    }

    public void SetPresets(JSONNode p) {
        ClearPresets();
        foreach (JSONNode n in p.AsArray) {
            MissionPreset mp = Instantiate(newPreset);
            mp.transform.SetParent(presetContainer, false);
            // For example, a type of "map" produces "DOWNLOADING <b>MAP</b> REQUIRED ASSETS...".
            mp.label.text = "DOWNLOADING <b>" + n["type"].Value.ToUpper() + "</b> REQUIRED ASSETS...";
            mp.type = n["type"].Value;
            mp.playFabId = n["playfab_item_id"].Value;
            mp.config = n["config"];
            presets.Add(mp);
        }
        loadedPresets = 0;
        totalPresets = 0;
    }

    public void ClearPresets() {
        foreach (MissionPreset mp in presets) {
            Destroy(mp.gameObject);
        }
        presets.Clear();
    }

    public void Load(float time, List<BriefingSlide> s, BriefingSlideLoadingComplete callback) {
        onComplete = callback;
        // The caller's list is kept, not copied, so IsReady reads each slide's current state every
        // frame.
        slides = s;
        foreach (MissionPreset mp in presets) {
            mp.Load();
        }
        loading.fillAmount = 0;
        loading.DOKill();
        loading.DOFillAmount(1f, time).OnComplete(LoadingComplete);
    }

    public void OnPresetLoaded() {
        if (loadedPresets == totalPresets) {
            LoadingComplete();
        }
    }

    public void LoadingComplete() {
        isLoaded = true;
    }
}
