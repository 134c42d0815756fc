/*
 * Holds the 3D flag and band mode, and packs them into one byte: bit 0x01 means 3D, and a set bit
 * 0x04 means narrow band.
 */
namespace USpeak.Core
{
    public class USpeakSettingsData
    {
        public BandMode bandMode;
        public bool Is3D;

        public USpeakSettingsData()
        {
            bandMode = BandMode.Narrow;
            Is3D = false;
        }

        public USpeakSettingsData(byte src)
        {
            if ((src & 0x01) == 1)
            {
                Is3D = true;
            }
            else
            {
                Is3D = false;
            }

            // A cleared 0x04 bit means wide band, so a zero byte decodes to 2D wide, unlike the
            // default constructor, which picks narrow.
            if ((src & 0x04) == 0x04)
            {
                bandMode = BandMode.Narrow;
            }
            else
            {
                bandMode = BandMode.Wide;
            }
        }

        public byte ToByte()
        {
            // Mirrors the byte constructor. For example, 3D with narrow band gives 0x05.
            byte ret = 0;
            if (Is3D)
            {
                ret |= 0x01;
            }

            if (bandMode == BandMode.Narrow)
            {
                ret |= 0x04;
            }

            return ret;
        }
    }
}
