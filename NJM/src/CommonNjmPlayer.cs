/*
 * Defines serializable data carriers: a player snapshot with layouts, current page, playing
 * buttons and devices; base Id and Title records; layout descriptions; group records; and an
 * observable playing item with gain levels. The player class only transports state. Its command
 * methods throw NotSupportedException and SetNjmEditorMode does nothing. PlayingItem sends both
 * construction and deserialization through one helper, so Levels and LabelsInfo start non-null on
 * both paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using CommonAttributes;
using NJM.Model;


namespace NJM
{
    /// <summary>
    /// The known types let the serializer map the interface-typed Data, CurrentLayout and
    /// PlayingButtons members to LayoutInfo, CommonJmLayout and CommonJmPlayingState.
    /// </summary>
    [DataContract(Namespace = "solrovan.ru/factorylib", Name = "IPlayer"), KnownType(typeof(LayoutInfo)), KnownType(typeof(CommonJmLayout)), KnownType(typeof(CommonJmPlayingState)), KnownType(typeof(NamedUnique))]
    public class CommonNjmPlayer : NamedUnique, IPlayer
    {
        [DataMember]
        public IEnumerable<ILayoutInfo> Data { get; set; }

        [DataMember]
        public ILayout CurrentLayout { get; set; }

        [DataMember]
        public string CurrentPageId { get; set; }

        [DataMember]
        public IPlayingState PlayingButtons { get; set; }

        [DataMember]
        public float SliderPosition { get; set; }

        [DataMember]
        public bool NeedToRefresh { get; set; }

        [DataMember]
        public bool IsPFL { get; set; }

        [DataMember]
        public IEnumerable<AirDeviceInfo> AirDevices { get; set; }

        [DataMember]
        public string PFLDevice { get; set; }

        public void SetNjmEditorMode(bool mode)
        {
        }

        /// <summary>
        /// Every command from here on throws NotSupportedException; this object only carries the
        /// state listed above.
        /// </summary>
        public void RefreshCurrentLayout()
        {
            throw new NotSupportedException();
        }

        public void ClickButton(string button_id)
        {
            throw new NotSupportedException();
        }

        public void Stop()
        {
            throw new NotSupportedException();
        }

        public void StopDev(int dev_index)
        {
            throw new NotSupportedException();
        }

        public void SetLayout(string layout_id)
        {
            throw new NotSupportedException();
        }

        public void LoadLayout(ILayout layout)
        {
            throw new NotSupportedException();
        }

        public void SetPage(string page_id)
        {
            throw new NotSupportedException();
        }

        public void SetSliderPosition(float pos)
        {
            throw new NotSupportedException();
        }

        public SjmPlayerSettings GetSjmPlayerSettings()
        {
            throw new NotSupportedException();
        }

        public void SetSjmPlayerSettings(SjmPlayerSettings settings)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not a data member, so it is dropped when the player is serialized and reads null
        /// afterwards.
        /// </summary>
        public string StateDescription { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    [DataContract(Namespace = "solrovan.ru/factorylib", Name = "INamedUnique")]
    public class NamedUnique : INamedUnique
    {
        public NamedUnique()
        {
        }

        public NamedUnique(string id, string name)
        {
            Id = id;
            Title = name;
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Title { get; set; }
    }


    [DataContract(Namespace = "solrovan.ru/factorylib", Name = "ILayoutInfo")]
    public class LayoutInfo : ILayoutInfo, INamedUnique
    {
        public LayoutInfo()
        {
        }

        /// <summary>
        /// Only this constructor creates an empty LayoutGroups list; the parameterless one and
        /// deserialization leave it null unless stored data supplies it. Type and TmStamp are not
        /// set here.
        /// </summary>
        public LayoutInfo(string id, string name, bool ready, bool master)
        {
            Id = id;
            Title = name;
            ReadyForAir = ready;
            Master = master;

            LayoutGroups = new List<string>();
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public bool ReadyForAir { get; set; }

        [DataMember]
        public IEnumerable<string> LayoutGroups { get; set; }

        [DataMember]
        public byte[] TmStamp { get; set; }

        [DataMember]
        public bool Master { get; set; }

        [DataMember]
        public int Type { get; set; }
    }
}

namespace NJM.Model
{
    [DataContract(Namespace = "solrovan.ru/factorylib")]
    public class GroupInfo : INamedUnique
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Title { get; set; }
    }


    #region PlayingItem
    [DataContract(Namespace = "solrovan.ru/factorylib")]
    public class PlayingItem : INamedUnique, INotifyPropertyChanged
    {
        /// <summary>
        /// Deserialization skips constructors, so both this and the OnDeserialized callback call
        /// Constructor to apply the same defaults.
        /// </summary>
        public
        PlayingItem()
        {
            Constructor();
        }

        [OnDeserialized]
        void OnDeserialized(StreamingContext c)
        {
            Constructor();
        }

        /// <summary>
        /// Fills only members that are still null: a new item gets three default Levels entries and
        /// an empty LabelsInfo, while deserialized values, of any length, are kept.
        /// </summary>
        void
        Constructor()
        {
            if (Levels == null)
                Levels = new GainLevels[3];

            if (LabelsInfo == null)
                LabelsInfo = string.Empty;
        }

        /// <summary>
        /// Both this property and its backing field are data members, as with every property of
        /// this class, so each value is written twice.
        /// </summary>
        [UndoRedoMember, DataMember]
        public bool Main
        {
            get { return _main; }

            set
            {
                _main = value; OnPropertyChanged();
            }
        }

        /// <summary>
        /// The setter accepts null; Constructor replaces null only at construction and after
        /// deserialization.
        /// </summary>
        [UndoRedoMember, UndoRedoForceCloneMember, DataMember]
        public GainLevels[] Levels
        {
            get { return _levels; }

            set
            {
                _levels = value; OnPropertyChanged();
            }
        }

        /// <summary>
        /// Raises the Levels notification without replacing the array, covering in-place edits to
        /// its elements, which the setter never sees.
        /// </summary>
        public void LevelsNotifyPropertyChanged()
        {
            OnPropertyChanged("Levels");
        }

        [UndoRedoMember, DataMember]
        public string Id
        {
            get { return _id; }

            set
            {
                _id = value;
                OnPropertyChanged();
            }
        }

        [UndoRedoMember, DataMember]
        public string Title
        {
            get { return _title; }

            set
            {
                _title = value;
                OnPropertyChanged();
            }
        }

        [UndoRedoMember, DataMember]
        public string LabelsInfo
        {
            get { return _labelsInfo; }

            set
            {
                _labelsInfo = value;
                OnPropertyChanged();
            }
        }

        [DataMember]
        private bool _main;

        [DataMember]
        private GainLevels[] _levels;

        [DataMember]
        private string _id;

        [DataMember]
        private string _title;

        [DataMember]
        private string _labelsInfo;


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Reads the event into a local before the null check, so a handler removed between the
        /// check and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string property_name = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(property_name));
        }
    }
    #endregion PlayingItem
}
