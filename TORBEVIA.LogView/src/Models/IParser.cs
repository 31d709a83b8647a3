using System;
using System.Collections.Generic;
using System.Text;
using TORBEVIA.LogView.Helpers;

namespace TORBEVIA.LogView.Models
{
    /// <summary>
    /// Interface for parsing text. Methods to be called in This order.
    /// </summary>
    /// <remarks>After parsing document (or new lines appeared), BeginFileParse()
    /// and PushByteArray() must be called to parse all lines and display it to the user.</remarks>
    interface IParser
    {
        /// <summary>
        /// Begins parsing
        /// </summary>
        /// <param name="FileEncoding">Incoming text encoding</param>
        void BeginFileParse(Encoding FileEncoding);
        
        /// <summary>
        /// Parses incoming lines from buffer
        /// </summary>
        /// <param name="Buffer">Byte buffer</param>
        /// <param name="NumberOfByteReaded">Number of byte readed from text</param>
        IList<LogItem> PushByteArray(byte[] Buffer, int NumberOfByteReaded);

        /// <summary>
        /// Ends parsing
        /// </summary>
        void EndFileParse();

        /// <summary>
        /// Extracted metadata
        /// </summary>
        string MetaData
        {
            // Holds metadata extracted from the parsed text.
            get;
        }
    }
}
