/*
 * Defines two observable, serializable model types: font settings shown in the property editor,
 * and a link to a button id with an auto-start flag. The setters of notifying properties raise
 * PropertyChanged on every assignment, whether or not the value changed.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using CommonAttributes;
using CommonAttributes.PropertyEditor;

namespace NJM.Model
{
    #region Fonty
    /// <summary>
    /// The Tab and GroupForTab attributes declare the TabCommon tab and its GroupCommon group,
    /// which each property below joins through GroupForItem.
    /// </summary>
    [DataContract(Namespace = "solrovan.ru/factorylib")]
    [Tab("TabCommon", typeof(Properties.Resources))]
    [GroupForTab("GroupCommon", typeof(Properties.Resources), "TabCommon")]
    public class FontInfo : INotifyPropertyChanged
    {
        [DataMember, PropertyItem("FontFamily", typeof(Properties.Resources), EditorId = "FontFaceEditor"), GroupForItem("GroupCommon")]
        public string FaceName
        {
            get { return _faceName; }

            set
            {
                _faceName = value; OnPropertyChanged();
            }
        }

        [DataMember, PropertyItem("FontSize", typeof(Properties.Resources)), GroupForItem("GroupCommon")]
        public float FontSize
        {
            get { return _fontSize; }

            set
            {
                _fontSize = value;
                OnPropertyChanged();
            }
        }

        [DataMember, PropertyItem("FontItalic", typeof(Properties.Resources)), GroupForItem("GroupCommon")]
        public bool Italic
        {
            get { return _italic; }

            set
            {
                _italic = value;
                OnPropertyChanged();
            }
        }

        [DataMember, PropertyItem("FontBold", typeof(Properties.Resources)), GroupForItem("GroupCommon")]
        public bool Bold
        {
            get { return _bold; }

            set
            {
                _bold = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Repeats the field initializers, Arial at size 1.0. Deserialization runs neither, so a
        /// stored font lacking FaceName or FontSize comes back as null and 0.
        /// </summary>
        public FontInfo()
        {
            FaceName = "Arial";
            FontSize = 1.0f;
            Italic = false;
            Bold = false;
        }

        /// <summary>
        /// These fields are not data members; values persist through the DataMember properties
        /// above, whose setters also run during deserialization.
        /// </summary>
        private bool _italic;
        private bool _bold;
        string _faceName = "Arial";
        float _fontSize = 1.0f;

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
    #endregion Fonty

    [DataContract(Namespace = "solrovan.ru/factorylib")]
    public class ButtonLink : INotifyPropertyChanged
    {
        /// <summary>
        /// BtnId is an auto-property and raises no change notification, unlike AutoStart.
        /// </summary>
        [UndoRedoMember]
        [DataMember]
        public string BtnId
        {
            get;

            set;
        }


        [UndoRedoMember]
        [DataMember]
        public bool AutoStart
        {
            get { return _autoStart; }

            set
            {
                _autoStart = value;
                OnPropertyChanged();
            }
        }

        private bool _autoStart;

        public ButtonLink()
        {
        }

        /// <summary>
        /// Sets both values through their properties, so AutoStart's notification fires, though no
        /// handler can be attached yet.
        /// </summary>
        public ButtonLink(string id, bool auto_start)
        {
            BtnId = id;
            AutoStart = auto_start;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string property_name = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(property_name));
        }
    }
}
