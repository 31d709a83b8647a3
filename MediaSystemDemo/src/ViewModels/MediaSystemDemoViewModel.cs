/*
 * Exports a MEF plugin that hosts three option view models, for playback, format conversion and
 * WAV recording, all built from the injected services. The NonShared policy gives each import a
 * fresh instance and so a fresh set of options. The first option is preselected, and
 * SelectedOption raises change notification when the user switches.
 */
using Contracts;
using TORBEVIA.Core;
using TORBEVIA.Media;
using Infrastructure.Plugin;
using Microsoft.Practices.Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;

namespace MediaSystemDemo.ViewModels
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [PluginExport(MediaSystemDemoProp)]
    [Export]
    public class MediaSystemDemoViewModel : PluginBase
    {
        internal const string MediaSystemDemoProp = "MediaSystemDemo";

        #region Constructors

        [ImportingConstructor]
        public MediaSystemDemoViewModel(IDebugLog debugLog, IMediaSystem mediaSystem, IEventAggregator evtAgregator)
            : base(MediaSystemDemoProp)
        {
            // All three services are required, because the options pass them on to their own
            // constructors.
            if ((debugLog == null) || (mediaSystem == null) || (evtAgregator == null))
                throw new ArgumentNullException();

            // The array order sets the order shown and which option is selected first (playback).
            Options = new IName[]
            {
                new PlayBackViewModel(debugLog, mediaSystem),
                new FormatConversionViewModel(debugLog, mediaSystem, evtAgregator),
                new WaveRecordingViewModel(mediaSystem),
            };
            _selectedOption = Options.First();
        }

        #endregion

        #region Public methods

        public IEnumerable<IName> Options { get; private set; }

        IName _selectedOption;
        public IName SelectedOption
        {
            get { return _selectedOption; }
            // Assigns through the field, so the initial selection in the constructor raises no
            // notification.
            set { SetProperty(ref _selectedOption, value, () => SelectedOption); }
        }

        #endregion
    }
}
