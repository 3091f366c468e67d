/*
 * Keeps the slider's volume in a static field that survives scene loads; setAudio reads it as
 * decibels, so -20 gives a linear volume of 0.1.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class VolumeSetting : MonoBehaviour
{
    public AudioMixer audioMixer;
    public Slider slider;
    public static float Volume;
    
    // Start is called before the first frame update
    void Start()
    {
        slider.value = Volume;
    }

    public void SetVolume(float volume ){
        audioMixer.SetFloat("Volume",volume);
        Volume = volume;

    }

}
