/*
 * Restarts the attached AudioSource each time this object becomes enabled.
 */
using UnityEngine;

public class logo_Audio : MonoBehaviour
{

    AudioSource thisAS;
    public bool playAudio= false;

    void OnEnable()
    {
        thisAS = GetComponent<AudioSource>();
        thisAS.Play();

        
    }

}
