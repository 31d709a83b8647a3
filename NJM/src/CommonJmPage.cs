/*
 * Holds the editable, serializable settings of one page: its buttons, button fonts and colours,
 * grid size, margins, fade and balance values and icon and title layout. Most state lives in
 * private fields marked as data members. Wrapper properties write the field and then call the
 * inherited OnPropertyChanged, so edits notify listeners while deserialization fills the fields
 * silently. The auto-properties (fonts, 3D settings, margins, TmStamp, Buttons) notify nobody when
 * set. Deserialization runs neither the constructor nor field initializers, so the OnDeserialized
 * callback rebuilds a List for Buttons, and the alignment fields get no Center default on that
 * path.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using CommonAttributes;
using CommonAttributes.PropertyEditor;
using NJM.Model;


namespace NJM
{
    /// <summary>
    /// The known types let the serializer resolve interface-typed Buttons entries as CommonJmButton
    /// and the font members as FontInfo.
    /// </summary>
    [DataContract(Namespace = "solrovan.ru/factorylib", Name = "IPage"), KnownType(typeof(CommonJmButton)), KnownType(typeof(AdvancedPageFields)), KnownType(typeof(FontInfo))]
    public class CommonJmPage : AdvancedPageFields
        , IPage
    {
        /// <summary>
        /// Declared as IEnumerable, but after construction or deserialization it holds a
        /// List&lt;IButton&gt;; any call to the setter can replace it with another sequence.
        /// </summary>
        [DataMember]
        public IEnumerable<IButton> Buttons { get; set; }

        [DataMember]
        [UndoRedoMember]
        public FontInfo ButtonTextFont { get; set; }

        [DataMember]
        [UndoRedoMember]
        public FontInfo ButtonCounterFont { get; set; }

        /// <summary>
        /// These backing fields are serialized directly while their wrapper properties are not, so
        /// reading a page back restores the values without raising any change notification.
        /// </summary>
        [DataMember]
        private uint _backgroundColor;
        [DataMember]
        private string _id;
        [DataMember]
        private string _title;
        [DataMember]
        private bool _readyForAir;
        [DataMember]
        private uint _gridWidth;
        [DataMember]
        private uint _gridHeight;
        [DataMember]
        private bool _timeStretch;
        [DataMember]
        private uint _buttonBackColor;
        [DataMember]
        private uint _buttonTextColor;
        /// <summary>
        /// Stored as a double but exposed through the int ButtonsCornerRound property.
        /// </summary>
        [DataMember]
        private double _buttonsCornerRound;
        /// <summary>
        /// Nullable values keep null apart from zero, both in memory and in the serialized form.
        /// </summary>
        [DataMember]
        private uint? _fadeOutMs;
        [DataMember]
        private uint? _fadeOutNextMs;
        [DataMember]
        private int? _balanceDbSec;
        [DataMember]
        private int? _masterId;
        [DataMember]
        private PageButtonIconTitlePositionEnum _iconTitlePosition;
        [DataMember]
        private BeatPlayerChannelEnum _beatPlayerChannel;

        /// <summary>
        /// Only objects built with new run this; deserialized pages get their list from
        /// OnDeserialize instead.
        /// </summary>
        public CommonJmPage()
        {
            Buttons = new List<IButton>();
        }

        /// <summary>
        /// Runs after the serializer has filled the fields and copies whatever sequence it produced
        /// into a new List, giving the same list type as a constructed page. The stored Buttons
        /// must not be null here, because the List constructor rejects null.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserialize(StreamingContext context)
        {
            Buttons = new List<IButton>(Buttons);
        }

        [DataMember, UndoRedoMember]
        public bool Buttons3d { get; set; }

        [DataMember, UndoRedoMember]
        public int Buttons3dDepth { get; set; }

        /// <summary>
        /// Both this property and its backing field are data members, so the value is written
        /// twice. The getter casts the double toward zero: a stored 4.7 reads as 4 and -2.5 as -2.
        /// Values set through this setter are whole numbers, so only a field read from storage can
        /// carry a fraction.
        /// </summary>
        [DataMember, UndoRedoMember]
        public int ButtonsCornerRound
        {
            get { return (int) _buttonsCornerRound; }

            set
            {
                _buttonsCornerRound = value;
                OnPropertyChanged();
            }
        }

        [UndoRedoMember]
        public PageButtonIconTitlePositionEnum IconTitlePosition
        {
            get { return _iconTitlePosition; }

            set
            {
                _iconTitlePosition = value;
                OnPropertyChanged();
            }
        }

        [UndoRedoMember]
        public PageButtonContentHorizontalAlignmentEnum TitleHorizontalAlignment
        {
            get { return _titleHorizontalAlignment; }

            set
            {
                _titleHorizontalAlignment = value;
                OnPropertyChanged();
            }
        }

        [UndoRedoMember]
        public PageButtonContentHorizontalAlignmentEnum IconHorizontalAlignment
        {
            get { return _iconHorizontalAlignment; }

            set
            {
                _iconHorizontalAlignment = value;
                OnPropertyChanged();
            }
        }

        [UndoRedoMember]
        public PageButtonContentVerticalAlignmentEnum IconVerticalAlignment
        {
            get { return _iconVerticalAlignment; }

            set
            {
                _iconVerticalAlignment = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Margins are written even when 0, and like the other auto-properties they raise no change
        /// notification.
        /// </summary>
        [DataMember(EmitDefaultValue = true), UndoRedoMember]
        public int MarginTop { get; set; }

        [DataMember(EmitDefaultValue = true), UndoRedoMember]
        public int MarginLeft { get; set; }

        [DataMember(EmitDefaultValue = true), UndoRedoMember]
        public int MarginBottom { get; set; }

        [DataMember(EmitDefaultValue = true), UndoRedoMember]
        public int MarginRight { get; set; }

        /// <summary>
        /// Set and serialized as given; nothing in this class reads or changes it.
        /// </summary>
        [DataMember]
        [UndoRedoMember]
        public byte[] TmStamp { get; set; }

        /// <summary>
        /// The Center initializers apply only to pages made with new; a deserialized page lacking
        /// these elements keeps each enum's default value instead.
        /// </summary>
        [DataMember]
        private PageButtonContentHorizontalAlignmentEnum _titleHorizontalAlignment = PageButtonContentHorizontalAlignmentEnum.Center;
        [DataMember]
        private PageButtonContentHorizontalAlignmentEnum _iconHorizontalAlignment = PageButtonContentHorizontalAlignmentEnum.Center;
        [DataMember]
        private PageButtonContentVerticalAlignmentEnum _iconVerticalAlignment = PageButtonContentVerticalAlignmentEnum.Center;

        /// <summary>
        /// Like every wrapper property in this class, the setter notifies even when the new value
        /// equals the old one.
        /// </summary>
        [UndoRedoMember]
        public uint BackgroundColor
        {
            get { return _backgroundColor; }

            set
            {
                _backgroundColor = value;
                OnPropertyChanged();
            }
        }

        [UndoRedoMember]
        public string Id
        {
            get { return _id; }

            set
            {
                _id = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Title is the only member of this class tagged for the property editor, labelled by the
        /// Name resource in the GroupCommon group.
        /// </summary>
        [GroupForItem("GroupCommon")]
        [UndoRedoMember]
        [PropertyItem("Name", typeof(Properties.Resources))]
        public string Title
        {
            get { return _title; }

            set
            {
                _title = value;
                OnPropertyChanged();
            }
        }

        [UndoRedoMember]
        public bool ReadyForAir
        {
            get { return _readyForAir; }

            set
            {
                _readyForAir = value;
                OnPropertyChanged();
            }
        }

        [UndoRedoMember]
        public BeatPlayerChannelEnum BeatPlayerChannel
        {
            get { return _beatPlayerChannel; }

            set
            {
                _beatPlayerChannel = value;
                OnPropertyChanged();
            }
        }

        [UndoRedoMember]
        public uint GridWidth
        {
            get { return _gridWidth; }

            set
            {
                _gridWidth = value;
                OnPropertyChanged();
            }
        }

        [UndoRedoMember]
        public uint GridHeight
        {
            get { return _gridHeight; }

            set
            {
                _gridHeight = value;
                OnPropertyChanged();
            }
        }

        [UndoRedoMember]
        public bool TimeStretch
        {
            get { return _timeStretch; }

            set
            {
                _timeStretch = value;
                OnPropertyChanged();
            }
        }

        [UndoRedoMember]
        public uint ButtonBackColor
        {
            get { return _buttonBackColor; }

            set
            {
                _buttonBackColor = value;
                OnPropertyChanged();
            }
        }

        [UndoRedoMember]
        public uint ButtonTextColor
        {
            get { return _buttonTextColor; }

            set
            {
                _buttonTextColor = value;
                OnPropertyChanged();
            }
        }

        [UndoRedoMember]
        public uint? FadeOutMs
        {
            get { return _fadeOutMs; }

            set
            {
                _fadeOutMs = value;
                OnPropertyChanged();
            }
        }

        [UndoRedoMember]
        public uint? FadeOutNextMs
        {
            get { return _fadeOutNextMs; }

            set
            {
                _fadeOutNextMs = value;
                OnPropertyChanged();
            }
        }

        [UndoRedoMember]
        public int? BalanceDbSec
        {
            get { return _balanceDbSec; }

            set
            {
                _balanceDbSec = value;
                OnPropertyChanged();
            }
        }

        [UndoRedoMember]
        public int? MasterId
        {
            get { return _masterId; }

            set
            {
                _masterId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Carries no DataMember, so it is not serialized and reads false on every deserialized
        /// page.
        /// </summary>
        public bool IndependentMode { get; set; }
    }
}
