/*
 * Keeps two sliders in sync with Settings.Audio: Initialize, run from Start, copies the stored
 * music and SFX volumes into the sliders.
 */
using UnityEngine;
using UnityEngine.UI;
using static TelviRio.Settings;

public class ExampleAudioSettingController : MonoBehaviour {

    public Slider musicVolumeSlider;
    public Slider SFXVolumeSlider;


    public void Start() {
        Initialize();
    }

    public void Initialize() {
        musicVolumeSlider.value = Audio.musicVolume;
        SFXVolumeSlider.value = Audio.sfxVolume;
    }

    /// <summary>
    /// The Set methods take no argument and read each slider's current value back into
    /// Settings.Audio.
    /// </summary>
    public void SetMusicVolume() {
        Audio.musicVolume = musicVolumeSlider.value;
    }

    public void SetSFXVolume() {
        Audio.sfxVolume = SFXVolumeSlider.value;
    }


}
