/*
 * Connects the settings sliders and particle toggle to the audio mixer, quality level, ambient
 * light, terminal font size and particle system, and copies each value into PlayerController's
 * playerSettings. InitSettings loads the stored values into the controls. Audio and graphics
 * changes apply only during a drag, which OnDrag and OnDragEnd track, and isSettingsChange marks
 * that the user changed something.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using DG.Tweening;

public class Settings : MonoBehaviour
{
    public AudioMixer mixer;
    public Slider masterVolume;
    public Slider musicVolume;
    public Slider fxVolume;
    public Slider voiceVolume;
    public Slider qualityLevel;
    public Slider brightness;
    public Slider terminalFontSize;
    public Toggle particles;
    bool isDragging;
    public bool isSettingsChange;

    public void InitSettings()
    {
        List<string> testList = new List<string>(QualitySettings.names);
        qualityLevel.minValue = 0;
        // With six quality names the slider spans 0 to 5, one step per level.
        qualityLevel.maxValue = testList.Count - 1;

        qualityLevel.value = QualitySettings.GetQualityLevel();
        brightness.value = PlayerController.GetInstance().playerSettings.brightness;
        terminalFontSize.value = PlayerController.GetInstance().playerSettings.terminalFontSize;
        particles.isOn = PlayerController.GetInstance().playerSettings.particles;

        masterVolume.value = PlayerController.GetInstance().playerSettings.MasterVolume;
        musicVolume.value = PlayerController.GetInstance().playerSettings.MusicVolume;
        fxVolume.value = PlayerController.GetInstance().playerSettings.SoundFxVolume;
        voiceVolume.value = PlayerController.GetInstance().playerSettings.VoiceVolume;

        // The init flag bypasses the drag check, so the loaded volumes reach the mixer without
        // setting isSettingsChange.
        UpdateAudioLevels(true);
    }

    public void UpdateAudioLevels(bool isInit = false)
    {
        // Outside a drag and outside init, nothing is applied or stored.
        if (isDragging || isInit)
        {
            // These names must match the mixer's exposed parameters; each slider value is passed
            // through unchanged.
            mixer.SetFloat("MasterVolume", masterVolume.value);
            mixer.SetFloat("MusicVolume", musicVolume.value);
            mixer.SetFloat("SoundFXVolume", fxVolume.value);
            mixer.SetFloat("VoiceVolume", voiceVolume.value);


            PlayerController.GetInstance().playerSettings.MasterVolume = masterVolume.value;
            PlayerController.GetInstance().playerSettings.MusicVolume = musicVolume.value;
            PlayerController.GetInstance().playerSettings.SoundFxVolume = fxVolume.value;
            PlayerController.GetInstance().playerSettings.VoiceVolume = voiceVolume.value;

            if(isInit == false)
            {
                isSettingsChange = true;
            }

            isInit = true;
        }
    }

    public void UpdateGraphicSettings()
    {
        if (isDragging)
        {
            // The slider value is truncated, so 2.9 selects level 2.
            QualitySettings.SetQualityLevel((int)qualityLevel.value);

            // Brightness sets all three colour channels equally, giving a grey ambient light at
            // full alpha.
            RenderSettings.ambientLight = new Color(brightness.value, brightness.value, brightness.value, 1.0f);

            OS.GetInstance().ChangeTerminalFontSize(GetTerminalFontSize());

            PlayerController.GetInstance().playerSettings.brightness = brightness.value;
            PlayerController.GetInstance().playerSettings.terminalFontSize = GetTerminalFontSize();

            isSettingsChange = true;

        }
    }

    public void OnToggleParticles()
    {
        // Not gated by dragging: every toggle change is applied and stored.
        if (particles.isOn)
        {
            ParticleController.GetInstance().EnableParticles();

        } else
        { 
            ParticleController.GetInstance().DisableParticles();

        }

        PlayerController.GetInstance().playerSettings.particles = particles.isOn;

        isSettingsChange = true;
    }

    public int GetTerminalFontSize()
    {
        // The cast truncates, so 14.8 gives 14.
        return (int)terminalFontSize.value;
    }

    public void OnDrag()
    {
        isDragging = true;
    }

    public void OnDragEnd()
    {
        isDragging = false;
    }
}
