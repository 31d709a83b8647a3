/*
 * A dialog for choosing a remote device, a bit number from 0 to 63 and an active state of 0 or 1.
 * The constructor builds a plain view model that holds the choice lists and the initial
 * selections, then binds it as the DataContext. The caller reads the three Selected properties
 * after the dialog closes, and DialogResult tells OK from Cancel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BriraVik.Views
{
    /// <summary>
    /// Each key-value list pairs the text shown to the user with the value read back.
    /// </summary>
    public class EditRemoteDeviceViewModel
    {
        public string SelectedDevice { get; set; }

        public List<string> Devices { get; set; }

        public KeyValuePair<string, uint> SelectedBit { get; set; }

        public List<KeyValuePair<string, uint>> Bits { get; set; }

        public KeyValuePair<string, bool> SelectedState { get; set; }

        public List<KeyValuePair<string, bool>> States { get; set; }
    }

    public partial class EditRemoteDeviceWindow : Window
    {
        private readonly EditRemoteDeviceViewModel _viewModel;

        public EditRemoteDeviceWindow(string device, List<string> devices, uint? bit_number, bool active_state)
        {
            InitializeComponent();

            _viewModel = new EditRemoteDeviceViewModel();
            _viewModel.Devices = devices;
            // A device missing from the list falls back to the first entry, or to null when the
            // list is empty.
            _viewModel.SelectedDevice = devices.Contains(device) ? device : devices.FirstOrDefault();

            var bits = new List<KeyValuePair<string, uint>>();
            // Keys are the decimal text of each value, e.g. "5" for bit 5.
            for(uint i = 0; i < 64; i++)
            {
                bits.Add(new KeyValuePair<string, uint>(i.ToString(), i));
            }
            _viewModel.Bits = bits;
            // When bit_number is null nothing matches, so the default pair is selected and
            // SelectedBit reports 0.
            _viewModel.SelectedBit = _viewModel.Bits.FirstOrDefault(x => x.Value == bit_number);

            _viewModel.States = new List<KeyValuePair<string, bool>>
            {
                new KeyValuePair<string, bool>("0", false),
                new KeyValuePair<string, bool>("1", true)
            };
            _viewModel.SelectedState = _viewModel.States.FirstOrDefault(x => x.Value == active_state);

            DataContext = _viewModel;
        }

        public string SelectedDevice { get { return _viewModel.SelectedDevice; } }

        /// <summary>
        /// Returns the Value of the selected pair, so having no selection gives 0.
        /// </summary>
        public uint SelectedBit { get { return _viewModel.SelectedBit.Value; } }

        public bool SelectedState { get { return _viewModel.SelectedState.Value; } }

        private void OnButtonOkClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult works only on a window shown with ShowDialog and makes
            // ShowDialog return true.
            DialogResult = true;
            Close();
        }

        private void OnButtonCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
