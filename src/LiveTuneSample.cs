/*
 * Starts LiveTune with default MySettings and a callback. When a non-baseline segment's settings
 * JSON arrives, it is parsed into MySettings and its particlesRate becomes the emission rate of
 * the ParticleSystem on testParticleSystem.
 */
using System;
using UnityEngine;
using Unity.LiveTune;
 
[Serializable]
class MySettings
{
    public float particlesRate;
    public MySettings()
    {
        // This default goes to LiveTune.Init as the local settings.
        particlesRate = 100;
    }
}

public class LiveTuneSample : MonoBehaviour
{
    public GameObject testParticleSystem;
    // Use this for initialization
    void Start()
    {
        MySettings mySettings = new MySettings();
        LiveTune.Init("1",true, mySettings, GotSettings, LiveTune.Endpoint.Sandbox);
    }
    

    void GotSettings(string settingsJson, bool isBaseline, string segmentName)
    {
        // For baseline segments the particle system keeps its current emission rate.
        if (isBaseline)
        {
            return;
        }

        Debug.LogFormat("got new settings: {0}",segmentName);
        MySettings remoteSettings = JsonUtility.FromJson<MySettings>(settingsJson);
        ParticleSystem ps = testParticleSystem.GetComponent<ParticleSystem>();
        var emissionModule = ps.emission;
        emissionModule.rateOverTime = remoteSettings.particlesRate;
    }
}
