/*
 * Wraps a native scrambling routine behind an overridable base class. The key text is encoded with
 * the default code page and packed into 32-bit words, and each word with a clear low bit is
 * complemented. The words are passed with the delay-line state on every Scramble call, and the
 * native routine receives that state by reference, so it can update it.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace BELTEZO
{
    public class ICypher
    {
        public virtual void SetKey(byte[] key, int key_len)
        {

        }

        public virtual void Scramble(byte[] data, int sz, bool descramble)
        {

        }

    }


    public class Cypher : BELTEZO.ICypher
    {

        private uint[] Bearer = null;
        private uint DelayLine = 0;
        private uint MaskLen = 0;
        private int Bytes = 0;

        [DllImport("Cypher_Scramble.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern void Scramble(byte[] byte_data, int i_sz, bool b_descramble, uint dw_MaskLen, ref uint dw_DelayLine, uint[] dwa_Bearer, int i_Bytes);

        public Cypher(char[] str_mask)
        {
            byte[] byte_mask = System.Text.Encoding.Default.GetBytes(str_mask);

            SetKey(byte_mask, str_mask.Length);
        }

        public override void SetKey(byte[] key, int key_len)
        {
            int dw_Len = key_len;

            // Rounds the byte length up to whole words: 5 bytes give 2 words, with bytes 5 to 7
            // left zero.
            MaskLen = ((uint)(dw_Len + 3) >> 2);
            Bearer = new uint[MaskLen];
            DelayLine = 0;

            Buffer.BlockCopy(key, 0, Bearer, 0, dw_Len);
            for (uint i = 0; i < MaskLen; i++)
            {
                // Complementing makes every word odd: 4 becomes 0xFFFFFFFB.
                if ((Bearer[i] & 0x01) == 0)
                {
                    Bearer[i] = ~Bearer[i];
                }
            }

            Reset();
        }

        void Reset()
        {
            DelayLine = 0;
            Bytes = 0;
        }

        public override void Scramble(byte[] data, int sz, bool descramble)
        {
        	Scramble(data, sz, descramble, MaskLen, ref DelayLine, Bearer, Bytes);
        }

        ~Cypher()
        {
            Array.Clear(Bearer, 0, Bearer.Length);
        }
    }
}
