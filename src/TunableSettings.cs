using System;

/// <summary>
/// The settings that LiveTune tunes for this device.
/// </summary>
[Serializable]
public class TunableSettings
{
    public int qualityLevel;
}
