/*
 * Keeps one music object alive across scene loads. PlayMusic returns early while audio is playing,
 * so repeated calls never restart the track.
 */
using UnityEngine;

public class MusicClass : MonoBehaviour
{
    AudioSource _audioSource;
    void Awake()
    {
        //Makes the music persist between scenes
        DontDestroyOnLoad(transform.gameObject);
        _audioSource = GetComponent<AudioSource>();
    }

    public void PlayMusic()
    {
        if(_audioSource.isPlaying) return;
            _audioSource.Play();
    }

    public void StopMusic()
    {
        _audioSource.Stop();
    }
}
