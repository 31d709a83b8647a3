/*
 * Wraps a single text string as a serializable data contract. Clone is a shallow MemberwiseClone,
 * which is enough because the only field is an immutable string.
 */
using System;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.Schedule.TypesFactory
{
    [DataContract(Namespace = "http://solrovan.ru")]
    internal class MediaText : IMediaText, ICloneable
    {
        private string text;

        public MediaText()
        {
        }

        [DataMember]
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
