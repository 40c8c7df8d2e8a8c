using UnityEngine;

/// <summary>
/// Gameplay audio: plays the music clips and applies the stored volumes, music to the music source
/// and sound to the siren.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioSource SirenAudioSource;
    public AudioSource MusicAudioSource;
    public AudioClip[] MusicClips;

    void Start()
    {
        MusicAudioSource.volume = PlayerPrefs.GetFloat(GameConstants.Music, 1);
        SirenAudioSource.volume = PlayerPrefs.GetFloat(GameConstants.Sound, 1);
    }

    public void PlayMusic(int i)
    {
        MusicAudioSource.clip = MusicClips[i];
        MusicAudioSource.Play();
    }
}
