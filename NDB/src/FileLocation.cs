/*
 * Holds the file path of a media item. The parameterless constructor leaves LocationPath null
 * until it is assigned.
 */
using System;

using D3Model;

namespace NDB
{
    [Serializable]
    public class FileLocation : IFileLocation
    {
        public FileLocation()
        {
        }

        public FileLocation(string filePath)
        {
            LocationPath = filePath;
        }

        public string LocationPath
        {
            get;
            set;
        }
    }
}
