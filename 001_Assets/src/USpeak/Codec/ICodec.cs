namespace USpeak.Codec
{
    /// <summary>
    /// A USpeak voice codec: turns 16-bit PCM samples into the bytes sent over the network and
    /// back again.
    /// </summary>
    public interface ICodec
    {
        /// <summary>Encodes PCM samples into bytes.</summary>
        /// <param name="data">PCM samples to be encoded.</param>
        /// <param name="mode">Band mode the samples were recorded in.</param>
        /// <returns>The encoded bytes.</returns>
        byte[] Encode(short[] data, BandMode mode);

        /// <summary>Decodes bytes made by Encode back into PCM samples.</summary>
        /// <param name="data">Encoded bytes.</param>
        /// <param name="mode">Band mode the samples were encoded in.</param>
        /// <returns>The decoded PCM samples.</returns>
        short[] Decode(byte[] data, BandMode mode);
    }
}
