/// <summary>
/// Audio band of the voice data. Declared outside any namespace: RawCodec and
/// USpeak.Core.USpeakSettingsData both name it without a using.
/// </summary>
public enum BandMode
{
    /// <summary>Narrow band; USpeakSettingsData packs it as bit 2 set.</summary>
    Narrow,
    /// <summary>Wide band; USpeakSettingsData packs it as bit 2 clear.</summary>
    Wide
}
