/*
 * Plays all game audio through five AudioSources that InitSoundManager adds to this object: one
 * each for one-shot effects, looping music, cube hits, the frenzy loop and the darkness crickets.
 * Keeping them separate lets each be stopped, faded or re-pitched on its own. isOn gates starting
 * sounds, and SetSound also mutes the global listener.
 */
using UnityEngine;
using QUADETRA.QUADETRAUtils;
using DG.Tweening;

public class SoundManager : SingletonGO<SoundManager>
{
    public bool isOn;
    public AudioClip cubeHit;
    public AudioClip wallHit;
    public AudioClip teleHit;
    public AudioClip music;
    public AudioClip buttonHit;
    public AudioClip errorHit;
    public AudioClip countdown;
    public AudioClip tapToPlay;
    public AudioClip cubeAppearance;
    public AudioClip powerup;
    public AudioClip cubeHitWall;
    public AudioClip frenzy;
    public AudioClip cricket;
    public AudioClip gameover;
    AudioSource audioSource;
    AudioSource musicSource;
    AudioSource cubeHitSource;
    AudioSource frenzySource;
    AudioSource cricketSource;
    bool canEscalateCubePitch;

    /// <summary>
    /// Must run before any other method, since every source is created here.
    /// </summary>
    public void InitSoundManager()
    {
        isOn = true;
        audioSource = gameObject.AddComponent<AudioSource>();
        musicSource = gameObject.AddComponent<AudioSource>();
        cubeHitSource = gameObject.AddComponent<AudioSource>();
        frenzySource = gameObject.AddComponent<AudioSource>();
        cricketSource = gameObject.AddComponent<AudioSource>();
        DisableCubeEscalate();
    }

    public void PlaySound(AudioClip clip, float volume = 1f)
    {
        if (!isOn) { return; }
        audioSource.PlayOneShot(clip, volume);
    }

    public void PlayMusic(AudioClip clip)
    {
        if (!isOn) { return; }

        musicSource.loop = true;
        musicSource.clip = clip;
        musicSource.Play();
    }

    public void PlayDarkness()
    {
        if (!isOn){ return; }

        cricketSource.loop = true;
        cricketSource.clip = cricket;
        cricketSource.volume = 1f;
        cricketSource.Play();
    }

    public void StopDarkness()
    {
        cricketSource.Stop();
    }

    public void SetMusicVolume(float volume)
    {
        // Fades with DOTween over one second instead of jumping.
        musicSource.DOFade(volume, 1f);
    }

    /// <summary>
    /// Pauses rather than stops, so ContinueMusic resumes from the same point.
    /// </summary>
    void StopMusic()
    {
        musicSource.Pause();
    }

    public void ContinueMusic()
    {
        frenzySource.Stop();
        musicSource.Play();
    }

    public void PlayFrenzy()
    {
        if (!isOn) { return; }
        StopMusic();
        frenzySource.loop = true;
        frenzySource.clip = frenzy;
        frenzySource.volume = 0.5f;
        frenzySource.Play();
    }

    /// <summary>
    /// Hits within 0.3 s of each other raise the pitch by 0.1 each, so three quick hits play at
    /// 1.0, 1.1 and 1.2. After 0.3 s without a hit, DisableCubeEscalate sets the pitch back to 1.
    /// </summary>
    public void PlayCubeHit()
    {
        if (!isOn) { return; }
        if (canEscalateCubePitch)
        {
            cubeHitSource.pitch += 0.1f;
        }
        canEscalateCubePitch = true;
        CancelInvoke("DisableCubeEscalate");
        Invoke("DisableCubeEscalate", 0.3f);
        cubeHitSource.clip = cubeHit;
        cubeHitSource.volume = 1f;
        cubeHitSource.Play();
    }

    void DisableCubeEscalate()
    {
        canEscalateCubePitch = false;
        cubeHitSource.pitch = 1f;
    }

    public void SetMusicPitch(float pitch)
    {
        musicSource.DOPitch(pitch, 0.75f).SetEase(Ease.Linear);

    }

    /// <summary>
    /// Toggles isOn and sets AudioListener.volume, which silences every source, including ones
    /// already playing.
    /// </summary>
    public void SetSound()
    {
        isOn = !isOn;
        if (isOn)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }
    }
}
