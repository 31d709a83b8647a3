/*
 * Runs a test player on an event bus. Main builds an event caller, subscribes it, routes the
 * player's property and collection changes to it, registers data-contract types and sends one
 * sample change by hand. Incoming events reach OnEvent, which passes them to the caller with
 * Locator so that a target name selects the object that serves the call. SJMPlayer holds the
 * player's state and raises extended change events tagged with the IPlayer name, and
 * SJMPlayingState converts its own collection changes into the extended form before raising them.
 * OnEvent and Locator read the fields that Main sets, so Main must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrovan.Events;
using Solrovan.Plugins;
using NJM.Model;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using NJM;

namespace TestEventManager
{
    public class Program
    {

        EvtMethodCaller EvtCaller;
        /// <summary>
        /// Locator returns this field, and it is null until Main creates the player, so a call that
        /// arrives between Subscribe and that assignment resolves to null.
        /// </summary>
        IPlayer Player;

        public static void Main()
        {
            // AppSettings gives null for a missing key, and that null is passed unchanged to
            // AppComposer.
            string CFG_PATH = System.Configuration.ConfigurationManager.AppSettings["CFG_PATH"];
            // A failure at any setup step is printed, and the console then still waits at
            // ReadLine.
            try
            {

                Configurator.AppComposer ac = new Configurator.AppComposer(CFG_PATH);
                Program Program = new Program();
                ac.Run(Program);
                Program.EvtCaller = new EvtMethodCaller("SJMEMC", null);
                // The handler is attached before Subscribe, so it is already in place when the
                // subscription starts delivering events.
                Program.EvtCaller.ExtEvtHandler += Program.OnEvent;
                Program.EvtCaller.Subscribe("evt_method_protocol", null, EvtAddress.GetEvtAddress("D3_Host", "NjmPlayer"), null);

                Program.Player = new SJMPlayer(Program.EvtCaller);
                // The player's changes, in the extended form that names it, go out to the bus.
                Program.Player.PropertyChanged += Program.EvtCaller.OnPropertyChanged;
                // This is wired on its own because SJMPlayingState raises its own collection
                // changes. If PlayingButtons is later replaced, this handler stays on the old
                // collection.
                Program.Player.PlayingButtons.CollectionChanged += Program.EvtCaller.OnCollectionChanged;

                // Every type that can appear in a message below is registered here, before the
                // first send.
                Program.EvtCaller.AddKnownType(typeof(SJMPlayer));
                Program.EvtCaller.AddKnownType(typeof(SJMPlayingState));
                Program.EvtCaller.AddKnownType(typeof(SJMPlayingButton));
                Program.EvtCaller.AddKnownType(typeof(CommonJmLayout));
                Program.EvtCaller.AddKnownType(typeof(CommonJmPage));
                Program.EvtCaller.AddKnownType(typeof(CommonJmButton));
                Program.EvtCaller.AddKnownType(typeof(NamedUnique));

                List<INamedUnique> data = new List<INamedUnique>(); ;
                data.Add(new NamedUnique("2", "sds")); data.Add(new NamedUnique("1", "dsad"));

                // The closed generic list type is registered separately from NamedUnique, because
                // the sample value is sent as the list itself.
                Program.EvtCaller.AddKnownType(typeof(List<INamedUnique>));

                PropertyChangedExtendedEventArgs PropertyChanged_args = new PropertyChangedExtendedEventArgs("Data", "OBJID_SJM", data);
               
                // The change is raised directly with a null sender, so it does not pass through
                // any player. It carries the two-item list as the new value of "Data".
                Program.EvtCaller.OnPropertyChanged(null, PropertyChanged_args);
              
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
            }
            // This blocks Main so the process and its subscription stay alive until Enter is
            // pressed.
            System.Console.ReadLine();
        }



        /// <summary>
        /// The incoming event goes to DoCall, which uses Locator to turn names into targets. The
        /// handler returns null, so it gives no reply event of its own.
        /// </summary>
        IEvent OnEvent(IEvent incoming)
        {

            EvtCaller.DoCall(incoming, Locator);

            return null;
        }

        /// <summary>
        /// Maps an interface name, or the player's object id that the NJM manager calls, to the object that
        /// serves calls for it; any other name gives null.
        /// </summary>
        public object Locator(string s)
        {
            // Matching is an exact, case-sensitive string comparison, and a null name falls
            // through to null.
            switch (s)
            {
                case nameof(IPlayer):
                case ConstName.OBJID_SJM:
                    return Player;
                 
                case nameof(NJM.Model.IManager):
                    return this;

            }

            return null;
        }
    }




    /// <summary>
    /// The contract name is the interface name, the same name the change events carry as their
    /// instance. StateDescription has no DataMember, so it is not serialized.
    /// </summary>
    [DataContract(Namespace = "solrovan.ru/factorylib", Name = nameof(IPlayer))]
    class SJMPlayer : IPlayer
    {
        [DataMember] public string Id { get; set; }
        [DataMember] public string Title { get; set; }
        public string StateDescription { get; private set; }
        /// <summary>
        /// This stays null until GetReadyLayouts fills it. The private setter raises no change
        /// event.
        /// </summary>
        [DataMember] public IEnumerable<ILayoutInfo> Data { get; private set; }
        [DataMember] public float SliderPosition { get; set; }
        [DataMember] public bool NeedToRefresh { get; set; }
        [DataMember] public bool IsPFL { get; set; }
        [DataMember] public IEnumerable<AirDeviceInfo> AirDevices { get; set; }
        [DataMember] public string PFLDevice { get; set; }

        public void SetNjmEditorMode(bool mode)
        {
        }

        [DataMember(Name = nameof(CurrentLayout))]
        private ILayout _CurrentLayout;
        public ILayout CurrentLayout
        {
            get { return this._CurrentLayout; }
            set
            {
                // The field is written first and the event is raised after it, so a handler that
                // reads CurrentLayout sees the new value.
                if (value != this._CurrentLayout)
                {
                    this._CurrentLayout = value;
                    this.OnPropertyChanged(value);
                }
            }
        }


        [DataMember(Name = nameof(PlayingButtons))]
        private IPlayingState _PlayingButtons;
        public IPlayingState PlayingButtons
        {
            get { return this._PlayingButtons; }
            set
            {
                // The event is raised before the field is written, so a handler that reads
                // PlayingButtons still sees the old collection and gets the new one only from the
                // event args.
                if (value != this._PlayingButtons)
                {
                    this.OnPropertyChanged(value);
                }
                this._PlayingButtons = value;
            }
        }


        [DataMember(Name = nameof(CurrentPageId))]
        private string _CurrentPageId;
        public string CurrentPageId
        {
            get { return this._CurrentPageId; }
            set
            {
                if (value != this._CurrentPageId)
                {
                    // As with PlayingButtons, the event comes before the assignment. Setting the
                    // same id again raises nothing.
                    this.OnPropertyChanged(value);
                }
                this._CurrentPageId = value;
            }
        }

        readonly EvtMethodCaller EvtCaller;
        public SJMPlayer(EvtMethodCaller evt_caller)
        {
            // The field is assigned directly, so construction raises no change event.
            this._PlayingButtons = new SJMPlayingState();
            this.EvtCaller = evt_caller;
        }

        #region INotifyPropertyChanged interface

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(object new_value, [System.Runtime.CompilerServices.CallerMemberName] string property_name = null)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            // CallerMemberName supplies the calling property's name, for example "CurrentPageId"
            // from its setter, and "IPlayer" is passed as the instance, which is a name Locator
            // maps back to Player.
            if (handler != null) handler(this, new PropertyChangedExtendedEventArgs(property_name, nameof(IPlayer), new_value));
        }
        #endregion

        #region IPlayerControl interface
        public void RefreshCurrentLayout()
        {
        }

        public void ClickButton(string button_id)
        {
            // Adding to the collection fires SJMPlayingState.OnCollectionChanged, which sends the
            // extended change to the caller wired in Main.
            PlayingButtons.Add(new SJMPlayingButton() { ButtonId = button_id, PlayPosition = 5234 });
        }

        public void Stop()
        {
        }

        public void StopDev(int dev_index)
        {
        }

        public void SetLayout(string layout_id)
        {


            // Data must already be filled by GetReadyLayouts, because FirstOrDefault throws on a
            // null source. With the sample data, "2" finds "Layout 2".
            INamedUnique currentLayout = this.Data.FirstOrDefault(layout => layout.Id == layout_id);

            
            // If no Id matches, or the match is not an ILayout, CurrentLayout is left unchanged.
            if(currentLayout is ILayout)
            {
                this.CurrentLayout = currentLayout as ILayout;
            }
           
        }

        public void LoadLayout(ILayout layout)
        {
            throw new NotSupportedException();

        }

        public void SetPage(string page_id)
        {
            // This goes through the property so that a new id raises the change event.
            CurrentPageId = page_id;
        }

        public void SetSliderPosition(float pos)
        {
        }

        public SjmPlayerSettings GetSjmPlayerSettings()
        {
            throw new NotSupportedException();
        }

        public void SetSjmPlayerSettings(SjmPlayerSettings settings)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region IPlayerGetter interface
        public void GetReadyLayouts()
        {

            LayoutInfo firstLayout = new LayoutInfo();
            firstLayout.Id = "1";
            firstLayout.Title = "Layout 1";

            LayoutInfo secondLayout = new LayoutInfo();
            secondLayout.Id = "2";
            secondLayout.Title = "Layout 2";

            List<LayoutInfo> layouts = new List<LayoutInfo>();

            layouts.Add(firstLayout);
            layouts.Add(secondLayout);

            // Each call replaces the whole set with two new entries, Ids "1" and "2".
            this.Data = layouts;
        }

        public void GetRemotePlayerState(string instance_id)
        {
            // The whole player is sent as the only argument to SetRemotePlayerState for the given
            // instance.
            EvtCaller.VoidMethod("NOTIFY", instance_id, "SetRemotePlayerState", new object[] { this });
        }
        #endregion
    }



    /// <summary>
    /// Each setter stores the value and then raises a plain PropertyChangedEventArgs, and only when
    /// the value actually differs.
    /// </summary>
    [DataContract(Namespace = "solrovan.ru/factorylib", Name = nameof(IPlayingButton))]
    public class SJMPlayingButton : IPlayingButton, INotifyPropertyChanged
    {
        [DataMember(Name = nameof(ButtonId))]
        private string _ButtonId;
        public string ButtonId
        {
            get { return this._ButtonId; }
            set
            {
                if (value != this._ButtonId)
                {
                    this._ButtonId = value;
                    this.OnPropertyChanged();
                }
            }
        }


        [DataMember(Name = nameof(PlayPosition))]
        private float _PlayPosition;
        public float PlayPosition
        {
            get { return this._PlayPosition; }
            set
            {
                if (value != this._PlayPosition)
                {
                    this._PlayPosition = value;
                    this.OnPropertyChanged();
                }
            }
        }


        [DataMember(Name = nameof(State))]
        private ButtonStates _State;
        public ButtonStates State
        {
            get { return this._State; }
            set
            {
                if (value != this._State)
                {
                    this._State = value;
                    this.OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// This is neither a data member nor observed, so it is not serialized and its changes
        /// raise no event.
        /// </summary>
        public float PlayDuration { get; set; }

        #region INotifyPropertyChanged interface

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string property_name = null)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(property_name));
        }
        #endregion
    }




    [CollectionDataContract(Namespace = "solrovan.ru/factorylib", Name = nameof(IPlayingState))]
    class SJMPlayingState : ObservableCollection<IPlayingButton>, IPlayingState
    {
        string Instance = nameof(IPlayer);
        string PropertyName = nameof(IPlayer.PlayingButtons);
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {                      
            // The plain args are rewrapped in extended form naming IPlayer.PlayingButtons, using a
            // new caller built each time.
            var notify_collection_changed_extended_event_args = new EvtMethodCaller().TranslateToCollectionChangedExtended(e,Instance, PropertyName);

            // Subscribers of CollectionChanged receive the translated args, not the original ones.
            base.OnCollectionChanged(notify_collection_changed_extended_event_args);

             }


    }


}
