/*
 * Keeps one persistent audio manager that plays background music, voice lines and short sound
 * effects, and maps saved volume preferences onto an audio mixer. Awake makes the first instance
 * the shared one that survives scene loads, and it destroys any later copy, so other scripts reach
 * the manager through instance. A music change either swaps the clip at once or runs a coroutine
 * that fades the music source down, swaps the clip and fades it back up. Each sound effect gets
 * its own short-lived GameObject and AudioSource routed to the effects mixer group. An optional
 * rate limit for effects is shared through lastSoundFXPlayedTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public UnityEngine.Audio.AudioMixer masterAudioMixer;
    public AudioSource backgroundMusicAudioSource;
    /// <summary>
    /// Indexed by the MusicClipsType value or by a raw int, so the element order must match that
    /// enum.
    /// </summary>
    public AudioClip[] musicsClips;
    public AudioSource voicesAudioSource;
    public AudioClip[] voiceClips;
    public UnityEngine.Audio.AudioMixerGroup soundFXMixerGroup;
    /// <summary>
    /// Indexed by FXClipsType order or by a raw int; each clip's length also sets how long its
    /// temporary effect object lives.
    /// </summary>
    public AudioClip[] soundFXClips;
    /// <summary>
    /// Real time, taken from Time.realtimeSinceStartup, of the last effect that
    /// PlaySoundFXWithDelay let through; it starts at 0.
    /// </summary>
    float lastSoundFXPlayedTime;
    /// <summary>
    /// Minimum gap in seconds between rate-limited effects: 0.05 allows about twenty per second at
    /// most.
    /// </summary>
    float newFXDelay = 0.05f;
    void Awake()
    {
        // if the instance doen't exist, make it exist and don't destroy it
        if (instance == null)
        {
            // Don't Destroy this gameObject
            DontDestroyOnLoad(this.gameObject);

            instance = this;

            // set default settings
            if(!PlayerPrefs.HasKey("musicVolume"))
                PlayerPrefs.SetFloat("musicVolume", 0.5f);

            if (!PlayerPrefs.HasKey("soundFXVolume"))
                PlayerPrefs.SetFloat("soundFXVolume", 0.5f);

            // Converts a 0..1 slider value to decibels as 20·log10(v): 0.5 gives about -6.02 dB
            // and 1 gives 0 dB. The logarithm is undefined at 0 or below, so those values map to
            // -80 dB instead.
            masterAudioMixer.SetFloat("musicVolume", (PlayerPrefs.GetFloat("musicVolume") > 0) ? Mathf.Log(PlayerPrefs.GetFloat("musicVolume"), 10) * 20 : -80);
            masterAudioMixer.SetFloat("soundFXVolume", (PlayerPrefs.GetFloat("soundFXVolume") > 0) ? Mathf.Log(PlayerPrefs.GetFloat("soundFXVolume"), 10) * 20 : -80);
            // The voices group has no preference of its own and takes its level from the
            // soundFXVolume value.
            masterAudioMixer.SetFloat("voicesVolume", (PlayerPrefs.GetFloat("soundFXVolume") > 0) ? Mathf.Log(PlayerPrefs.GetFloat("soundFXVolume"), 10) * 20 : -80);

            // Background Music
            backgroundMusicAudioSource.clip = musicsClips[(int)MusicClipsType.GARDEN];
            backgroundMusicAudioSource.Play();
        }
        // if my instance isn't gameObject, it means that we already have one
        // so our new one is destroyed
        else if (instance != this)
        {
            // Destroying the whole GameObject removes the duplicate and everything on it, so the
            // persistent instance stays the only manager.
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Each value's integer is used directly as an index into musicsClips, so the order of the
    /// values matters.
    /// </summary>
    public enum MusicClipsType
    {
        GARDEN,
        RESTAURANT,
        BEACH,
        MOVIE_THEATER,
        MOON
    }


    public void PlayBackgroundMusic(MusicClipsType clip)
    {
        backgroundMusicAudioSource.clip = musicsClips[(int)clip];
        backgroundMusicAudioSource.Play();
    }


    public void PlayBackgroundMusic(MusicClipsType clip, float time)
    {
        StartCoroutine(PlayBackgroundMusicCoroutine(clip, time));
    }

    /// <summary>
    /// Int overload for callers that hold a scenery index rather than the enum; the value indexes
    /// musicsClips directly.
    /// </summary>
    public void PlayBackgroundMusic(int clip, float time)
    {
        StartCoroutine(PlayBackgroundMusicCoroutine(clip, time));
    }

    IEnumerator PlayBackgroundMusicCoroutine(MusicClipsType clip, float time)
    {
        bool fadeOut = false;
        // Half the requested time goes to fading out and half to fading in. For time = 1, delay =
        // 0.5, so the volume falls by deltaTime/0.5 each frame and goes from 1 to near 0 in about
        // 0.5 s.
        float delay = time / 2;
        // Ends once the volume is at or below 0.01, so a source that is already silent switches
        // clips on the first pass.
        while(backgroundMusicAudioSource.volume > 0.01f && !fadeOut)
        {
            backgroundMusicAudioSource.volume -= Time.deltaTime/ delay;
            yield return null;
        }

        fadeOut = true;

        backgroundMusicAudioSource.clip = musicsClips[(int)clip];
        backgroundMusicAudioSource.Play();

        // Fades back up until the volume reaches 1, whatever level the source had before the
        // fade-out.
        while (backgroundMusicAudioSource.volume < 1)
        {
            backgroundMusicAudioSource.volume += Time.deltaTime / delay;
            yield return null;
        }
    }

    IEnumerator PlayBackgroundMusicCoroutine(int clip, float time)
    {
        bool fadeOut = false;
        float delay = time / 2;
        while (backgroundMusicAudioSource.volume > 0.01f && !fadeOut)
        {
            backgroundMusicAudioSource.volume -= Time.deltaTime / delay;
            yield return null;
        }

        fadeOut = true;

        backgroundMusicAudioSource.clip = musicsClips[clip];
        backgroundMusicAudioSource.Play();

        while (backgroundMusicAudioSource.volume < 1)
        {
            backgroundMusicAudioSource.volume += Time.deltaTime / delay;
            yield return null;
        }
    }

    /// <summary>
    /// Integer values index voiceClips, so the element order must match this list.
    /// </summary>
    public enum VoiceClipsType
    {
        LASER_SHOT,
        BANANA_SHOT,
        BOLINHO_ATUM,
        COITADOSSAURO_INICIO_1,
        COITADOSSAURO_INICIO_2,
        COITADOSSAURO_INICIO_3,
        COITADOSSAURO_INICIO_4,
        COITADOSSAURO_INICIO_5,
        PRESENT_RARE_DROP,
        PRESENT_EPIC_DROP,
        DIAMOND
    }


    /// <summary>
    /// Reuses the single voices source, so a new voice line cuts off any line still playing.
    /// </summary>
    public void PlayVoiceAudio(VoiceClipsType clip)
    {
        voicesAudioSource.clip = voiceClips[(int)clip];
        voicesAudioSource.Play();
    }

    /// <summary>
    /// Integer values index soundFXClips, so the element order must match this list.
    /// </summary>
    public enum FXClipsType
    {
        HUD_SHOW,
        HUD_HIDE,
        COIN,
        POWER_BALL,
        POWER_UP_MAGNET,
        POWER_UP_DOUBLE_COINS,
        POWER_UP_LEGENDARY_PUDDING,
        DASH,
        DASH_CANSADO,
        EXPLOSION,
        JUMP,
        DOUBLE_JUMP,
        ON_GROUND,
        POWER_BALL_TUNA,
        DEATH,
        IMPACT,
        COITADOSSAURO_ATTACK_1,
        COITADOSSAURO_ATTACK_2,
        COITADOSSAURO_ATTACK_3,
        START_GAME,
        PRESENT_BOUNCE_1,
        PRESENT_BOUNCE_2,
        PRESENT_HIT_1,
        PRESENT_HIT_2,
        DIAMOND
    }

    public void PlaySoundFX(FXClipsType clip)
    {
        // A fresh GameObject for each effect lets several effects overlap instead of cutting each
        // other off the way the voice source does.
        GameObject gameObject = new GameObject("SoundFX");
        gameObject.transform.position = transform.position;
        AudioSource audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.clip = soundFXClips[(int)clip];
        // Routing through this group puts the effect under the soundFXVolume mixer level that
        // Awake and Mute set.
        audioSource.outputAudioMixerGroup = soundFXMixerGroup;
        audioSource.Play();

        // The object is destroyed after the clip's length in seconds, so each temporary source
        // lives just long enough to finish.
        Destroy(gameObject, soundFXClips[(int)clip].length);
    }

    /// <summary>
    /// Int overload for callers, such as UI events, that pass a raw soundFXClips index.
    /// </summary>
    public void PlaySoundFX(int clip)
    {
        GameObject gameObject = new GameObject("SoundFX");
        gameObject.transform.position = transform.position;
        AudioSource audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.clip = soundFXClips[clip];
        audioSource.outputAudioMixerGroup = soundFXMixerGroup;
        audioSource.Play();

        Destroy(gameObject, soundFXClips[clip].length);
    }

    public void PlaySoundFXWithDelay(FXClipsType clip)
    {
        // Uses real time, so the gap is measured the same way whether the game is running, slowed
        // or paused.
        float timeElapsedSincePlayedAudio = Time.realtimeSinceStartup - lastSoundFXPlayedTime;

        // Passes when more than 0.05 s have gone by since the last effect that played, and always
        // passes while timeScale is 0. For example, calls at 1.00 s and 1.03 s play only the
        // first.
        if (newFXDelay < timeElapsedSincePlayedAudio || Time.timeScale == 0f)
        {
            GameObject gameObject = new GameObject("SoundFX");
            gameObject.transform.position = transform.position;
            AudioSource audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.clip = soundFXClips[(int)clip];
            audioSource.outputAudioMixerGroup = soundFXMixerGroup;
            audioSource.Play();

            Destroy(gameObject, soundFXClips[(int)clip].length);
            // Only an effect that actually plays restarts the gap; skipped calls do not push it
            // back.
            lastSoundFXPlayedTime = Time.realtimeSinceStartup;
        }
    }

    public void PlaySoundFXWithDelay(int clip)
    {
        float timeElapsedSincePlayedAudio = Time.realtimeSinceStartup - lastSoundFXPlayedTime;

        if (newFXDelay < timeElapsedSincePlayedAudio || Time.timeScale == 0f)
        {
            GameObject gameObject = new GameObject("SoundFX");
            gameObject.transform.position = transform.position;
            AudioSource audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.clip = soundFXClips[clip];
            audioSource.outputAudioMixerGroup = soundFXMixerGroup;
            audioSource.Play();

            Destroy(gameObject, soundFXClips[clip].length);
            lastSoundFXPlayedTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Muting drives all three groups to -80 dB. Unmuting recomputes each group from the saved
    /// preferences, so whatever is stored at that moment is applied.
    /// </summary>
    public void Mute(bool mute)
    {
        if (mute)
        {
            masterAudioMixer.SetFloat("musicVolume", -80);
            masterAudioMixer.SetFloat("soundFXVolume", -80);
            masterAudioMixer.SetFloat("voicesVolume", -80);
        }
        else
        {
            masterAudioMixer.SetFloat("musicVolume", (PlayerPrefs.GetFloat("musicVolume") > 0) ? Mathf.Log(PlayerPrefs.GetFloat("musicVolume"), 10) * 20 : -80);
            masterAudioMixer.SetFloat("soundFXVolume", (PlayerPrefs.GetFloat("soundFXVolume") > 0) ? Mathf.Log(PlayerPrefs.GetFloat("soundFXVolume"), 10) * 20 : -80);
            masterAudioMixer.SetFloat("voicesVolume", (PlayerPrefs.GetFloat("soundFXVolume") > 0) ? Mathf.Log(PlayerPrefs.GetFloat("soundFXVolume"), 10) * 20 : -80);
        }
    }
}
