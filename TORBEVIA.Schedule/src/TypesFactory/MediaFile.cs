/*
 * Records a media file's path and its last modification time as a serializable object.
 * CreateFromFile builds one from a path on disk, reading the modification time from the file
 * system, and Clone gives a shallow copy.
 */
using System;
using System.Diagnostics.Contracts;
using System.IO;
using System.Runtime.Serialization;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.Schedule.TypesFactory
{
    /// <summary>
    /// Файл, в котором хранится медиа-ресурс.
    /// </summary>
    [DataContract(Namespace = "http://broadcast.example")]
    internal class MediaFile : Schedule.Types.IMediaFile
    {
        public MediaFile(string file)
        {
            this.File = file;
        }

        [D2StorePath("ELEM/FONO_INFO/FileName", null, D2StoreStoreType.Value)]
        [DataMember]
        public String File
        {
            get { return this.file; }
            set { this.file = value; }
        }

        [DataMember]
        [D2StorePath("ELEM/FONO_INFO/FONO_STRING_INFO/ModifyDT", null, D2StoreStoreType.Value)]
        public DateTime Modification
        {
            get { return this.modification; }
            set { this.modification = value; }
        }

        /// <summary>
        /// A null or empty url throws ArgumentNullException. A path with no existing file returns
        /// null rather than throwing, so callers must check the result.
        /// </summary>
        public static MediaFile CreateFromFile(string url)
        {
            if (String.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException();
            }

            if (!System.IO.File.Exists(url))
            {
                return null;
            }

            // File.GetLastWriteTime returns local time.
            return new MediaFile(url)
            {
                Modification = System.IO.File.GetLastWriteTime(url)
            };
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
        private string file;

        private DateTime modification;
    }


}
