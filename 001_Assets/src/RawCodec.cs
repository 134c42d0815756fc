/// <summary>USpeak Raw codec.</summary>
public class RawCodec : USpeak.Codec.ICodec
{
    /// <summary>
    /// Encode the supplied PCM data as raw bytes.
    /// </summary>
    /// <param name="data">Data to be encoded.</param>
    /// <param name="mode">Encoding Mode</param>
    /// <returns>The supplied buffer as raw bytes.</returns>
    public byte[] Encode(short[] data, BandMode mode)
    {
        // Two bytes per sample, copied in machine byte order.
        var ret = new byte[data.Length * 2];
        System.Buffer.BlockCopy(data, 0, ret, 0, ret.Length);
        return ret;
    }

    /// <summary>
    /// Decode the supplied raw bytes into PCM.
    /// </summary>
    /// <param name="data">Data to be decoded.</param>
    /// <param name="mode">Encoding Mode</param>
    /// <returns>The supplied audio buffer decoded into PCM.</returns>
    public short[] Decode(byte[] data, BandMode mode)
    {
        var ret = new short[data.Length / 2];
        // An odd trailing byte is dropped: 5 bytes give 2 samples.
        System.Buffer.BlockCopy(data, 0, ret, 0, ret.Length * 2);
        return ret;
    }
}
