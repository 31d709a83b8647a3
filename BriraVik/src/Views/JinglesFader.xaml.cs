/*
 * Keeps a slider in step with the shared fader position. Each FaderPos change on
 * StoreProperties.Instance moves the slider to -1, 0 or 1 for left, center or right.
 */
using System.ComponentModel;
using System.Windows.Controls;
using NJM.Model;
using BriraVik.AnimationWork;

namespace BriraVik.Views
{
    public partial class JinglesFader : UserControl
    {
        public JinglesFader()
        {
            InitializeComponent();
            StoreProperties.Instance.PropertyChanged += InstanceOnPropertyChanged;
        }

        private void InstanceOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "FaderPos")
            {
                var fPos = StoreProperties.Instance.FaderPos;
                // Any other position value leaves the slider where it is.
                switch (fPos)
                {
                    case SjmFaderPos.SJM_FADER_POS_LEFT:
                        { slider.Value = -1.0; break; }
                    case SjmFaderPos.SJM_FADER_POS_CENTER:
                        { slider.Value = 0.0; break; }
                    case SjmFaderPos.SJM_FADER_POS_RIGHT:
                        { slider.Value = 1.0; break; }
                }
            }
        }
    }
}
