using UnityEngine;

/// <summary>
/// One looping source for the music and one for the sounds.
/// </summary>
public class AudioManager : MonoBehaviour, IService
{
    public float soundVolume = 0.5f;
    public float musicVolume = 0.5f;

    private AudioSource _music;
    private AudioSource _sound;

    public void Init()
    {
        _music = gameObject.AddComponent<AudioSource>();
        _music.loop = true;
        _music.volume = musicVolume;
        _sound = gameObject.AddComponent<AudioSource>();
        _sound.volume = soundVolume;
    }

    public void PlayMusic(AudioClip clip)
    {
        // The same clip keeps playing, it is not restarted.
        if (_music.clip == clip && _music.isPlaying) return;
        _music.clip = clip;
        _music.Play();
    }

    public void PlaySound(AudioClip clip, float pitch)
    {
        _sound.pitch = pitch;
        _sound.PlayOneShot(clip);
    }

    public void SetMusicVolume(float value)
    {
        musicVolume = value;
        _music.volume = value;
    }

    public void SetSoundVolume(float value)
    {
        soundVolume = value;
        _sound.volume = value;
    }
}

public static class AudioExtensions
{
    public static void PlayAsMusic(this AudioClip clip)
    {
        G.AudioManager.PlayMusic(clip);
    }

    /// <summary>
    /// The pitch is added to the normal pitch of 1.
    /// </summary>
    public static void PlayAsSound(this AudioClip clip, float pitch = 0)
    {
        G.AudioManager.PlaySound(clip, 1 + pitch);
    }

    public static void PlayAsSoundRandomPitch(this AudioClip clip, float range)
    {
        clip.PlayAsSound(Random.Range(-range, range));
    }
}
