/*
 * Wraps an ILayoutInfo for binding and adds an InAllowedGroup flag that starts as true. If the
 * wrapped object raises PropertyChanged, the wrapper re-raises it as a change of the whole
 * LayoutInfo property, so bindings through the wrapper refresh.
 */
using System.ComponentModel;
using NJM.Model;
using BriraVik.NewDesign.Utils;

namespace BriraVik.NewDesign.Layout.ViewModels.Support
{
    public class LayoutInfoExtended : BaseNotifier
    {
        private bool _inAllowedGroup;

        public ILayoutInfo LayoutInfo { get; private set;}
        
        public bool InAllowedGroup
        {
            get { return _inAllowedGroup; }
            set
            {
                _inAllowedGroup = value;
                OnPropertyChanged("InAllowedGroup");
            }
        }
        
        public LayoutInfoExtended(ILayoutInfo layout_info)
        {
            LayoutInfo = layout_info;
            InAllowedGroup = true;

            var notifier = LayoutInfo as INotifyPropertyChanged;
            if (notifier == null)
                return;

            notifier.PropertyChanged += OnLayoutInfoPropertyChanged;
        }

        private void OnLayoutInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any inner property change, whatever its name, is reported as LayoutInfo changing.
            OnPropertyChanged("LayoutInfo");
        }
    }
}
