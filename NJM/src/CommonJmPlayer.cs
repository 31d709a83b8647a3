/*
 * Defines the serializable playing state: an observable collection of per-button playback entries,
 * each exposing its fields through properties that raise PropertyChanged only when a value
 * actually changes.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using NJM.Model;


namespace NJM
{
    [CollectionDataContract(Namespace = "solrovan.ru/factorylib", Name = "IPlayingState")]
    public class CommonJmPlayingState : System.Collections.ObjectModel.ObservableCollection<IPlayingButton>, IPlayingState
    {
    }

    [DataContract(Namespace = "solrovan.ru/factorylib", Name = "IPlayingButton")]
    public class CommonPlayingButton : IPlayingButton
    {
        /// <summary>
        /// The data member names match the property names, so the serialized form reads ButtonId,
        /// PlayPosition and so on even though the fields are what gets stored.
        /// </summary>
        [DataMember(Name = "ButtonId")]
        string _ButtonId;

        [DataMember(Name = "PlayPosition")]
        float _PlayPosition;

        [DataMember(Name = "PlayDuration")]
        float _PlayDuration;

        [DataMember(Name = "State")]
        ButtonStates _State;

        public string ButtonId { get { return _ButtonId; } set { if (_ButtonId != value) { _ButtonId = value; OnPropertyChanged(); } } }
        /// <summary>
        /// The float comparison uses !=, so assigning NaN notifies on every set because NaN never
        /// equals itself.
        /// </summary>
        public float PlayPosition { get { return _PlayPosition; } set { if (_PlayPosition != value) { _PlayPosition = value; OnPropertyChanged(); } } }
        public float PlayDuration { get { return _PlayDuration; } set { if (_PlayDuration != value) { _PlayDuration = value; OnPropertyChanged(); } } }
        public ButtonStates State { get { return _State; } set { if (_State != value) { _State = value; OnPropertyChanged(); } } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string property_name = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(property_name));
        }
    }
}
