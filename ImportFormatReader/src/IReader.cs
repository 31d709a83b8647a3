/*
 * Common contract: Open a file, read its text with GetText, then Close.
 */
using System;

namespace ImportFormatReader
{
    public interface IReader : IDisposable
    {
        bool Open(string path, int encoding);
        string GetText();
        void Close();
    }
}
