/*
 * File exception that records a numeric error code and a file name. The code appears in the
 * message as upper-case hexadecimal, e.g. code 255 and file a.wav give "Error:FF, file:a.wav".
 */
namespace Solrovan.FileIO
{
    public class FentetorFileException : FentetorException
    {
        public uint ErrorCode = 0;
        /// <summary>
        /// Stays empty when the code-only constructor is used.
        /// </summary>
        public string FileObject = "";

        public FentetorFileException(uint code, string file, string description)
            : base("Error:" + code.ToString("X") + ", file:" + file + ", " + description)
        {
            ErrorCode = code;
            FileObject = file;
        }

        public FentetorFileException(uint code, string file)
            : base("Error:" + code.ToString("X") + ", file:" + file)
        {
            ErrorCode = code;
            FileObject = file;
        }

        public FentetorFileException(uint code)
            : base("Error:" + code.ToString("X"))
        {
            ErrorCode = code;
        }
    }

}
