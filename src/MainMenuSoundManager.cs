using UnityEngine;

/// <summary>
/// Menu audio: VolumeChanger applies the stored music and sound volumes.
/// </summary>
public class MainMenuSoundManager : MonoBehaviour
{
    public AudioSource MusicSource;
    public AudioSource SoundSource;

    void Start()
    {
        VolumeChanger();
    }

    public void VolumeChanger()
    {
        MusicSource.volume = PlayerPrefs.GetFloat(GameConstants.Music, 1);
        SoundSource.volume = PlayerPrefs.GetFloat(GameConstants.Sound, 1);
    }
}
