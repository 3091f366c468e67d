using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class setAudio : MonoBehaviour
{
    // Start is called before the first frame update
    public AudioSource audioSource;
    public AudioSource shoot;
    void Start()
    {
        // Converts decibels to linear volume: 0 dB gives 1, and -20 dB gives 0.1.
        audioSource.volume = Mathf.Pow(10f, VolumeSetting.Volume / 20f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
