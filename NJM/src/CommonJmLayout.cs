/*
 * Describes a serializable layout under the data contract name ILayout. It holds an identifier, a
 * title, two flags, an integer type, a group list, the list of pages and a byte array stamp, all
 * as plain auto-properties whose setters raise no PropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

using CommonAttributes.PropertyEditor;
using CommonAttributes;
using NJM.Properties;

namespace NJM
{
	/// <summary>
	/// Pages is typed by interface, so CommonJmPage is listed as a known type to let the serializer
	/// write and read pages of that class.
	/// </summary>
	[DataContract(Namespace = "solrovan.ru/factorylib", Name="ILayout")]
	[KnownType(typeof(CommonJmPage))]
    public class CommonJmLayout : Model.ILayout, Model.ILayoutInfo, INotifyPropertyChanged
    {
        [DataMember]
        public string Id
        {
            get; set;
        }
        [DataMember]
        public string Title
        {
            get;
            set;
        }

        [DataMember]
        public bool ReadyForAir
        {
            get;
            set;
        }

        [DataMember]
        public IEnumerable<string> LayoutGroups
        {
            get; set;
        }

        [DataMember]
        [UndoRedoMember]
        public List<Model.IPage> Pages
        {
            get; set;
        }

        [DataMember]
        public byte[] TmStamp
        {
            get;
            set;
        }

        [DataMember]
        public bool Master
        {
            get; set;
        }

        [DataMember]
        public int Type
        {
            get;
            set;
        }

        /// <summary>
        /// Deserialization bypasses this constructor, so a layout read from data without Pages or
        /// LayoutGroups has those properties null.
        /// </summary>
        public CommonJmLayout()
        {
            Pages = new List<Model.IPage>();
            LayoutGroups = new List<string>();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string property_name = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(property_name));
        }
    }
}
