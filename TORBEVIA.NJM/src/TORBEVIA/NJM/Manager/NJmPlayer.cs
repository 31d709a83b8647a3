/*
 * Mirrors the state of a remote player and forwards player commands to it, each as an EvtCaller
 * call addressed by the fixed ObjectName and ObjectId. The constructor starts a background loop
 * that polls EvtCaller.CheckConnection every 500 ms and switches StateDescription between
 * StateDisc and StateConn. When it turns to StateConn, OnPropertyChanged asks the server for its
 * state through GetRemotePlayerState. SetRemotePlayerState applies a received player's state: it
 * first sets StateDescription to null, and only while it is null do the state setters accept
 * values and the command methods reach the server. The DataMember fields carry the state when the
 * object goes through data contract serialization.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Solrovan.Plugins;
using NJM;
using NJM.Model;

namespace TORBEVIA.NJM.Manager
{
    /// <summary> Реализация IPlayer для D3</summary>
    [KnownType(typeof (CommonJmLayout))]
    [KnownType(typeof (CommonJmPlayingState))]
    [KnownType(typeof (CommonPlayingButton))]
    [KnownType(typeof (List<AirDeviceInfo>))]
    [KnownType(typeof (SjmPlayerSettings))]
    [DataContract(Namespace = "solrovan.ru/factorylib", Name = "IPlayer")]
    internal class NJmPlayer : NamedUnique, IPlayer
    {
        /// <summary>
        /// StateDisc is also the starting value of _StateDescription, so a new player rejects
        /// setter values and commands until SetRemotePlayerState clears it.
        /// </summary>
        private const string StateDisc = "Disconnected";
        private const string StateConn = "Connected";
        private const string ObjectName = "SJMEMC";
        private const string ObjectId = "OBJID_SJM";

        [DataMember(Name = "CurrentLayout")] private ILayout _CurrentLayout;
        [DataMember(Name = "CurrentPageId")] private string _CurrentPageId;

        /// <summary>
        /// Состояния воспроизводимых в данный момент кнопок.
        /// </summary>
        [DataMember(Name = "PlayingButtons")] private IPlayingState _PlayingButtons = new CommonJmPlayingState();
        [DataMember(Name = "Data")] private IEnumerable<ILayoutInfo> _Data = new List<ILayoutInfo>();
        [DataMember(Name = "SliderPosition")] private float _SliderPosition;
        [DataMember(Name = "NeedToRefresh")] private bool _NeedToRefresh;
        [DataMember(Name = "IsPFL")] private bool _IsPfl;

        /// <summary>
        /// Null means the local state has been synchronized; any text, StateConn included, blocks
        /// the gated setters and commands.
        /// </summary>
        private string _StateDescription = StateDisc;
        /// <summary>
        /// Its token ends the NotifyConnectionState loop once cancellation is requested.
        /// </summary>
        private CancellationTokenSource _cts;

        public event PropertyChangedEventHandler PropertyChanged;

        public EvtMethodCaller EvtCaller { private get; set; }

        /// <summary>
        /// Текущий воспроизводимый layout.
        /// Изменение set'ом пропускается при установленном StateDescription.
        /// </summary>
        public ILayout CurrentLayout
        {
            get { return _CurrentLayout; }
            set
            {
                // Comparison is by reference, so a different instance with equal content still
                // replaces the layout.
                if (!ReferenceEquals(value, _CurrentLayout) && StateDescription == null)
                {
                    _CurrentLayout = value;
                    //текущую страницу сбрасываем сразу, чтобы не появилось разной информации в CurrentLayout и CurrentPageId
                    _CurrentPageId = "";
                    // The page id above is reset through the field, so no PropertyChanged is
                    // raised for CurrentPageId here.
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Состояния воспроизводимых в данный момент кнопок.
        /// Изменение set'ом пропускается при установленном StateDescription.
        /// </summary>
        public IPlayingState PlayingButtons
        {
            //Не заменять, в репозитории индикатор воспроизведения завязан на объект, содержащий в себе PlayingButtons
            set
            {
                // The incoming collection is merged into the existing one instead of replacing it,
                // and this setter raises no PropertyChanged; observers must watch the collection
                // itself.
                if (value != _PlayingButtons && StateDescription == null)
                {
                    // With an empty current collection every incoming entry is added as is, with
                    // no check for repeated ButtonId values.
                    if (_PlayingButtons.Count == 0)
                    {
                        //Если текущая коллекция пуста - добавляем в произвольном порядке кнопки.
                        foreach (var button_state in value)
                        {
                            _PlayingButtons.Add(button_state);
                        }

                        return;
                    }

                    // An empty incoming state clears everything, so all buttons stop being shown
                    // as playing.
                    if (value.Count == 0)
                    {
                        _PlayingButtons.Clear();
                        return;
                    }

                    //Строго говоря, либо из последнего, либо нового списка все равно удаляем элементы - ни в каком случае не будет неверного лишнего состояния
                    var common_playing_button_state = _PlayingButtons as CommonJmPlayingState;
                    if (common_playing_button_state != null)
                    {
                        // Iterating backwards keeps the indexes still to be visited valid after a
                        // removal: with A, B, C held and only B incoming, i=2 removes C, i=1 keeps
                        // B, i=0 removes A.
                        for (var i = common_playing_button_state.Count - 1; i >= 0; i--)
                        {
                            var buttont = common_playing_button_state[i];
                            var button = value.FirstOrDefault(playing_button => playing_button.ButtonId == buttont.ButtonId);
                            if (button == null) _PlayingButtons.Remove(buttont);

                        }

                    }


                    //Обходим список нового состояния
                    foreach (var button in value)
                    {
                        // Entries are matched by ButtonId; a match keeps its object and gets only
                        // the fields that differ, while a missing id is added as the incoming
                        // object.
                        var x = _PlayingButtons.FirstOrDefault(playing_button => playing_button.ButtonId == button.ButtonId);
                        if (x != null)
                        {
                            //Обновляем состояние существующей кнопки
                            if (x.PlayPosition != button.PlayPosition) x.PlayPosition = button.PlayPosition;
                            if (x.State != button.State) x.State = button.State;
                            if (x.PlayDuration != button.PlayDuration) x.PlayDuration = button.PlayDuration;

                        }
                        else
                        {
                            //Добавляем новую кнопку в состояние
                            _PlayingButtons.Add(button);
                        }
                    }
                }
            }
            get { return _PlayingButtons; }
        }

        /// <summary>
        /// Позиция слайдера
        /// </summary>
        public float SliderPosition
        {
            get { return _SliderPosition; }
            set
            {
                // Exact float comparison: any difference, however small, is stored and reported.
                if (value != _SliderPosition && StateDescription == null)
                {
                    _SliderPosition = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Признак того, что плеер еще не инициализирован
        /// Изменение set'ом пропускается при установленном StateDescription.
        /// </summary>
        public bool NeedToRefresh
        {
            get { return _NeedToRefresh; }
            set
            {
                if (value != _NeedToRefresh && StateDescription == null)
                {
                    _NeedToRefresh = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsPFL
        {
            get
            {
                // Without a caller the serialized value is returned; otherwise the server is asked
                // on every read, and the cast throws if the result is null or not a bool.
                if (EvtCaller == null) return _IsPfl;
                return (bool) EvtCaller.ResultMethod(ObjectName, ObjectId, "IsPfl");
            }
            set
            {
                // Unlike the other state setters, this one ignores StateDescription and stores
                // nothing locally; it always sends SetPfl to the server.
                EvtCaller.VoidMethod(ObjectName, ObjectId, "SetPfl", value);
                OnPropertyChanged();
            }
        }

        public IEnumerable<AirDeviceInfo> AirDevices
        {
            get
            {
                // The as cast yields null when the server result is not a sequence of
                // AirDeviceInfo.
                return EvtCaller.ResultMethod(ObjectName, ObjectId, "GetAirDevice") as IEnumerable<AirDeviceInfo>;
            }
            set
            {
                EvtCaller.VoidMethod(ObjectName, ObjectId, "SetAirDevice", value);
                OnPropertyChanged();
            }
        }

        public string PFLDevice
        {
            get
            {
                return EvtCaller.ResultMethod(ObjectName, ObjectId, "GetPFLDevice") as string;
            }
            set
            {
                EvtCaller.VoidMethod(ObjectName, ObjectId, "SetPFLDevice", value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Not gated by StateDescription: the call is sent even while disconnected.
        /// </summary>
        public void SetNjmEditorMode(bool mode)
        {
            EvtCaller.VoidMethod(ObjectName, ObjectId, "SetNjmEditorMode", mode);
        }

        /// <summary>
        /// Id воспроизводимой в данный момент страницы.
        /// Изменение set'ом пропускается при установленном StateDescription.
        /// </summary>
        public string CurrentPageId
        {
            get { return _CurrentPageId; }
            set
            {
                if (value != _CurrentPageId && StateDescription == null)
                {
                    _CurrentPageId = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Доступные для выбора layouts.
        /// От изменения set'ом ничего не зависит. Весь список получается с удаленного сервера.
        /// </summary>
        public IEnumerable<ILayoutInfo> Data
        {
            get { return _Data; }
            private set
            {
                // Private and gated like the public setters, so only SetRemotePlayerState changes
                // it.
                if (!ReferenceEquals(value, _Data) && StateDescription == null)
                {
                    _Data = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Текст состояния соединения.
        /// </summary>
        public string StateDescription
        {
            get { return _StateDescription; }
            private set
            {
                // Raising the change here is what starts a state request when the value becomes
                // StateConn.
                if (_StateDescription != value)
                {
                    _StateDescription = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Creates a default caller whose first argument is the same "IPlayer" text
        /// OnPropertyChanged passes to GetRemotePlayerState.
        /// </summary>
        public NJmPlayer():this(new EvtMethodCaller("IPlayer", null))
        {
        }

        public NJmPlayer(EvtMethodCaller evt_caller)
        {
            EvtCaller = evt_caller;
            _cts = new CancellationTokenSource();
            // The polling loop starts at once and reads EvtCaller.CheckConnection, so the caller
            // must be non-null before this line.
            Task.Factory.StartNew(NotifyConnectionState, _cts.Token);
        }

        public void RefreshCurrentLayout()
        {
            // Each command below follows this guard: it does nothing without a caller or before
            // the state has been synchronized.
            if (EvtCaller == null || StateDescription != null) return;
            EvtCaller.VoidMethod(ObjectName, ObjectId, "RefreshCurrentLayout");
        }

        public void ClickButton(string button_id)
        {
            if (EvtCaller == null || StateDescription != null) return;
            EvtCaller.VoidMethod(ObjectName, ObjectId, "ClickButton", button_id);
        }

        public void Stop()
        {
            if (EvtCaller == null || StateDescription != null) return;
            EvtCaller.VoidMethod(ObjectName, ObjectId, "Stop");
        }

        public void StopDev(int dev_index)
        {
            if (EvtCaller == null || StateDescription != null) return;
            EvtCaller.VoidMethod(ObjectName, ObjectId, "StopDev", dev_index);
        }

        public void SetLayout(string layout_id)
        {
            if (EvtCaller == null || StateDescription != null) return;
            EvtCaller.VoidMethod(ObjectName, ObjectId, "SetLayout", layout_id);
        }

        public void LoadLayout(ILayout layout)
        {
            if (EvtCaller == null || StateDescription != null) return;
            EvtCaller.VoidMethod(ObjectName, ObjectId, "LoadLayout", layout);
        }

        public void SetPage(string page_id)
        {
            if (EvtCaller == null || StateDescription != null) return;
            EvtCaller.VoidMethod(ObjectName, ObjectId, "SetPage", page_id);
        }

        public void SetSliderPosition(float pos)
        {
            if (EvtCaller == null || StateDescription != null) return;
            EvtCaller.VoidMethod(ObjectName, ObjectId, "SetSliderPosition", pos);
        }

        public SjmPlayerSettings GetSjmPlayerSettings()
        {
            // Returns null when gated, and also when the server result is not a SjmPlayerSettings.
            if (EvtCaller == null || StateDescription != null) return null;
            var sjm_player_settings = EvtCaller.ResultMethod(ObjectName, ObjectId, "GetSjmPlayerSettings") as SjmPlayerSettings;
            return sjm_player_settings;
        }

        public void SetSjmPlayerSettings(SjmPlayerSettings settings)
        {
            if (EvtCaller == null || StateDescription != null) return;
            EvtCaller.VoidMethod(ObjectName, ObjectId, "SetSjmPlayerSettings", settings);
        }

        /// <summary>
        /// Устанавливаем состояние плеера, полученное от сервера
        /// </summary>
        public void SetRemotePlayerState(IPlayer player)
        {
            // StateDescription is cleared first so the setters below pass their StateDescription
            // == null gates.
            StateDescription = null;
            // A null Data from the server keeps the current list instead of wiping it.
            if (player.Data != null)
            {
                Data = player.Data;
            }
            // CurrentLayout must come before CurrentPageId: a layout change resets the page id to
            // "", and the next line then restores the received page id.
            CurrentLayout = player.CurrentLayout;
            CurrentPageId = player.CurrentPageId;
            // Merged into the existing collection by the PlayingButtons setter rather than
            // assigned.
            PlayingButtons = player.PlayingButtons;
            SliderPosition = player.SliderPosition;
            NeedToRefresh = player.NeedToRefresh;
            // This read of player.IsPFL may itself be a server call, and the assignment sends
            // SetPfl back to the server.
            IsPFL = player.IsPFL;
        }

        /// <summary>
        /// Получить состояние плеера с удаленного сервера
        /// </summary>
        private void GetRemotePlayerState(string instance_id)
        {
            EvtCaller.VoidMethod(ObjectName, ObjectId, "GetRemotePlayerState", instance_id);
        }

        /// <summary>
        /// Запуск асинхронного цикла проверки состояния сервера
        /// </summary>
        private void NotifyConnectionState()
        {
            var token = _cts.Token;
            while (!token.IsCancellationRequested)
            {
                // The state changes only on a transition: while connected after a sync it stays
                // null, a lost connection sets StateDisc, and a restored one sets StateConn, which
                // triggers a new state request.
                if (!EvtCaller.CheckConnection && StateDescription != StateDisc)
                {
                    StateDescription = StateDisc;
                }
                else if (EvtCaller.CheckConnection && StateDescription == StateDisc)
                {
                    StateDescription = StateConn;
                }
                // Sets the 500 ms polling period; a lost or restored connection is noticed within
                // about that time.
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Вызывает событие изменения свойства.
        /// </summary>
        /// <param name="property_name">Имя изменившегося свойства.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string property_name = null)
        {
            // The state request is sent before listeners are told, and since the polling loop sets
            // StateDescription, both happen on the background thread.
            if (property_name == "StateDescription" && StateDescription == StateConn)
            {
                GetRemotePlayerState("IPlayer");
            }
            // Copying the delegate first means a handler removed on another thread cannot make it
            // null between the check and the call.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(property_name));
        }
    }
}
