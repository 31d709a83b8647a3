/*
 * Contracts for a player: separate getter and setter interfaces for remote player state, a set of
 * control commands, and IPlayer, which joins those commands with the current layout, page, playing
 * buttons and devices. IPlayingButton marks its members with DataMember. IRemoteObject adds a
 * read-only state description on top of INotifyPropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NJM.Model
{
    public interface IPlayerGetter
    {
        /// <summary>
        /// The call returns void, so a caller cannot read the state from the call itself.
        /// </summary>
        void GetRemotePlayerState(string instance_id);
    }

    public interface IPlayerSetter
    {
        void SetRemotePlayerState(IPlayer player);
    }

    public interface IPlayerControl
    {
        void RefreshCurrentLayout();
        void ClickButton(string button_id);
        void Stop();
        /// <summary>
        /// StopDev picks one device by index, whereas Stop takes no argument.
        /// </summary>
        void StopDev(int dev_index);
        void SetLayout(string layout_id);
        void LoadLayout(ILayout layout);
        void SetPage(string page_id);
        /// <summary>
        /// This is the command form of the settable SliderPosition property on IPlayer.
        /// </summary>
        void SetSliderPosition(float pos);
        SjmPlayerSettings GetSjmPlayerSettings();
        void SetSjmPlayerSettings(SjmPlayerSettings settings);
    }

    /// <summary>
    /// Through IRemoteObject, IPlayer inherits INotifyPropertyChanged and StateDescription.
    /// </summary>
    public interface IPlayer : INamedUnique, IPlayerControl, IRemoteObject
    {
        IEnumerable<ILayoutInfo> Data { get; }
        
        ILayout CurrentLayout { get; set; }
        string CurrentPageId { get; set; }
        IPlayingState PlayingButtons { get; set; }
        float SliderPosition { get; set; }
        bool NeedToRefresh { get; set; }
        bool IsPFL { get; set; }
        
        IEnumerable<AirDeviceInfo> AirDevices { get; set; }
        string PFLDevice { get; set; }
        void SetNjmEditorMode(bool mode);
    }

    public interface IPlayingButton : INotifyPropertyChanged
    {
        [DataMember]
        string ButtonId { get; set; }
        [DataMember]
        float PlayPosition { get; set; }
        [DataMember]
        float PlayDuration { get; set; }
        [DataMember]
        ButtonStates State { get; set; }
    }

    public interface IRemoteObject : INotifyPropertyChanged
    {
        string StateDescription { get; }
    }



}
