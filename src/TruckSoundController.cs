/*
 * Drives one truck's audio. Four looping engine layers are crossfaded and pitched each frame from
 * the truck's speed, and separate AudioSources handle nitro, barrier sliding, crashes, landings,
 * puddles, repairs and low-fuel warnings. Awake creates every AudioSource on this GameObject, so
 * the other members rely on it having run with an enabled MonsterTruck present. Engine and effect
 * volumes come from PlayerPrefs through UpdateVolumeSettings, which Start and UnMute call.
 * Collisions feed both crash sounds and damage to the truck, and the nitro and barrier loops play
 * silently until their toggles raise the volume.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class TruckSoundController : MonoBehaviour
{
    private MonsterTruck truck;

    [SerializeField]
    private float _engineVolume; //override inspector values
    private float _soundFXVolume;
    [SerializeField]
    private float _engineMinDistance;
    [SerializeField]
    private float _detuneFactor;

    [SerializeField]
    private AudioClip Idle;
    [SerializeField]
    private AudioClip Low;
    [SerializeField]
    private AudioClip Mid;
    [SerializeField]
    private AudioClip High;
    [SerializeField]
    private AudioClip SuspensionLand;
    [SerializeField]
    private AudioClip Puddle;
    [SerializeField]
    private AudioClip CrashLowSpeed;
    [SerializeField]
    private AudioClip LowFuelWarning;
    [SerializeField]
    private AudioClip NitroSound;
    [SerializeField]
    private AudioClip BarrierSlidingSound;
    [SerializeField]
    private AudioClip RepairSingleSound;
    [SerializeField]
    private AudioClip RepairPitsSound;
    [SerializeField]
    private AudioClip RepairCompleteSound;

    /// <summary>
    /// Divides the crash one-shot volume; a larger value makes crashes quieter.
    /// </summary>
    [SerializeField]
    private float CrashSoundDamp;
    [SerializeField]
    private float SuspensionSoundDamp;

    /// <summary>
    /// Target volumes for the engine layers. Update eases them toward each speed band's goals, and
    /// SetVolume copies them to the sources. Low, Mid and High start at zero.
    /// </summary>
    private float IdleVolume;
    private float LowVolume;
    private float MidVolume;
    private float HighVolume;

    private AudioSource IdleAudio;
    private AudioSource LowAudio;
    private AudioSource MidAudio;
    private AudioSource HighAudio;
    private AudioSource NitroAudio;
    private AudioSource BarrierSlidingAudio;
    private AudioSource CrashAudio;
    private AudioSource RepairSingleAudio;
    private AudioSource RepairPitsAudio;
    private AudioSource RepairCompleteAudio;
    private AudioSource SuspensionLandAudio;
    private AudioSource PuddleAudio;
    private AudioSource LowFuelWarningAudio;

    /// <summary>
    /// Pitches are computed in Update. Idle starts at the 0.3 resting pitch it eases back to below
    /// 10% speed.
    /// </summary>
    private float idlePitch = 0.3f;
    private float lowPitch;
    private float midPitch;
    private float highPitch;
    private float detuneFactor;

    /// <summary>
    /// crashesStarted counts crash sounds still inside their crashTime window. OnCollisionEnter
    /// starts a new crash sound only when it is zero.
    /// </summary>
    private int crashesStarted = 0;
    private float crashTime = 0.5f;
    private int oneShotLimit = 1;

    private float _maxSpeed;

    private bool _playingRepairPits;
    private bool _playingRepairComplete;
    private bool _enginesOff;

    /// <summary>
    /// Volumes captured by Mute and written back by UnMute.
    /// </summary>
    private float idleAudioVolumeSave;
    private float lowAudioVolumeSave;
    private float midAudioVolumeSave;
    private float highAudioVolumeSave;
    private float nitroAudioVolumeSave;
    private float barrierSlidingVolumeSave;
    private float crashAudioVolumeSave;
    private float repairSingleAudioVolumeSave;
    private float repairPitsAudioVolumeSave;
    private float repairCompleteAudioVolumeSave;
    private float suspensionLandAudioVolumeSave;
    private float puddleAudioVolumeSave;
    private float lowFuelWarningVolumeSave;

    /// <summary>
    /// Saves each source's current volume, then zeroes it. Calling Mute twice before UnMute would
    /// save the zeros. The engine layers stay silent only while Update skips SetVolume, as when the
    /// game is paused.
    /// </summary>
    public void Mute()
    {
        idleAudioVolumeSave = IdleAudio.volume;
        IdleAudio.volume = 0;

        lowAudioVolumeSave = LowAudio.volume;
        LowAudio.volume = 0;

        midAudioVolumeSave = MidAudio.volume;
        MidAudio.volume = 0;

        highAudioVolumeSave = HighAudio.volume;
        HighAudio.volume = 0;

        nitroAudioVolumeSave = NitroAudio.volume;
        NitroAudio.volume = 0;

        barrierSlidingVolumeSave = BarrierSlidingAudio.volume;
        BarrierSlidingAudio.volume = 0;

        crashAudioVolumeSave = CrashAudio.volume;
        CrashAudio.volume = 0;

        repairSingleAudioVolumeSave = RepairSingleAudio.volume;
        RepairSingleAudio.volume = 0;

        repairPitsAudioVolumeSave = RepairPitsAudio.volume;
        RepairPitsAudio.volume = 0;

        repairCompleteAudioVolumeSave = RepairCompleteAudio.volume;
        RepairCompleteAudio.volume = 0;

        suspensionLandAudioVolumeSave = SuspensionLandAudio.volume;
        SuspensionLandAudio.volume = 0;

        puddleAudioVolumeSave = PuddleAudio.volume;
        PuddleAudio.volume = 0;

        lowFuelWarningVolumeSave = LowFuelWarningAudio.volume;
        LowFuelWarningAudio.volume = 0;
    }

    /// <summary>
    /// Restores the saved volumes, then rereads both volume settings so changes made while muted
    /// apply to later sounds.
    /// </summary>
    public void UnMute()
    {
        IdleAudio.volume = idleAudioVolumeSave;
        LowAudio.volume = lowAudioVolumeSave;
        MidAudio.volume = midAudioVolumeSave;
        HighAudio.volume = highAudioVolumeSave;
        NitroAudio.volume = nitroAudioVolumeSave;
        BarrierSlidingAudio.volume = barrierSlidingVolumeSave;
        CrashAudio.volume = crashAudioVolumeSave;
        RepairSingleAudio.volume = repairSingleAudioVolumeSave;
        RepairPitsAudio.volume = repairPitsAudioVolumeSave;
        RepairCompleteAudio.volume = repairCompleteAudioVolumeSave;
        SuspensionLandAudio.volume = suspensionLandAudioVolumeSave;
        PuddleAudio.volume = puddleAudioVolumeSave;
        LowFuelWarningAudio.volume = lowFuelWarningVolumeSave;
        UpdateVolumeSettings();
    }

    public void UpdateVolumeSettings()
    {
        // Unlike SoundManager, no default is passed here, so both keys must already be stored.
        _engineVolume = Convert.ToSingle(PlayerPrefs.GetString("enginesvolume"));
        _soundFXVolume = Convert.ToSingle(PlayerPrefs.GetString("soundfxvolume"));
    }

    void Awake()
    {
        truck = transform.GetComponent<MonsterTruck>();
        // Returning here leaves every AudioSource uncreated.
        if (truck == null || !truck.enabled)
        {
            Debug.Log("MonsterTruck is null or disabled on TruckSoundController");
            return;
        }

        // Puts top speed in the same units as raw collision velocity, matching Update's factor of
        // 10. For example, _topSpeed 200 gives 20.
        _maxSpeed = truck._topSpeed / 10;

        // Picked once per truck. For example, _detuneFactor 5 gives an offset between -5 and 5,
        // added to every pitch divisor.
        detuneFactor = Random.Range(-_detuneFactor, _detuneFactor);

        _engineVolume = Convert.ToSingle(PlayerPrefs.GetString("enginesvolume"));

        IdleAudio = gameObject.AddComponent<AudioSource>();
        IdleAudio.loop = true;
        IdleAudio.playOnAwake = true;
        IdleAudio.clip = Idle;
        // Only the idle layer starts audible. The other layers start at their zero targets and
        // fade in from Update.
        IdleAudio.volume = _engineVolume;
        IdleAudio.minDistance = _engineMinDistance;

        LowAudio = gameObject.AddComponent<AudioSource>();
        LowAudio.loop = true;
        LowAudio.playOnAwake = true;
        LowAudio.clip = Low;
        LowAudio.volume = LowVolume;
        LowAudio.minDistance = _engineMinDistance;

        MidAudio = gameObject.AddComponent<AudioSource>();
        MidAudio.loop = true;
        MidAudio.playOnAwake = true;
        MidAudio.clip = Mid;
        MidAudio.volume = MidVolume;
        MidAudio.minDistance = _engineMinDistance;

        HighAudio = gameObject.AddComponent<AudioSource>();
        HighAudio.loop = true;
        HighAudio.playOnAwake = true;
        HighAudio.clip = High;
        HighAudio.volume = HighVolume;
        HighAudio.minDistance = _engineMinDistance;

        // The engine loops run continuously from here on; Update only changes their pitch and
        // volume and never starts or stops them.
        if (!IdleAudio.isPlaying)
        {
            IdleAudio.Play();
        }
        if (!LowAudio.isPlaying)
        {
            LowAudio.Play();
        }
        if (!MidAudio.isPlaying)
        {
            MidAudio.Play();
        }
        if (!HighAudio.isPlaying)
        {
            HighAudio.Play();
        }

        // One-shot sources get their clip on each call, so none is assigned here. Their volume
        // scale comes from the effects setting at play time.
        CrashAudio = gameObject.AddComponent<AudioSource>();
        CrashAudio.loop = false;
        CrashAudio.playOnAwake = false;
        CrashAudio.minDistance = 5f;

        RepairSingleAudio = gameObject.AddComponent<AudioSource>();
        RepairSingleAudio.loop = false;
        RepairSingleAudio.playOnAwake = false;
        RepairSingleAudio.volume = 0.1f;
        RepairSingleAudio.minDistance = 5f;

        RepairPitsAudio = gameObject.AddComponent<AudioSource>();
        RepairPitsAudio.loop = false;
        RepairPitsAudio.playOnAwake = false;
        RepairPitsAudio.volume = 0.4f;
        RepairPitsAudio.minDistance = 5f;

        RepairCompleteAudio = gameObject.AddComponent<AudioSource>();
        RepairCompleteAudio.loop = false;
        RepairCompleteAudio.playOnAwake = false;
        RepairCompleteAudio.minDistance = 5f;

        SuspensionLandAudio = gameObject.AddComponent<AudioSource>();
        SuspensionLandAudio.loop = false;
        SuspensionLandAudio.playOnAwake = false;
        SuspensionLandAudio.minDistance = 5f;

        PuddleAudio = gameObject.AddComponent<AudioSource>();
        PuddleAudio.loop = false;
        PuddleAudio.volume = 1f;
        PuddleAudio.playOnAwake = false;
        PuddleAudio.minDistance = 10f;

        LowFuelWarningAudio = gameObject.AddComponent<AudioSource>();
        LowFuelWarningAudio.loop = false;
        LowFuelWarningAudio.volume = 0.6f;
        LowFuelWarningAudio.playOnAwake = false;

        // The nitro and barrier loops always play; Nitro and BarrierSliding switch them on and off
        // by volume alone.
        NitroAudio = gameObject.AddComponent<AudioSource>();
        NitroAudio.loop = true;
        NitroAudio.volume = 0; //Changed via script only
        NitroAudio.playOnAwake = true;
        NitroAudio.clip = NitroSound;
        NitroAudio.minDistance = 5f;

        if (!NitroAudio.isPlaying)
        {
            NitroAudio.Play();
        }

        BarrierSlidingAudio = gameObject.AddComponent<AudioSource>();
        BarrierSlidingAudio.loop = true;
        BarrierSlidingAudio.volume = 0; //Changed via script only
        BarrierSlidingAudio.playOnAwake = true;
        BarrierSlidingAudio.clip = BarrierSlidingSound;
        BarrierSlidingAudio.minDistance = 5f;

        if (!BarrierSlidingAudio.isPlaying)
        {
            BarrierSlidingAudio.Play();
        }

    }

    void Start()
    {
        UpdateVolumeSettings();
    }

    void Update()
    {
        // While the game is paused, pitch and volume keep their last values.
        if ((GameManagerMTR.Instance != null) && GameManagerMTR.Instance.Paused)
        {
            return;
        }
        // Zero engine volume or a call to TurnOffEngines silences the engine layers and skips all
        // speed work.
        if (_enginesOff || _engineVolume == 0) //Turn off engines at race end
        {
            IdleAudio.volume = 0;
            LowAudio.volume = 0;
            MidAudio.volume = 0;
            HighAudio.volume = 0;
            return;
        }

        // Speed as a percentage of top speed. For example, velocity 6 with _topSpeed 200 gives
        // speed 60 and 30%. That falls in the 20 to 50 band, where the low layer fades toward
        // _engineVolume, the others fade toward zero, and lowPitch is 30/(200+detune), which is
        // 0.15 with no detune.
        var speed = truck.rigidbody.velocity.magnitude * 10;
        var topSpeed = truck._topSpeed;
        var currentSpeedPercent = speed / topSpeed * 100;

        // Each band fades one layer toward _engineVolume and the rest toward zero, easing by
        // Time.deltaTime per frame. The comparisons are strict, so exactly 10, 20 or 50 falls to
        // the last branch.
        if (currentSpeedPercent < 10)
        {

            idlePitch = Mathf.Lerp(idlePitch, 0.3f, Time.deltaTime * 3f);
            IdleVolume = Mathf.Lerp(IdleVolume, _engineVolume, Time.deltaTime);

            lowPitch = currentSpeedPercent / (100 + detuneFactor);
            LowVolume = Mathf.Lerp(LowVolume, 0, Time.deltaTime);

            midPitch = currentSpeedPercent / (200 + detuneFactor);
            MidVolume = Mathf.Lerp(MidVolume, 0, Time.deltaTime);

            highPitch = currentSpeedPercent / (300 + detuneFactor);
            HighVolume = Mathf.Lerp(HighVolume, 0, Time.deltaTime);
        }
        else if (currentSpeedPercent > 10 && currentSpeedPercent < 20)
        {
            // Idle pitch and volume rise with speed in this band. At 15% the idle targets are
            // pitch 0.075 and volume 0.3, independent of _engineVolume.
            idlePitch = Mathf.Lerp(idlePitch, currentSpeedPercent / 200, Time.deltaTime * 3f);
            IdleVolume = Mathf.Lerp(IdleVolume, currentSpeedPercent / 50, Time.deltaTime * 5);

            lowPitch = currentSpeedPercent / (200 + detuneFactor);
            LowVolume = Mathf.Lerp(LowVolume, 0, Time.deltaTime);

            midPitch = currentSpeedPercent / (300 + detuneFactor);
            MidVolume = Mathf.Lerp(MidVolume, 0, Time.deltaTime);

            highPitch = currentSpeedPercent / (350 + detuneFactor);
            HighVolume = Mathf.Lerp(HighVolume, 0, Time.deltaTime);
        }
        else if (currentSpeedPercent > 20 && currentSpeedPercent < 50)
        {
            idlePitch = currentSpeedPercent / (100 + detuneFactor);
            IdleVolume = Mathf.Lerp(IdleVolume, 0, Time.deltaTime);

            lowPitch = currentSpeedPercent / (200 + detuneFactor);
            LowVolume = Mathf.Lerp(LowVolume, _engineVolume, Time.deltaTime);

            midPitch = currentSpeedPercent / (200 + detuneFactor);
            MidVolume = Mathf.Lerp(MidVolume, 0, Time.deltaTime);

            highPitch = currentSpeedPercent / (350 + detuneFactor);
            HighVolume = Mathf.Lerp(HighVolume, 0, Time.deltaTime);
        }
        else if (currentSpeedPercent > 50 && currentSpeedPercent < 75)
        {
            idlePitch = currentSpeedPercent / (100 + detuneFactor);
            IdleVolume = Mathf.Lerp(IdleVolume, 0, Time.deltaTime);

            lowPitch = currentSpeedPercent / (200 + detuneFactor);
            LowVolume = Mathf.Lerp(LowVolume, 0, Time.deltaTime);

            midPitch = currentSpeedPercent / (300 + detuneFactor);
            MidVolume = Mathf.Lerp(MidVolume, _engineVolume, Time.deltaTime);

            highPitch = currentSpeedPercent / (350 + detuneFactor);
            HighVolume = Mathf.Lerp(HighVolume, 0, Time.deltaTime);
        }
        else
        {

            idlePitch = currentSpeedPercent / (100 + detuneFactor);
            IdleVolume = Mathf.Lerp(IdleVolume, 0, Time.deltaTime);

            lowPitch = currentSpeedPercent / (200 + detuneFactor);
            LowVolume = Mathf.Lerp(LowVolume, 0, Time.deltaTime);

            midPitch = currentSpeedPercent / (300 + detuneFactor);
            MidVolume = Mathf.Lerp(MidVolume, 0, Time.deltaTime);


            highPitch = currentSpeedPercent / (350 + detuneFactor);
            HighVolume = Mathf.Lerp(HighVolume, _engineVolume, Time.deltaTime);
        }

        // With no GameManagerMTR, the computed values never reach the sources. At race finish the
        // engine layers are silenced, but the targets keep updating.
        if (GameManagerMTR.Instance != null)
        {
            if (GameManagerMTR.Instance.RaceStatus == RaceStatus.RaceFinished)
            {
                IdleAudio.volume = 0;
                LowAudio.volume = 0;
                MidAudio.volume = 0;
                HighAudio.volume = 0;
            }
            else
            {
                SetPitch();
                SetVolume();
            }
        }
    }

    /// <summary>
    /// No member here clears _enginesOff.
    /// </summary>
    public void TurnOffEngines()
    {
        _enginesOff = true;
    }

    private void SetPitch()
    {
        IdleAudio.pitch = idlePitch;
        LowAudio.pitch = lowPitch;
        MidAudio.pitch = midPitch;
        HighAudio.pitch = highPitch;
    }

    private void SetVolume()
    {
        IdleAudio.volume = IdleVolume;
        LowAudio.volume = LowVolume;
        MidAudio.volume = MidVolume;
        HighAudio.volume = HighVolume;
    }

    /// <summary>
    /// Nitro plays at 15% of the effects volume and stays silent when that volume is zero.
    /// </summary>
    public void Nitro(bool play)
    {
        if (play && _soundFXVolume > 0)
        {
            NitroAudio.volume = _soundFXVolume * 0.15f;
        }
        else
        {
            NitroAudio.volume = 0;
        }
    }

    /// <summary>
    /// Barrier sliding uses 20% of the effects volume.
    /// </summary>
    public void BarrierSliding(bool play)
    {
        if (play && _soundFXVolume > 0)
        {
            BarrierSlidingAudio.volume = _soundFXVolume * 0.2f;
        }
        else
        {
            BarrierSlidingAudio.volume = 0;
        }
    }

    public void PlayLowFuelWarning()
    {
        LowFuelWarningAudio.PlayOneShot(LowFuelWarning, _soundFXVolume);
    }

    public void PlayPuddle()
    {
        PuddleAudio.PlayOneShot(Puddle, _soundFXVolume);
    }

    public void PlayRepairSingle(bool play)
    {
        if (play)
        {
            RepairSingleAudio.PlayOneShot(RepairSingleSound, _soundFXVolume);
        }
        else
        {
            RepairSingleAudio.Stop();
        }
    }

    /// <summary>
    /// _playingRepairPits blocks restarts while true. Only a call with false clears it, and that
    /// call also stops the source.
    /// </summary>
    public void PlayRepairPits(bool play)
    {
        if (play && !_playingRepairPits)
        {
            _playingRepairPits = true;
            RepairPitsAudio.PlayOneShot(RepairPitsSound, _soundFXVolume);
        }
        if (!play)
        {
            _playingRepairPits = false;
            RepairPitsAudio.Stop();
        }
    }

    /// <summary>
    /// The coroutine is started by its name.
    /// </summary>
    public void PlayRepairComplete()
    {
        StartCoroutine("RepairComplete");
    }

    /// <summary>
    /// Ignores requests within two seconds of the last start, so the clip plays at most once per
    /// two seconds.
    /// </summary>
    IEnumerator RepairComplete()
    {
        if (_playingRepairComplete)
        {
            yield break;
        }

        _playingRepairComplete = true;
        RepairCompleteAudio.PlayOneShot(RepairCompleteSound, _soundFXVolume);
        yield return new WaitForSeconds(2);
        _playingRepairComplete = false;
    }

    IEnumerator Crash(float volumeFactor)
    {
        if (crashesStarted > 0 || OneShotLimitReached())
        {
            yield return null;
        }

        // volumeFactor is the impact strength from OnCollisionEnter. For example, effects volume
        // 1, factor 0.5 and CrashSoundDamp 2 give a scale of 0.25.
        CrashAudio.PlayOneShot(CrashLowSpeed, _soundFXVolume * volumeFactor / CrashSoundDamp);

        crashesStarted++;

        yield return new WaitForSeconds(crashTime);

        crashesStarted--;
    }

    /// <summary>
    /// True once more than oneShotLimit crash sounds are inside their window.
    /// </summary>
    bool OneShotLimitReached()
    {
        return crashesStarted > oneShotLimit;
    }

    void OnCollisionEnter(Collision collInfo)
    {
        if (enabled)
        {
            if (collInfo.contacts.Length > 0)
            {
                if (collInfo.gameObject.tag == "Barrier" || collInfo.gameObject.tag == "Car")
                {
                    // Impact speed relative to top speed, on Update's scale. For example,
                    // _maxSpeed 20 and relative speed 10 give 0.5, so damage changes by -2.
                    var crashVol = (collInfo.relativeVelocity.magnitude / _maxSpeed) * 100 / 100;
                    truck.UpdateDamage(-crashVol * 4);
                    if (crashesStarted == 0)
                    {
                        // A crash sound already playing suppresses this one's sound, but the
                        // damage above is still applied.
                        StartCoroutine("Crash", crashVol);
                    }
                }
            }
        }
        if (enabled)
        {
            if (collInfo.contacts.Length > 0)
            {
                // Road contacts count as suspension landings, played at a fifth of the effects
                // volume.
                if (collInfo.gameObject.tag == "Road")
                {
                    // Landing sounds play only during a race.
                    if (GameManagerMTR.Instance != null && GameManagerMTR.Instance.RaceStatus == RaceStatus.RaceStarted)
                    {
                        if (_soundFXVolume > 0)
                        {
                            SuspensionLandAudio.PlayOneShot(SuspensionLand, _soundFXVolume / 5);
                        }
                    }
                }
            }
        }
        
    }
}
