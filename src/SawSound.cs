/*
 * Keeps this object's AudioSource mute state in step with GameSound's mute setting. It checks
 * every frame and writes only when the two differ.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SawSound : MonoBehaviour
{
    
    private AudioSource audioSource;

    private void Awake()
    {
        this.audioSource = GetComponent<AudioSource>();
    }

    private void Update()
    {
        if(audioSource.mute != GameSound.Instance.GetMute())
        {
            this.audioSource.mute = GameSound.Instance.GetMute();
        }
    }

}
