/*
 * Exposes VISCA byte values as static fields; ON and UP share one value, as do OFF and DOWN.
 */
namespace Solrovan.ManCamSystem.Objects.Driver
{
    public class VISCA_DEFINITIONS
    {
        public VISCA_DEFINITIONS()
        { }

        public static byte VISCA_ON = 0x02;
        public static byte VISCA_OFF = 0x03;
        public static byte VISCA_RESET = 0x00;

        public static byte VISCA_UP = 0x02;
        public static byte VISCA_DOWN = 0x03;
    }
}
