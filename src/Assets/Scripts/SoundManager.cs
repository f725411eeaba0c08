/*
 * Owns the music source and the sound-effect sources, applies the saved volumes at start, and
 * saves slider changes to PlayerPrefs. The music volume uses the key "mfx" and the slider FFX.
 * Every effect source under child 1 shares the key "sfx" and the slider SFX.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioSource mfxbackgroud;
    public AudioSource button;
    public AudioSource Jumb;
    public AudioSource Anda;
    public AudioSource Phagach;
    public AudioSource Gameover;
    public AudioSource GameClear;
    public Slider SFX, FFX;
    public List<AudioSource> audi = new List<AudioSource>();
    // Use this for initialization
    void Start()
    {
        instance = this;
        // The music source must sit at child 0 of child 0.
        mfxbackgroud = transform.gameObject.transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<AudioSource>();
        // On the first run, both volumes default to 1.
        if (!PlayerPrefs.HasKey("sfx"))
        {
            PlayerPrefs.SetFloat("sfx", 1);
            PlayerPrefs.Save();
        }
        if (!PlayerPrefs.HasKey("mfx"))
        {
            PlayerPrefs.SetFloat("mfx", 1);
            PlayerPrefs.Save();
        }
        // The sources are collected before SetSoundStart, so each one receives the saved volume.
        foreach (Transform _child in transform.GetChild(1).transform)
        {
            audi.Add(_child.GetComponent<AudioSource>());
        }
        mfxbackgroud.Play();
        SetSoundStart();
    }

    // Update is called once per frame
    void Update()
    {

    }
    void SetSoundStart()
    {
        mfxbackgroud.volume = PlayerPrefs.GetFloat("mfx");
        FFX.value = PlayerPrefs.GetFloat("mfx");
        for (int i = 0; i < audi.Count; ++i)
        {
            audi[i].volume = PlayerPrefs.GetFloat("sfx");
        }
        SFX.value = PlayerPrefs.GetFloat("sfx");
    }
    public void SetdataSoundmfx(Slider getvavue)
    {
        // Changes only the music source; the effect sources keep their volume.
        mfxbackgroud.volume = getvavue.value;
        PlayerPrefs.SetFloat("mfx", getvavue.value);
        PlayerPrefs.Save();
    }
    public void SetdataSoundsfx(Slider getvavue)
    {
        for (int i = 0; i < audi.Count; ++i)
        {
            audi[i].volume = getvavue.value;
        }
        PlayerPrefs.SetFloat("sfx", getvavue.value);
        PlayerPrefs.Save();
    }
}
