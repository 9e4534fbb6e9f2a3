using UnityEngine;

/// <summary>
/// Plays the game's music and sound effects. Each can be switched off and back on; the state is
/// 0 off or 1 on, which is also the index of the matching button sprite.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioSource musicSource;
    public AudioSource soundSource;
    public AudioClip[] musicClips;
    public AudioClip[] soundClips;

    void Awake()
    {
        Instance = this;
    }

    public int MusicVolume { get { return (int)musicSource.volume; } }
    public int SoundVolume { get { return (int)soundSource.volume; } }

    public void PlayMusic(int i)
    {
        musicSource.clip = musicClips[i];
        musicSource.loop = true;
        musicSource.Play();
    }

    public void PlaySound(int i)
    {
        soundSource.PlayOneShot(soundClips[i]);
    }

    public int ToggleMusicVolume()
    {
        musicSource.volume = 1 - MusicVolume;
        return MusicVolume;
    }

    public int ToggleSoundVolume()
    {
        soundSource.volume = 1 - SoundVolume;
        return SoundVolume;
    }
}
