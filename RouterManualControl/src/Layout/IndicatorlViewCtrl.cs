using System.Drawing;
using System.Windows.Forms;
using ControlSettings.Controls;
using D3API.Common;
using Peakmeter;
using RouterManualControl.Properties;
using Solrovan;

namespace RouterManualControl.Layout
{
    /// <summary>
    /// One indicator of a layout group: its title, its prelisten mark and a stereo peak meter
    /// (132's WPF meter in 031's WinForms host). The levels of the indicator's pin move the meter
    /// through the ballistics of the meter settings; the look comes from the indicator settings.
    /// </summary>
    public class IndicatorlViewCtrl : UserControl, ITunable
    {
        private readonly IIndicatorData indicator;
        private readonly MeterData meterData = new MeterData();
        private readonly Label TitleLabel = new Label();
        private readonly PictureBox PflPictureBox = new PictureBox();
        private readonly PeakMeterStereoElementHost MeterHost = new PeakMeterStereoElementHost();
        private readonly PeakMeterStereoControl Meter = new PeakMeterStereoControl();
        private ICommonIndicatorSettings commonSettings;

        public IndicatorlViewCtrl(int titleHeight, IIndicatorData indicatorData, IIndicatorGroupSettings groupSettings)
        {
            indicator = indicatorData;

            // The indicator's own font and colour, or the group's unless it overrides them.
            IIndicatorGroupSettings look = indicator.IndicatorSettings.OverrideCmnSettings ? indicator.IndicatorSettings : groupSettings;
            TitleLabel.Text = indicator.UserName;
            TitleLabel.Font = FontChecker.GetFontWithCheckForSize(look.TextFont, titleHeight);
            TitleLabel.ForeColor = look.TextColor;
            TitleLabel.TextAlign = ContentAlignment.MiddleCenter;
            TitleLabel.Dock = DockStyle.Top;
            TitleLabel.Height = titleHeight;

            PflPictureBox.Image = Resources.pfl_off;
            PflPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            PflPictureBox.Dock = DockStyle.Bottom;
            PflPictureBox.Height = 18;

            MeterHost.Dock = DockStyle.Fill;
            MeterHost.Child = Meter;

            Controls.Add(MeterHost);
            Controls.Add(TitleLabel);
            Controls.Add(PflPictureBox);

            indicator.OnUpdateValuesEvent += OnUpdateValues;
            indicator.OnUpdatePflEvent += OnUpdatePfl;
        }

        /// <summary>
        /// The common indicator settings of the matrix: the meter's look and its ballistics.
        /// </summary>
        public object TunableSettings
        {
            get { return commonSettings; }
            set
            {
                commonSettings = value as ICommonIndicatorSettings;
                if (commonSettings == null)
                    return;

                MeterHost.TunableSettings = commonSettings.IndicatorLayoutSettings.Settings;
                meterData.SetParams((MeterDataSettings)commonSettings.IndicatorMeterSettings.Settings);
            }
        }

        /// <summary>
        /// New peak levels of the pin (dBFS, left and right) move the bars and the peak marks.
        /// </summary>
        private void OnUpdateValues(object result)
        {
            IMeterItem item = indicator.MeterItem;
            if (item == null)
                return;

            meterData.NewPeaks(item.P0, item.P1);
            Meter.SetLevel(0, meterData.LeftChannel.Bar, meterData.LeftChannel.Peak);
            Meter.SetLevel(1, meterData.RightChannel.Bar, meterData.RightChannel.Peak);
        }

        private void OnUpdatePfl(bool active)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new UpdatePflEvent(OnUpdatePfl), active);
                return;
            }
            PflPictureBox.Image = active ? Resources.pfl_on : Resources.pfl_off;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                indicator.OnUpdateValuesEvent -= OnUpdateValues;
                indicator.OnUpdatePflEvent -= OnUpdatePfl;
            }
            base.Dispose(disposing);
        }
    }
}
