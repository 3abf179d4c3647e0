/*
 * Plays game-wide audio through a singleton that is created on first use. One-shot effects go
 * through a private AudioSource, and looping music goes through the public AudioSourceMusic.
 * Effect and announcer volumes are read from PlayerPrefs strings in Start and again whenever
 * UpdateSoundVolumes is called, so callers must call it after changing those settings. Music
 * volume is instead read from PlayerPrefs each time a track starts. Pause and unpause act on the
 * music source only.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;
    private AudioSource _audioSource;
    public AudioSource AudioSourceMusic;

    /// <summary>
    /// Returns the SoundManager in the scene, searching for it on first access. If none exists, it
    /// creates a new GameObject with one attached. AddComponent runs Awake at once, and Awake
    /// stores that same instance.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;

                if (_instance == null)
                {
                    var obj = new GameObject("SoundManager");
                    _instance = obj.AddComponent<SoundManager>();
                }
            }
            return _instance;
        }
        private set { _instance = value; }
    }

    void Awake()
    {
        Instance = this;
        // audio is this GameObject's own AudioSource. When there is none, both sources are added
        // here; otherwise AudioSourceMusic must already be assigned in the inspector.
        _audioSource = audio;
        if (_audioSource == null)
        {
            _audioSource = gameObject.AddComponent<AudioSource>();
            AudioSourceMusic = gameObject.AddComponent<AudioSource>();
        }
    }

    private float _stadiumAnnouncerVolume;
    private float _soundFXVolume;

    void Start()
    {
        // A key never written to PlayerPrefs reads as the default the menu writes on a first run.
        _stadiumAnnouncerVolume = Convert.ToSingle(PlayerPrefs.GetString("stadiumvolume", "1"));
        _soundFXVolume = Convert.ToSingle(PlayerPrefs.GetString("soundfxvolume", "1"));
    }

    /// <summary>
    /// Rereads the announcer and effects volumes so that later one-shots use the new settings.
    /// </summary>
    public void UpdateSoundVolumes()
    {
        _stadiumAnnouncerVolume = Convert.ToSingle(PlayerPrefs.GetString("stadiumvolume", "1"));
        _soundFXVolume = Convert.ToSingle(PlayerPrefs.GetString("soundfxvolume", "1"));
    }

    /// <summary>
    /// Plays at the source's own volume and ignores both stored volume settings.
    /// </summary>
    public void PlaySound(AudioClip audioClip)
    {
        if (audioClip != null && _audioSource != null)
        {
            _audioSource.PlayOneShot(audioClip);
        }
    }

    public void PlaySoundFX(AudioClip audioClip)
    {
        if (audioClip != null && _audioSource != null)
        {
            _audioSource.PlayOneShot(audioClip, _soundFXVolume);
        }
    }

    public void PlayAnnouncerSound(AudioClip audioClip)
    {
        if (audioClip != null && _audioSource != null)
        {
            _audioSource.PlayOneShot(audioClip, _stadiumAnnouncerVolume);
        }
    }

    /// <summary>
    /// Crowd sounds use the announcer volume, not the effects volume.
    /// </summary>
    public void PlayCroudSound(AudioClip audioClip)
    {
        if (audioClip != null && _audioSource != null)
        {
            _audioSource.PlayOneShot(audioClip, _stadiumAnnouncerVolume);
        }
    }

    public void PlayMenuMusic()
    {
        var song = Resources.Load("Music/Menu1") as AudioClip;

        if (song != null && _audioSource != null)
        {
            AudioSourceMusic.loop = true;
            AudioSourceMusic.volume = Convert.ToSingle(PlayerPrefs.GetString("musicvolume", "0.6"));
            AudioSourceMusic.clip = song;
            AudioSourceMusic.Play();
        }
    }

    public void PlayRandomSong()
    {
        // The integer Range excludes its upper bound, so this picks Song1 to Song10.
        var randomSongNumber = Random.Range(1, 11);
        var song = Resources.Load("Music/Song" + randomSongNumber.ToString()) as AudioClip;
        // When the clip is missing, the method logs and recurses to try another number. This call
        // then reaches the check below with song still null and plays nothing itself.
        if (song == null)
        {
            Debug.LogError("No song found called Song" + randomSongNumber.ToString());
            PlayRandomSong();
        }
        if (song != null && _audioSource != null)
        {
            AudioSourceMusic.loop = true;
            AudioSourceMusic.volume = Convert.ToSingle(PlayerPrefs.GetString("musicvolume", "0.6"));
            AudioSourceMusic.clip = song;
            AudioSourceMusic.Play();
        }
    }

    public void PauseMusic()
    {
        if (AudioSourceMusic != null)
        {
            AudioSourceMusic.Pause();
        }
    }

    /// <summary>
    /// Play resumes a paused clip where it stopped.
    /// </summary>
    public void UnPauseMusic()
    {
        if (AudioSourceMusic != null)
        {
            AudioSourceMusic.Play();
        }
    }

    /// <summary>
    /// Sets only the live music volume. Nothing is written to PlayerPrefs, so the next track reads
    /// the stored value again.
    /// </summary>
    public void SetMusicVolume(float volume)
    {
        if (AudioSourceMusic != null)
        {
            AudioSourceMusic.volume = volume;
        }
    }
}
