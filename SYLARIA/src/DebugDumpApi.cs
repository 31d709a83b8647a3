using System;
using System.Text;

namespace SYLARIA
{
    partial class Debug
    {
        #region Methods (Dump)

        /// <summary>
        /// Dumps object with its data
        /// <param name="obj">Object that has to be dumped</param>
        /// </summary>
        public static void DumpObject(object obj)
        {
            // By default we can dump just members
            DumpObject(obj, 1);
        }

        /// <summary>
        /// Dumps object with its data
        /// <param name="obj">Object that has to be dumped</param>
        /// <param name="depth">Depth to which members will be dumped (1 - members, 2 - properties...)</param>
        /// </summary>
        public static void DumpObject(object obj, int maxMemberDepth)
        {
            // Get old object browser member depth
            int oldDepth = ObjectDumper.MaxMemberDepth;
            // The static depth is changed for this call only and set back below, so later dumps
            // keep their own setting.
            ObjectDumper.MaxMemberDepth = maxMemberDepth;

            // Write string dump
            Debug.Write(ObjectDumper.CreateDump(obj));

            // Return old depth
            ObjectDumper.MaxMemberDepth = oldDepth;
        }

        /// <summary>
        /// Gets string from pure byte array where each byte sis represented as ascii character
        /// </summary>
        /// <param name="data">Data from which string has to be extracted</param>
        /// <returns>Returns resulting string</returns>
        public static string BytesToString(byte[] data)
        {
            // Null input
            if (data == null)
            {
                // A null array and an empty array both give an empty string rather than an
                // exception.
                return String.Empty;
            }

            // Zero length
            if (data.Length == 0)
            {
                return String.Empty;
            }

            // Convert whole array
            return Debug.BytesToString(data, data.Length);
        }

        /// <summary>
        /// Gets string from pure byte array where each byte sis represented as ascii character
        /// </summary>
        /// <param name="data">Data from which string has to be extracted</param>
        /// <param name="maxLength">Maximal number of bytes from which string has to be created</param>
        /// <returns>Returns resulting string</returns>
        public static string BytesToString(byte[] data, int maxLength)
        {
            // Null input
            if (data == null)
            {
                return String.Empty;
            }

            // Zero length
            if (data.Length == 0)
            {
                return String.Empty;
            }

            // Zero length to copy
            if (maxLength == 0)
            {
                return String.Empty;
            }

            // Check that maxLength is not outsize array buffer
            if (maxLength > data.Length)
            {
                // Clamped to the array, e.g. maxLength 100 on a 10-byte array gives 10 characters.
                maxLength = data.Length;
            }

            // Create empty string
            char[] result = new char[maxLength];

            // Convert each byte to character if it's available in ASCII charset
            for (int i = 0; i < maxLength; ++i)
            {
                // Get char value
                result[i] = Convert.ToChar(data[i]);

                // Check if char is not available in ascii
                // NOTE: Only modify char if it's null, escape or exclamation to keep sharp data view
                if (result[i] < 32)
                {
                    // Control bytes 0..31 are shown as '.'.
                    result[i] = '.';
                }
                else if (result[i] == 33)
                {
                    // Byte 33 ('!') is shown as ':'. Other bytes from 32 to 126, including space,
                    // pass through unchanged.
                    result[i] = ':';
                }
                else if (result[i] > 126)
                {
                    // Bytes 127..255 are shown as '.', so each byte maps to exactly one character.
                    result[i] = '.';
                }
            }

            // Write result to string
            return new string(result);
        }

        /// <summary>
        /// Converts byte array to hex data dump
        /// </summary>
        /// <param name="data">Array that has to be converted</param>
        /// <returns>Returns hex dump</returns>
        public static string BytesToHexDump(byte[] data)
        {
            // Handle zero indent as default for hex dump
            return Debug.BytesToHexDump(data, 0);
        }

        /// <summary>
        /// Converts byte array to hex data dump
        /// </summary>
        /// <param name="data">Array that has to be converted</param>
        /// <param name="indent">Indent to first byte of each line</param>
        /// <returns>Returns hex dump</returns>
        public static string BytesToHexDump(byte[] data, int indent)
        {
            // Null array
            if (data == null)
            {
                return String.Empty;
            }

            // Empty array
            if (data.Length == 0)
            {
                return String.Empty;
            }

            // Create data dump
            return Debug.BytesToHexDump(data, Debug.DefaultBytesPerDumpLine, indent, (data.Length / Debug.DefaultBytesPerDumpLine) + 1);
        }

        /// <summary>
        /// Converts byte array to hex data dump
        /// </summary>
        /// <param name="data">Array that has to be converted</param>
        /// <param name="bytesPerLine">Bytes per dump line</param>
        /// <param name="indent">Indent to first byte of each line</param>
        /// <param name="maxLines">Total number of lines to ouput</param>
        /// <returns>Returns hex dump</returns>
        public static string BytesToHexDump(byte[] data, int bytesPerLine, int indent, int maxLines)
        {
            // Null array
            if (data == null)
            {
                return String.Empty;
            }

            // Empty array
            if (data.Length == 0)
            {
                return String.Empty;
            }

            // Senseless combination of parameters
            if (bytesPerLine <= 0 || maxLines <= 0)
            {
                // A zero bytesPerLine would otherwise divide by zero in the modulo below.
                return String.Empty;
            }

            // Write line only includes ascii between 32 and 127

            // Initialize
            string indentString = String.Empty;
            StringBuilder builder;
            byte[] dataLine;
            int indentCounter;
            int dataIndex;
            int remainingBytes;

            // Create indent string
            if (indent > 0)
            {
                byte[] indentHex = new byte[indent];
                for (int i = 0; i < indent; ++i)
                {
                    indentHex[i] = 0x20;
                }
                // A string of indent spaces, reused at the start of every line.
                indentString = Encoding.ASCII.GetString(indentHex);
            }

            // Create builder
            builder = new StringBuilder();

            // Append first indent
            if (indent > 0)
            {
                // The first line's indent. Later lines get theirs after each line break.
                builder.Append(indentString);
            }

            // Prepare data line that will holds 16 bytes of source data
            dataLine = new byte[bytesPerLine];

            // Run counter for holding info about line indent
            indentCounter = 0;

            // Run data index for holding info about data line
            dataIndex = 0;

            // Run
            foreach (byte currentByte in data)
            {
                // Append byte hex form
                builder.Append(String.Format("{0:x2}", currentByte));

                // Copy to line data chunk
                dataLine[dataIndex % bytesPerLine] = currentByte;

                // Increment data index and check for line change
                if (++dataIndex % bytesPerLine == 0)
                {
                    builder.Append(" | ");
                    // dataLine holds exactly this line's bytes here, since every slot was
                    // overwritten since the last line.
                    builder.Append(BytesToString(dataLine));

                    // Check if we are out of lines already
                    if (++indentCounter > maxLines)
                    {
                        // With the default maxLines of (length / 16) + 1 this is never reached;
                        // e.g. 32 bytes give 2 full lines against a limit of 3.
                        break;
                    }

                    // Each line break is followed by the indent, which the trimming below relies
                    // on.
                    builder.Append("\r\n");

                    // Print indent space
                    if (indent > 0)
                    {
                        builder.Append(indentString);
                    }
                }
                else
                {
                    // Hex pairs within a line are separated by one space. The last byte of a line
                    // gets " | " instead.
                    builder.Append(" ");
                }
            }

            // dataIndex holds accumulated reamaining bites left
            // Can be 0, then we don't have to write anything
            remainingBytes = dataIndex % bytesPerLine;
            // A partial last line is padded to full width, e.g. 20 bytes at 16 per line leave 4.
            // The 12 missing bytes add 3 blanks each, so '|' lines up with the full lines above.
            if (remainingBytes > 0)
            {
                // Fill remains with empty bytes so posiition is always correct
                for (int i = remainingBytes; i < bytesPerLine; ++i)
                {
                    builder.Append("   ");
                    // Overwrites leftover bytes from the previous line so they don't appear in the
                    // text column.
                    dataLine[i] = 0x20; // space character
                }

                // Complete remain dump
                builder.Append("| ");
                builder.Append(BytesToString(dataLine));
            }
            else if (remainingBytes == 0)
            {
                // remains 0 so we have to avoid last space and two dots
                if (indent > 0)
                {
                    // Data ended exactly on a line boundary: this removes the trailing "\r\n" and
                    // the indent after it, e.g. 6 characters with indent 4.
                    builder.Remove(builder.Length - 2 - indent, 2 + indent);
                }
                else
                {
                    builder.Remove(builder.Length - 2, 2);
                }
            }

            // Return dump
            return builder.ToString();
        }

        /// <summary>
        /// Converts object to dump with string
        /// <param name="obj">Object that has to be dumped</param>
        /// <returns>Returns object dump string</returns>
        /// </summary>
        public static string ObjectToStringDump(object obj)
        {
            // Dump
            return ObjectDumper.CreateDump(obj);
        }

        /// <summary>
        /// Converts byte to bit sequnce
        /// </summary>
        /// <param name="val">Byte value that has to be converted</param>
        /// <returns>Returns string in way 001010011 where 1 means that byte[i] is set, 0 otherwise</returns>
        public static string ByteToBitSequence(byte val)
        {
            // Init
            char[] bitSequence = new char[] { '0', '0', '0', '0', '0', '0', '0', '0' };
            // The mask starts at the lowest bit and moves up one position per pass.
            int bitComparer = 0x01;

            // Loop
            for (int i = 0; i < 8; ++i)
            {
                if ((val & bitComparer) != 0x0)
                {
                    // Bit i goes to position 7 - i, so the highest bit is printed first, e.g. 5
                    // gives "00000101".
                    bitSequence[7 - i] = '1';
                }

                bitComparer = bitComparer << 1;
            }

            return new string(bitSequence);
        }

        #endregion
    }
}
