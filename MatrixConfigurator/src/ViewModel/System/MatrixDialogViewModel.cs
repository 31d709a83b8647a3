/*
 * An abstract base for modal matrix dialogs that enables OK only after some property has changed
 * and no validation errors remain. The overridden RaisePropertyChanged marks the first change and
 * refreshes the OK command. The command's CanExecute runs the subclass's validation actions and
 * then checks DataErrors, the same dictionary the IDataErrorInfo indexer reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Solrovan;
using Solrovan.Practices.Prism.Extender;
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Practices.Prism.Extender.ViewModel;
using Microsoft.Practices.Prism.Commands;

namespace MatrixConfigurator.ViewModel.System
{
    public abstract class MatrixDialogViewModel : DialogViewModelPosition, IDataErrorInfo
    {
        protected bool _isChanged;
        protected Action[] _validatationMethodsGroup;

        private bool _isEnabled = true;
        protected MatrixDialogViewModel(IDialogWindow view, IValueContainer confNode)
            : base(view, confNode)
        {

        }
        /// <summary>
        /// IsEdit is the inverse of IsEnabled, and setting it raises no change notification.
        /// </summary>
        public bool IsEdit
        {
            get { return !IsEnabled; }
            set
            {
                _isEnabled = !value;
            }
        }
        
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
        
        }

        /// <summary>
        /// Only the first change raises CanExecuteChanged; later changes just notify the property.
        /// </summary>
        protected override void RaisePropertyChanged(string propertyName)
        {
            if (!_isChanged)
            {
                _isChanged = true;
                OkCommand.RaiseCanExecuteChanged();
            }
            base.RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// This returns false before any change. If DataErrors already has entries it returns false
        /// without running the validators, so those entries must be removed elsewhere. Otherwise
        /// every validator runs, and the result is true only if DataErrors is still empty.
        /// </summary>
        protected bool _canExecuteOkCommand()
        {
            if (!_isChanged)
                return _isChanged;
            if (DataErrors.Any())
                return false;
            if (_validatationMethodsGroup != null)
            {
                foreach (var validatationMethod in _validatationMethodsGroup)
                {
                    validatationMethod();
                }
            }
            return !DataErrors.Any();
        }
        public override DelegateCommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                    _okCommand = new DelegateCommand(() => this.CloseWindow(true), () => _canExecuteOkCommand());

                return _okCommand;
            }
        }

        public virtual string Error
        {
            get { return string.Empty; }
        }

        private Dictionary<string, string> _dataErrors;
        protected Dictionary<string, string> DataErrors
        {
            get
            {
                if (_dataErrors == null)
                    _dataErrors = new Dictionary<string, string>();
                return _dataErrors;
            }
        }

        /// <summary>
        /// Returns the message stored for a property name, or null when there is none, which WPF
        /// binding treats as valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                return DataErrors.ContainsKey(columnName) ? DataErrors[columnName] : null;
            }
        }
    }
}
