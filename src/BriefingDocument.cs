/*
 * Runs a mission briefing made of slides and numbered navigation buttons. After SetData and
 * SetPresets, the first Show builds one slide and one button for each entry in data["slides"]. It
 * then hands the slide list to the loading slide, which calls OnLoadingComplete once its fill
 * animation has finished and every slide reports ready. Each PlaySlide variant (by button, by
 * slide or by next/previous) activates the matching button and shows that slide while hiding the
 * others. It also has the officer speak the slide's narration, and SetSlideBtns updates the arrow
 * buttons from activeIndex.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using SimpleJSON;
using UnityEngine;

public class BriefingDocument : MonoBehaviour {
    public CanvasFader canvasFader;
    public BriefingSlideLoading loadingSlide;

    public List<BriefingSlide> slides;
    public List<BriefingNavBtn> btns;

    public AlphaBtn nextSlideBtn;
    public AlphaBtn previousSlideBtn;

    public JSONNode data;
    public JSONNode presetData;

    public Transform container;
    public Transform navContainer;

    public BriefingSlideBasic slideBasicObj;
    public BriefingSlideConclusion slideConclusionObj;
    public BriefingNavBtn btnObj;
    public BriefingOfficer officer;

    /// <summary>
    /// This flag is set just before loading starts so that OnLoadingComplete will play the first
    /// slide.
    /// </summary>
    public bool canCompleteLoading = false;
    public bool hasInstantiatedSlides = false;
    public bool hadCompletedLoading = false;

    /// <summary>
    /// Index in btns of the active button, shared by every PlaySlide overload and by SetSlideBtns.
    /// </summary>
    int activeIndex = 0;
    static BriefingDocument instance;

    public static BriefingDocument GetInstance() {
        return instance;
    }


    void Start() {
        // The instance is assigned only in Start, so GetInstance returns null until Start has run.
        instance = this;
    }

    public void SetData(JSONNode d) {
        data = d;
    }

    public void SetPresets(JSONNode p) {
        presetData = p;
    }

    public void Show(float delay = 0f) {
        canvasFader.GlitchIn(delay);
        // Slides are built only when the list is empty, so later Shows reuse them. The arrows stay
        // disabled until loading completes.
        if (slides.Count == 0) {
            previousSlideBtn.DisableBtn();
            nextSlideBtn.DisableBtn();
            LoadSlides();
        }
    }

    public void Hide() {
        canvasFader.GlitchOut(0f);
    }

    /// <summary>
    /// Destroys slides and buttons so the next Show rebuilds them. SetData must be called again
    /// before that, because data is set to null here.
    /// </summary>
    public void Reset() {
        data = null;
        foreach (BriefingSlide s in slides) {
            Destroy(s.gameObject);
        }
        foreach (BriefingNavBtn b in btns) {
            Destroy(b.gameObject);
        }
        slides.Clear();
        btns.Clear();
    }

    public Vector2 GetSize() {
        Vector2 size = new Vector2();
        Vector3[] corners = new Vector3[4];
        GetComponent<RectTransform>().GetLocalCorners(corners);
        // Local corners run bottom-left, top-left, top-right, bottom-right, so these differences
        // give the width and the height.
        size.x = corners[2].x - corners[1].x;
        size.y = corners[1].y - corners[0].y;
        return size;
    }

    public void LoadSlides() {
        loadingSlide.SetSize(GetSize());
        loadingSlide.SetPresets(presetData);
        loadingSlide.SetLogo(MissionCenter.GetInstance().activeTheater.iconTexture);
        loadingSlide.Show();
        int incr = 1;
        foreach (JSONNode slide in data["slides"].AsArray) {
            BriefingSlide s = null;
            // A "basic" slide loads its background and text images asynchronously and becomes
            // ready only when both have arrived; a "conclusion" slide is marked ready at once.
            if (slide["type"].Value == "basic") {
                BriefingSlideBasic basic = Instantiate(slideBasicObj);
                basic.transform.SetParent(container, false);
                s = basic;
                basic.SetBackground(slide["bg"].Value);
                basic.SetText(slide["txt"].Value);
                basic.SetAudio(slide["audio"].Value);
                basic.SetSize(GetSize());
            }
            if (slide["type"].Value == "conclusion") {
                BriefingSlideConclusion conclusion = Instantiate(slideConclusionObj, container);
                s = conclusion;
                conclusion.SetMessage(slide["txt"].Value);
                conclusion.SetAudio(slide["audio"].Value);
                conclusion.SetLogo(MissionCenter.GetInstance().activeTheater.iconTexture);
                conclusion.isReady = true;
            }
            BriefingNavBtn newBtn = Instantiate(btnObj);
            newBtn.transform.SetParent(navContainer, false);
            // Single digits get a leading zero, so 3 becomes "03" and 12 stays "12".
            newBtn.slideIndex.text = (incr < 10 ? "0" : string.Empty) + incr.ToString();
            newBtn.slide = s;
            if (incr == 0) {
                newBtn.SetReady();
            } else {
                newBtn.Lock();
            }
            slides.Add(s);
            btns.Add(newBtn);
            incr++;
        }
        hasInstantiatedSlides = true;
        canCompleteLoading = true;
        loadingSlide.Load(2f, slides, OnLoadingComplete);
    }

    public void PlaySlide(BriefingNavBtn b) {
        int incr = 0;
        foreach (BriefingNavBtn i in btns) {
            if (i == b) {
                i.Activate();
                activeIndex = incr;
            } else {
                i.Deactivate();
            }
            incr++;
        }

        SetSlideBtns();

        // Unlocks the next button, so the briefing is opened up one slide at a time in order.
        if (activeIndex + 1 < btns.Count) {
            btns[activeIndex + 1].SetReady();
        }

        PlaySlide(b.slide);
        hadCompletedLoading = true;
    }

    public void PlaySlide(BriefingSlide s) {
        foreach (BriefingSlide i in slides) {
            if (i == s) {
                i.Show();
                officer.Speak(i.narration);
            } else {
                i.Hide();
            }
        }
    }

    public void PlaySlide(bool isNext) {
        if (isNext && activeIndex <= btns.Count - 1) {
            activeIndex++;
        } else if (activeIndex >= 0) {
            activeIndex--;
        }
        SetSlideBtns();
        foreach (BriefingNavBtn i in btns) {
            i.Deactivate();
        }
        btns[activeIndex].Activate();
        PlaySlide(btns[activeIndex].slide);
        hadCompletedLoading = true;
    }

    private void SetSlideBtns() {
        // The previous arrow is disabled at index 0, and the next arrow is disabled at the last
        // index.
        if (activeIndex <= 0) {
            previousSlideBtn.DisableBtn();
        } else {
            previousSlideBtn.EnableBtn();
        }
        if (activeIndex >= btns.Count - 1) {
            nextSlideBtn.DisableBtn();
        } else {
            nextSlideBtn.EnableBtn();
        }
    }

    public void OnLoadingComplete() {
        loadingSlide.Hide();
        // Both arrows are enabled here, but PlaySlide then calls SetSlideBtns, which disables the
        // previous arrow again for index 0.
        previousSlideBtn.EnableBtn();
        nextSlideBtn.EnableBtn();
        if (btns.Count > 0 && canCompleteLoading) {
            PlaySlide(btns[0]);
        }
    }
}
