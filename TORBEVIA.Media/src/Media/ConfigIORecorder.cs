/*
 * Holds the recorder settings as a serializable value and compares them field by field, so a
 * caller can tell whether a new settings value differs from the one already applied.
 */
using System;
using System.Runtime.Serialization;
using TORBEVIA.Core;
using System.Collections.Concurrent;

namespace TORBEVIA.Media
{
    [DataContract(Name = "http://recorder.example")]
    public struct ConfigIORecorder : IEquatable<ConfigIORecorder>
    {
        [DataMember]
        public string RootPath { get; set; }

        [DataMember]
        public long MaxFileSize { get; set; }

        [DataMember]
        public bool StartWrite { get; set; }

        [DataMember]
        public bool MixRec { get; set; }

        public bool Equals(ConfigIORecorder other)
        {
            // Equal only when RootPath matches by string value and MaxFileSize, StartWrite and
            // MixRec all match.
            return InternalEquals(this, other);
        }

        private bool InternalEquals(ConfigIORecorder t, ConfigIORecorder o)
        {
            if (t.RootPath != o.RootPath)
                return false;

            if (t.MaxFileSize != o.MaxFileSize)
                return false;

            if (t.StartWrite != o.StartWrite)
                return false;

            if (t.MixRec != o.MixRec)
                return false;

            return true;
        }

        public override bool Equals(Object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            // Requires the exact same runtime type, so a boxed value of any other type is never
            // equal.
            if (obj.GetType() != GetType()) return false;
            return Equals((ConfigIORecorder)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null RootPath contributes 0; each later field folds in as hash * 397 xor the
                // field's hash, with overflow wrapping inside unchecked.
                int hash = (RootPath != null ? RootPath.GetHashCode() : 0);
                hash = (hash * 397) ^ MaxFileSize.GetHashCode();
                hash = (hash * 397) ^ StartWrite.GetHashCode();
                hash = (hash * 397) ^ MixRec.GetHashCode();
                return hash;
            }
        }
    }
}
