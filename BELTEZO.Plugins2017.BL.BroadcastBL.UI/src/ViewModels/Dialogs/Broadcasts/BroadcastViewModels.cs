using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BELTEZO.Plugins2017.BL.BroadcastBL.Model;
using BELTEZO.Plugins2017.BL.BroadcastBL.Model.Models;
using D23API.Base;
using D23API.Broadcasts.Models;
using WpfUtils.Notifiers;
using WpfUtils.Windows.BaseViewModels;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.UI.ViewModels.Dialogs.Broadcasts
{
    /// <summary>
    /// The programmes of a network (all networks: null) as the model manager gives them: new ones
    /// are added, the chosen one is deleted (kept as deleted in the table) and Save writes the changes.
    /// A programme still placed in the grid, a template or a release is not deleted.
    /// </summary>
    public class BroadcastBrowserViewModel : BaseWindowViewModel
    {
        readonly int? _networkId;
        readonly List<IBroadcast> _deleted = new List<IBroadcast>();
        Broadcast _selected;

        public BroadcastBrowserViewModel() : this(null) { }

        public BroadcastBrowserViewModel(int? network_id)
        {
            _networkId = network_id;
            Broadcasts = new ObservableCollection<Broadcast>((AppModel.BroadcastModelManager?.GetBroadcasts(network_id, false) ?? Enumerable.Empty<IBroadcast>()).OfType<Broadcast>());
            AddCommand = new RelayCommand(() => Add());
            DeleteCommand = new RelayCommand(() => Delete(), () => Selected != null);
            SaveCommand = new RelayCommand(() => Save());
        }

        public override string WindowTitle { get; set; } = "Programmes";

        public ObservableCollection<Broadcast> Broadcasts { get; private set; }

        public Broadcast Selected
        {
            get { return _selected; }
            set { _selected = value; OnPropertyChanged(); }
        }

        public ICommand AddCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }
        public ICommand SaveCommand { get; private set; }

        public void Add()
        {
            var broadcast = new Broadcast { Name = "New programme", NetworkId = _networkId, DurationDefault = TimeSpan.FromHours(1) };
            broadcast.SetModelState(ModelStateEnum.New, true);
            Broadcasts.Add(broadcast);
            Selected = broadcast;
        }

        public void Delete()
        {
            Broadcast broadcast = Selected;
            if (broadcast.ModelState != ModelStateEnum.New)
            {
                if (AppModel.BroadcastModelManager.CheckBroadcastIsUsing(broadcast.Id))
                {
                    MessageBox.Show("The programme \"" + broadcast.Name + "\" is placed in the grid and is kept.", WindowTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                broadcast.SetModelState(ModelStateEnum.Deleted, true);
                _deleted.Add(broadcast);
            }
            Broadcasts.Remove(broadcast);
        }

        /// <summary>Writes the new, changed and deleted programmes; false when the database refused them.</summary>
        public bool Save()
        {
            foreach (Broadcast broadcast in Broadcasts.Where(b => b.ModelState != ModelStateEnum.New && b.ModelState != ModelStateEnum.Actual && b.ModelState != ModelStateEnum.DataReceived))
                broadcast.SetModelState(ModelStateEnum.Modified, true);
            var changes = Broadcasts.Where(b => b.ModelState == ModelStateEnum.New || b.ModelState == ModelStateEnum.Modified).Cast<IBroadcast>().Concat(_deleted).ToList();
            if (changes.Count == 0)
                return true;
            if (!AppModel.BroadcastModelManager.UpdateBroadcasts(changes))
                return false;
            _deleted.Clear();
            AppModel.BroadcastModelManager.FireDataChanged();
            return true;
        }
    }

    /// <summary>Picks one programme of the list; the one given is chosen first.</summary>
    public class BroadcastSelectorViewModel : BaseWindowViewModel
    {
        public BroadcastSelectorViewModel(IEnumerable<IBroadcast> items, TimeSpan duration, Broadcast selected)
        {
            Broadcasts = items.Where(b => (b as Broadcast)?.Deleted != 1 || b == selected).ToList();
            Duration = duration;
            SelectedBroadcast = selected;
        }

        public override string WindowTitle { get; set; } = "Select a programme";

        public List<IBroadcast> Broadcasts { get; private set; }

        /// <summary>The length of the place the programme is chosen for (zero: any).</summary>
        public TimeSpan Duration { get; private set; }

        public IBroadcast SelectedBroadcast { get; set; }
    }
}

namespace BELTEZO.Plugins2017.BL.BroadcastBL.UI.ViewModels
{
    using BELTEZO.Plugins2017.BL.BroadcastBL.UI.ViewModels.Dialogs.Broadcasts;

    /// <summary>The broadcast plug-in's page: the programmes of all networks.</summary>
    public class MainPluginViewModel : BroadcastBrowserViewModel
    {
    }
}
