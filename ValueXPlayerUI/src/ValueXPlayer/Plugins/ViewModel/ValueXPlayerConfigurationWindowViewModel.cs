/*
 * Backs a dialog that creates or edits one player configuration; all edits go to a clone, and the
 * original's values are left unchanged. On edit, it subscribes to the original for player-state
 * changes, clones it into XPlayerConfiguration and copies the values into backing fields. Each
 * bound setter validates through data annotations, writes into the copy when
 * SetPropertyAndValidate returns true, and refreshes OkCommand. Hosts and modules reject '/' and
 * '.', and the receiver host, module and variable together must not match another configuration in
 * the supplied list, so a change to one of them revalidates the other two. OK is enabled only when
 * everything validates and, for an edit, the copy differs from the original.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Solrovan;
using Solrovan.Practices.Prism.Extender;
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Practices.Prism.Extender.ViewModel;
using Microsoft.Practices.Prism.Commands;
using ValueXPlayer.Plugins.Model;
using ValueXPlayer.Plugins.Properties;

namespace ValueXPlayer.Plugins.ViewModel
{
    public class ValueXPlayerConfigurationWindowViewModel : DialogValidatableViewModelPosition, IValueXPlayerConfiguration
    {
        #region Private fields

        /// <summary>
        /// Names of the static validator methods and resource keys used in the attributes below.
        /// CustomValidation and the resource lookups find members by these strings, so each must
        /// match a member name exactly.
        /// </summary>
        private const string _validationMethod = "ValidateEvtAddress";
        
        private const string _validationRecieverWithVariable = "ValidateRecieverAddressWithVariable";

        private const string _evtAddressField = "EvtAddressValidationResult";
        
        private const string _requiredField = "RequiredField";

        /// <summary>
        /// These must equal the property names: ValidateRecieverFields reads the properties by
        /// these names through reflection, and they are also the member names attached to the
        /// duplicate-receiver error.
        /// </summary>
        private const string _recieverVariableProperty = "RecieverVariable";
        private const string _recieverModuleProperty = "RecieverModule";
        private const string _recieverHostProperty = "RecieverHost";

        /// <summary>
        /// Other configurations that the receiver triple must not duplicate; null turns that check
        /// off.
        /// </summary>
        private readonly IEnumerable<ValueXPlayerConfiguration> _configurationList;

        /// <summary>
        /// The configuration being edited, or null when creating. Its values are not written here;
        /// it supplies the live player state and the baseline for OkCommand's unchanged check.
        /// </summary>
        private readonly ValueXPlayerConfiguration _sourceConfiguration;

       /// <summary>
       /// Working copy that every accepted setter writes to. It is a new configuration with
       /// RequireElementCount 4 when creating, and a clone of the source when editing.
       /// </summary>
       public readonly ValueXPlayerConfiguration XPlayerConfiguration;

        private string _eventSender;
        private string _eventSenderHost;

        private string _scheduleName;

        private int _requireElementCount;

        private string _reciever;
        private string _recieverModule;
        private string _recieverHost;
        /// <summary>
        /// Characters that ValidateEvtAddress rejects in host and module names.
        /// </summary>
        private static char[] prohibitChar = new[] { '/', '.' };

        private string[] _reciverFieldArray;

        #endregion

        public ValueXPlayerConfigurationWindowViewModel( Solrovan.Practices.Prism.Extender.View.IDialogWindow View,
            IValueContainer rootNode, ValueXPlayerConfiguration configuration = null, IEnumerable<ValueXPlayerConfiguration> configurationList = null)
            : base(View, rootNode)
        {
             if (configuration == null)
             {
                 _configurationList = configurationList;
                 XPlayerConfiguration = new ValueXPlayerConfiguration(4);
             }
             else
             {
                 // Excludes the edited configuration by reference, so it cannot clash with itself.
                 // On this path configurationList must be non-null, because Where throws
                 // ArgumentNullException on null.
                 _configurationList = configurationList.Where(o => o != configuration).ToArray();
                 
                 _sourceConfiguration = configuration;
                 // Lets player-state changes on the original reach this view model's bindings; the
                 // subscription is removed in CloseWindow.
                 _sourceConfiguration.PropertyChanged += ValueXPlayerStateChangeHandler;

                 XPlayerConfiguration = (ValueXPlayerConfiguration) configuration.Clone();
             }

             // Seeds the backing fields from the copy directly, so the form starts with its values
             // without running any setter or validation.
             _eventSender = XPlayerConfiguration.EventSender;
             _eventSenderHost = XPlayerConfiguration.EventSenderHost;
             
             _scheduleName = XPlayerConfiguration.ScheduleName;
             _reciever = XPlayerConfiguration.RecieverVariable;
             _recieverHost = XPlayerConfiguration.RecieverHost;
             _recieverModule = XPlayerConfiguration.RecieverModule;
             _requireElementCount = XPlayerConfiguration.RequireElementCount;
        }

        #region Properties for binding

        /// <summary>
        /// Имя модуля отправителя.
        /// </summary>
        [CustomValidation(typeof(ValueXPlayerConfigurationWindowViewModel), _validationMethod)]
        [Required(ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = _requiredField)]
        public string EventSender
        {
            get { return _eventSender; }
            set
            {
                // The copy is written only when SetPropertyAndValidate returns true, but
                // RaiseCanExecuteChanged runs either way so the OK button re-checks its state.
                if (SetPropertyAndValidate(ref _eventSender, value, () => EventSender))
                    XPlayerConfiguration.EventSender = value;

                OkCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Имя хоста отправителя. Может быть NULL.
        /// </summary>
        [CustomValidation(typeof(ValueXPlayerConfigurationWindowViewModel), _validationMethod)]
        public string EventSenderHost
        {
            get { return _eventSenderHost; }
            set
            {
                if (SetPropertyAndValidate(ref _eventSenderHost, value, () => EventSenderHost))
                    XPlayerConfiguration.EventSenderHost = value;

                OkCommand.RaiseCanExecuteChanged();
            }
        }

        [Required(ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = _requiredField)]
        public string ScheduleName
        {
            get { return _scheduleName; }
            set
            {
                if (SetPropertyAndValidate(ref _scheduleName, value, () => ScheduleName))
                    XPlayerConfiguration.ScheduleName = value;

                OkCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Accepts 1 through 24 inclusive; 0 or 25, for example, produces the "Range" resource
        /// message.
        /// </summary>
        [Range(1, 24,
            ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = "Range")]
        public int RequireElementCount
        {
            get { return _requireElementCount; }
            set
            {
                if (SetPropertyAndValidate(ref _requireElementCount, value, () => RequireElementCount))
                    XPlayerConfiguration.RequireElementCount = value;

                OkCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Имя переменной приёмника.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = _requiredField)]
        [CustomValidation(typeof(ValueXPlayerConfigurationWindowViewModel), _validationRecieverWithVariable)]
        public string RecieverVariable
        {
            get { return _reciever; }
            set
            {
                // Passes the constant name instead of a lambda, matching the names that
                // ValidateRecieverFields looks up.
                if (SetPropertyAndValidate(ref _reciever, value, _recieverVariableProperty))
                    XPlayerConfiguration.RecieverVariable = value;

                // The duplicate check depends on all three receiver values, so host and module are
                // revalidated too, and an error on them can appear or clear after this field
                // changes.
                ValidateRecieverFields(_recieverVariableProperty);
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Имя модуля приёмника.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = _requiredField)]
        [CustomValidation(typeof(ValueXPlayerConfigurationWindowViewModel), _validationMethod)]
        [CustomValidation(typeof(ValueXPlayerConfigurationWindowViewModel), _validationRecieverWithVariable)]
        public string RecieverModule
        {
            get { return _recieverModule; }
            set
            {
                if (SetPropertyAndValidate(ref _recieverModule, value, _recieverModuleProperty))
                    XPlayerConfiguration.RecieverModule = value;

                ValidateRecieverFields(_recieverModuleProperty);
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Имя хоста приёмника.
        /// </summary>
        [CustomValidation(typeof(ValueXPlayerConfigurationWindowViewModel), _validationMethod)]
        [CustomValidation(typeof(ValueXPlayerConfigurationWindowViewModel), _validationRecieverWithVariable)]
        public string RecieverHost
        {
            get { return _recieverHost; }
            set
            {
                if (SetPropertyAndValidate(ref _recieverHost, value, _recieverHostProperty))
                    XPlayerConfiguration.RecieverHost = value;

                ValidateRecieverFields(_recieverHostProperty);
                OkCommand.RaiseCanExecuteChanged();
            }
        }



        #endregion

        /// <summary>
        /// Пробрасывает изменение состояния плеера из исходной конфигурации.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ValueXPlayerStateChangeHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the state property is forwarded. It keeps the same name as this view model's
            // ValueXPlayerState property, so bindings re-read that getter.
            if (e.PropertyName == ValueXPlayerConfiguration.ValueXPlayerStateProperty)
                RaisePropertyChanged(e.PropertyName);
        }


        /// <summary>
        /// Информация о состояни плеера.
        /// </summary>
        public ValueXPlayerState ValueXPlayerState
        {
            get
            {
                // Null while creating a new configuration. Otherwise it returns the original's
                // live state rather than the clone's field, which was only copied once at cloning.
                if (_sourceConfiguration == null)
                    return null;

                return _sourceConfiguration.ValueXPlayerState;
            }

        }



        /// <summary>
        /// Method to validate EvtAddress part's.
        /// </summary>
        public static ValidationResult ValidateEvtAddress(string value, ValidationContext context)
        {
            // Null passes here, leaving presence to the Required attribute; an empty string passes
            // too. For example, "Value.Server" or "a/b" fails, while "ValueServer" passes.
            if (value == null)
                return ValidationResult.Success;

            if (value.IndexOfAny(prohibitChar) > -1)
                return new ValidationResult(Resources.EvtAddressValidationResult);

            return ValidationResult.Success;
        }

        #region  Validate recieve set of properties

        private string[] ReciverFieldArray
        {
            get
            {
                // Built once; it holds the receiver property names in the order module, host,
                // variable.
                if (_reciverFieldArray == null)
                {
                    _reciverFieldArray = new string[] { _recieverModuleProperty, _recieverHostProperty, _recieverVariableProperty };
                }
                return _reciverFieldArray;
            }
        }

        private void ValidateRecieverFields(string currentProp)
        {
            // Skips the property whose setter just validated it. Each of the other two is read by
            // reflection, validated and announced, so the view refreshes its error display.
            if (string.IsNullOrEmpty(currentProp))
                return;

            var type = typeof(ValueXPlayerConfigurationWindowViewModel);
            foreach (var prop in ReciverFieldArray)
            {
                if (prop == currentProp)
                    continue;

                var value = type.GetProperty(prop).GetValue(this, null);

                ValidateProperty(value, prop);
                RaisePropertyChanged(prop);
            }
        }

        public static ValidationResult ValidateRecieverAddressWithVariable(string value, ValidationContext context)
        {
            // Ignores value and compares the view model's current host, module and variable, so
            // the result is the same whichever of the three is being validated. Strings compare
            // with ==, which is ordinal and case-sensitive, and null equals null. For example,
            // another entry with a null host, module "ValueServer" and variable "X" clashes when
            // this form holds the same three, and the error is attached to all three fields.
            var viewModel = (ValueXPlayerConfigurationWindowViewModel)context.ObjectInstance;

            if (viewModel._configurationList == null)
                return ValidationResult.Success;

           

            if (viewModel._configurationList.Any(o => o.RecieverHost == viewModel.RecieverHost && o.RecieverModule == viewModel.RecieverModule && o.RecieverVariable == viewModel.RecieverVariable))
                return new ValidationResult(Resources.RecieverAlreadyExists, viewModel.ReciverFieldArray);

            return ValidationResult.Success;
        }

        #endregion

        #region Abstract members definitions

        #region Properties

        public override DelegateCommand OkCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                if (_okCommand == null)
                {
                    _okCommand = new DelegateCommand(
                        () =>
                        {
                            // Execute closes the window with a true dialog result.
                            CloseWindow(true);
                        },
                        () =>
                        {
                            // CanExecute is false while an error is recorded or full validation
                            // fails. After that, a new configuration needs nothing more, while an
                            // edited one must differ from the original according to
                            // ValueXPlayerConfiguration.Equals.
                            if (HasError || !(Validate()))
                                return false;

                            return _sourceConfiguration == null ? true : !(_sourceConfiguration.Equals(XPlayerConfiguration));
                        });
                }

                return _okCommand;
            }

        }
        #endregion

        #region Methods

        public override void CloseWindow(bool DialogResult)
        {
            // Unsubscribing drops the original configuration's event reference to this view model
            // and stops state forwarding once the dialog closes.
            if (_sourceConfiguration != null)
                _sourceConfiguration.PropertyChanged -= ValueXPlayerStateChangeHandler;

            base.CloseWindow(DialogResult);
        }
        #endregion
        #endregion
    }
}
