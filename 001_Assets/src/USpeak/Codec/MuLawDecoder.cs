namespace USpeak.Codec
{
    public class MuLawDecoder
    {
        // +---------------+-----------+---------------------------------+
        // | Segment Value | Bias      | Range                           |
        // +---------------+-----------+---------------------------------+
        // |       0       | 0x84      | +/-2 to +/-124                  |
        // |       1       | 0x84      | +/-132 to +/-252                |
        // |       2       | 0x84      | +/-276 to +/-508                |
        // |       3       | 0x84      | +/-532 to +/-1020               |
        // |       4       | 0x84      | +/-1052 to +/-2044              |
        // |       5       | 0x84      | +/-2108 to +/-4092              |
        // |       6       | 0x84      | +/-4156 to +/-8188              |
        // |       7       | 0x84      | +/-8316 to +/-16380             |
        // +---------------+-----------+---------------------------------+
        //
        // +---------------+-----------------------+
        // | Segment Value | Sample Bit Positions  |
        // +---------------+-----------------------+
        // |       0       | 2 3 4 5 6 7           |
        // |       1       | 3 4 5 6 7 8           |
        // |       2       | 4 5 6 7 8 9           |
        // |       3       | 5 6 7 8 9 10          |
        // |       4       | 6 7 8 9 10 11         |
        // |       5       | 7 8 9 10 11 12        |
        // |       6       | 8 9 10 11 12 13       |
        // |       7       | 9 10 11 12 13 14      |
        // +---------------+-----------------------+

        /// <summary>
        /// μ－law to PCM map.
        /// </summary>
        private static readonly short[] muLawToPcmMap;

        /// <summary>Initializes static members of the <see cref="MuLawDecoder"/> class. Initialises the mu-law decoder
        /// mapping table.</summary>
        static MuLawDecoder()
        {
            // One entry for each possible byte value, 0 through 255.
            muLawToPcmMap = new short[256];

            // Calculate the values for each mu-law value.
            for (byte i = 0; i < 255; i++)
            {
                // The byte loop stops at 254 because i <= 255 could never be false for a byte.
                // Entry 255 keeps its default 0, which is what Decode(255) returns: ~0xFF = 0,
                // ((0x10<<1)+1)<<2 = 132, minus 132 = 0.
                muLawToPcmMap[i] = Decode(i);
            }
        }

        /// <summary>Decodes the mu-law data in the supplied array into PCM.</summary>
        /// <param name="data">An array of 8-bit mu-law encoded bytes.</param>
        /// <returns>An array of 16-bit PCM samples that represent the decoded mu-law bytes.</returns>
        public static short[] MuLawDecode(byte[] data)
        {
            // A null array throws. An empty array gives an empty result.
            int length = data.Length;

            short[] outPcm = new short[length];

            // Loop through all the input mu-law bytes and decode them
            // into a PCM byte array.
            for (int i = 0; i < length; i++)
            {
                // Any byte indexes within the 256-entry table.
                outPcm[i] = muLawToPcmMap[data[i]];
            }

            return outPcm;
        }

        /// <summary>Decodes a single μ-law byte back into PCM.</summary>
        /// <param name="mulaw">μ-law byte to be decoded.</param>
        /// <returns>A 16-bit PCM value that represents the decoded μ-law byte.</returns>
        private static short Decode(byte mulaw)
        {
            // PCM

            //Calculate true magnitude:
            //1. invert all bits
            mulaw = (byte)~mulaw;

            //2 Extract exponent and mantissa
            int exponent = (mulaw & 0x70) >> 4;
            // After inversion, bits 6-4 hold the segment and bits 3-0 the step inside it.
            int mantissa = (mulaw & 0x0f);

            //3 Add the leading bit
            mantissa |= 0x10;
            // Restores the implied leading bit, then adds half a step so the value sits
            // mid-interval.
            mantissa <<= 1;
            //add 1
            mantissa++;
            //to correspond to correct segment
            mantissa <<= exponent + 2;
            //4 remove bias
            mantissa -= 132;

            //5 set sign
            short sign = (byte)(mulaw & 0x80);

            // A set top bit after inversion means a negative sample. Example: 0x00 inverts to
            // 0xFF, giving segment 7 and step 15, then 63<<9 = 32256, minus 132 = 32124, so the
            // result is -32124.
            return (short)(sign == 0 ? mantissa : -mantissa);
        }
    }
}
