/*
 * View model for a dialog that edits one device pin. Each property reads and writes straight
 * through to the wrapped DevicePin model, raises change notifications, and keeps DataErrors keyed
 * by the property's name constant. After each setter runs, OkCommand's can-execute state is
 * re-queried. Number is checked before it is stored, so a rejected number never reaches the model.
 * The other validated settings are stored first and checked afterwards, so an out-of-range value
 * stays in the model and is only flagged. OkCommand closes the dialog with a true result.
 */
using InputType = MatrixTypes.InputType;
using System;
using System.Collections.Generic;
using System.Linq;
using Solrovan.Helpers;
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Practices.Prism.Extender.ViewModel;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using MatrixConfigurator.Model;
using MatrixConfigurator.Helper;
using MatrixConfigurator.ViewModel.System;
using Solrovan;

namespace MatrixConfigurator.ViewModel
{
    public class DevicePinViewModel : MatrixDialogViewModel, IDevicePin
    {
        /// <summary>
        /// The model pin that every property reads and writes. Parent and DeviceId are also read
        /// from it.
        /// </summary>
        private readonly DevicePin _devicePin;
        // Type and number of the pin when the dialog opened: on edit the dialog works on a clone,
        // and the pin it was cloned from still holds them under Parent.
        private readonly InputType _startType;
        private readonly int _startNumber;

        public DevicePinViewModel(IDialogWindow view, DevicePin devicePin, IValueContainer confNode)
            : base(view, confNode)
        {
            if (devicePin == null) throw new ArgumentNullException("matrixPin is not be a null");
            _devicePin = devicePin;
            _startType = devicePin.Type;
            _startNumber = devicePin.Number;
            // Places the DetectOffTime and DetectTreshold validators in the base class's group
            // field. The ClipDetect validators are not in this group and run only from their own
            // setters.
            _validatationMethodsGroup = new Action[]
            {
                ValidateDetectOffTime,
                ValidateDetectTreshold
              
            };
             
        }

        public DevicePin DevicePin
        {
            get { return _devicePin; }
        }
        public string DeviceId
        {
            get { return _devicePin.DeviceId; }
        }

        /// <summary>
        /// Returns true only when the value is accepted. Each branch also updates the DataErrors
        /// entry for Number, setting an error or removing it.
        /// </summary>
        private bool ValidateNumber(int value)
        {
            bool validate = false;
            // Allowed numbers are 1 to 24 inclusive. A number is also rejected when any other pin of the
            // same Type under Parent already uses it, so 3 may be shared by pins of different
            // types but not by two of one type. On edit, the pin the dialog's clone was made from
            // is not another pin.
            if (value < 1 || value > 24) DataErrors[ConstantLibrary.NumberProperty] = string.Format(Properties.Resources.RangeErrorFormat, 1, 24);
            else if (Parent.Pins.Any(o => o.Type == Type && o.Number == value && !(IsEdit && o.Type == _startType && o.Number == _startNumber))) DataErrors[ConstantLibrary.NumberProperty] = string.Format(Properties.Resources.AllreadyExistsErrorFormat, Type.GetDescription<LocalizedDescriptionAttribute>());
            else
            {
                validate = true;
                DataErrors.Remove(ConstantLibrary.NumberProperty);
            }
            return validate;
        }
        public int Number
        {
            get { return _devicePin.Number; }
            set
            {
                // A rejected value, for example 25 or 0, leaves the model's old number in place
                // and raises no change notification. The error entry written by ValidateNumber
                // still shows in the view.
                if (ValidateNumber(value))
                {
                    _devicePin.Number = value;
                    RaisePropertyChanged(ConstantLibrary.NumberProperty);
                    RaisePropertyChanged(ConstantLibrary.DeviceIdProperty);
                }
                // This runs whether or not the number was accepted, because DataErrors may have
                // changed either way.
                OkCommand.RaiseCanExecuteChanged();
            }   
        }

        public AxiaNode Parent
        {
            get { return _devicePin.Parent; }
        }


        private Dictionary<InputType, string> _inputTypeSource;
        /// <summary>
        /// Built lazily on first read and then kept for the life of the view model. It maps every
        /// InputType value to its localized description for display.
        /// </summary>
        public Dictionary<InputType, string> InputTypeSource
        {
            get
            {
                if (_inputTypeSource == null)
                    _inputTypeSource = Enum.GetValues(typeof(InputType)).Cast<InputType>().ToDictionary(o => o, o => o.GetDescription<LocalizedDescriptionAttribute>());
                return _inputTypeSource;
            }
        }

        public InputType Type
        {
            get { return _devicePin.Type; }
            set
            {
                // DeviceId and Title read from the model pin, so changing Type must notify bindings
                // on them as well.
                if (_devicePin.Type != value)
                {
                    _devicePin.Type = value;
                    RaisePropertyChanged(ConstantLibrary.DeviceIdProperty);
                    RaisePropertyChanged(() => Title);
                }                
            }
        }

        public string Title
        {
            // Follows Type, which is why the Type setter raises a change for Title.
            get { return string.Format(Properties.Resources.TitleFormat, Type.GetDescription<LocalizedDescriptionAttribute>()); }
        }

        /// <summary>
        /// A value of 0 or less is an error. For example, 0.5 passes and 0 fails.
        /// </summary>
        private void ValidateDetectOffTime()
        {
            if (DetectOffTime <= 0) DataErrors[ConstantLibrary.DetectOffTimeProperty] = Properties.Resources.ValueShouldGreaterThenZero;
            else  DataErrors.Remove(ConstantLibrary.DetectOffTimeProperty);
        }

        public double DetectOffTime
        {
            get { return _devicePin.DetectOffTime; }
            set
            {
                // Setting the current value again is ignored, so no notification or validation
                // runs.
                if (_devicePin.DetectOffTime != value)
                {
                    _devicePin.DetectOffTime = value;
                    RaisePropertyChanged(ConstantLibrary.DetectOffTimeProperty);
                    ValidateDetectOffTime();
                    OkCommand.RaiseCanExecuteChanged();
                }
                  
            }
        }

        private void ValidateDetectTreshold()
        {
            // Inclusive range from -144 to 0. For example, -144 and 0 pass, while -150 and 0.1
            // fail.
            if (DetectTreshold < -144 || DetectTreshold > 0) DataErrors[ConstantLibrary.DetectTresholdProperty] = string.Format(Properties.Resources.RangeErrorFormat, -144, 0);
            else DataErrors.Remove(ConstantLibrary.DetectTresholdProperty);
        }

        public double DetectTreshold
        {
            get { return _devicePin.DetectTreshold; }
            set
            {
                if (_devicePin.DetectTreshold != value)
                {
                    _devicePin.DetectTreshold = value;
                    RaisePropertyChanged(ConstantLibrary.DetectTresholdProperty);
                    ValidateDetectTreshold();
                    OkCommand.RaiseCanExecuteChanged();
                }

            }
        }

        /// <summary>
        /// Reads the model directly rather than the property. The inclusive range is 0 to 30, so 30
        /// passes and 31 fails.
        /// </summary>
        private void ValidateClipDetectOffTime()
        {
            if (_devicePin.ClipDetectOffTime < 0 || _devicePin.ClipDetectOffTime > 30) DataErrors[ConstantLibrary.ClipDetectOffTimeProperty] = string.Format(Properties.Resources.RangeErrorFormat, 0, 30);
            else DataErrors.Remove(ConstantLibrary.ClipDetectOffTimeProperty);
        }

        public double ClipDetectOffTime
        {
            get { return _devicePin.ClipDetectOffTime; }
            set
            {
                // An early return replaces the enclosing if used by the other setters. The effect
                // is the same: an unchanged value does nothing.
                if (_devicePin.ClipDetectOffTime == value) return;
                _devicePin.ClipDetectOffTime = value;
                RaisePropertyChanged(ConstantLibrary.ClipDetectOffTimeProperty);
                ValidateClipDetectOffTime();
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        private void ValidateClipDetectThreshold()
        {
            // Inclusive range from -100 to 0. For example, -100 passes and -101 fails.
            if (_devicePin.ClipDetectThreshold < -100 || _devicePin.ClipDetectThreshold > 0) DataErrors[ConstantLibrary.ClipDetectThresholdProperty] = string.Format(Properties.Resources.RangeErrorFormat, -100, 0);
            else DataErrors.Remove(ConstantLibrary.ClipDetectThresholdProperty);
        }

        public double ClipDetectThreshold
        {
            get { return _devicePin.ClipDetectThreshold; }
            set
            {
                if (_devicePin.ClipDetectThreshold == value) return;
                _devicePin.ClipDetectThreshold = value;
                RaisePropertyChanged(ConstantLibrary.ClipDetectThresholdProperty);
                ValidateClipDetectThreshold();
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// This setter has no validation. It only stores the value, notifies, and refreshes
        /// OkCommand.
        /// </summary>
        public bool ClearDisabledMeters
        {
            get { return _devicePin.ClearDisabledMeters; }
            set
            {
                if (_devicePin.ClearDisabledMeters != value)
                {
                    _devicePin.ClearDisabledMeters = value;
                    RaisePropertyChanged(ConstantLibrary.ClearDisabledMetersProperty);
                    OkCommand.RaiseCanExecuteChanged();
                }

            }
        }

        /// <summary>
        /// Created once on first read. Later reads return the same command, so
        /// RaiseCanExecuteChanged reaches the instance the view is bound to.
        /// </summary>
        public override DelegateCommand OkCommand
        {
            get
            {
                if (_okCommand == null) _okCommand = new DelegateCommand(() => CloseWindow(true), () =>
                {
                    // The Number setter never stores 0, so Number can only be 0 if the pin held 0
                    // when the dialog opened. Until a valid number is entered, OK stays disabled
                    // without consulting the base predicate.
                    if(Number == 0) return false;
                    return _canExecuteOkCommand();
                });
                return _okCommand;
            }            
        }
    }
}
