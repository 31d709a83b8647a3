/*
 * View model for a dialog that creates or edits one AxiaNode against a list of existing nodes. The
 * Id, Ip and PeekMeterOffset setters each run a validator that records or clears an error in
 * DataErrors under that property's name; only a valid value is written to the wrapped node, and
 * every call re-evaluates OkCommand. Login and Password are stored without checks. OK then needs a
 * non-blank Ip and Id plus the inherited _canExecuteOkCommand predicate, and closing through it
 * returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MatrixConfigurator.Model;
using Solrovan;
using Solrovan.Practices.Prism.Extender.View;
using Microsoft.Practices.Prism.Commands;
using MatrixConfigurator.ViewModel.System;

namespace MatrixConfigurator.ViewModel
{
    public class AxiaNodeViewModel : MatrixDialogViewModel, IAxiaNode
    {
        private const string _ipRegExpPattern = @"^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$";

        private readonly AxiaNode _axiaNode;
        private readonly IList<AxiaNode> _nodesList;
        /// <summary>
        /// Ip as it was when the dialog opened, so an edited node may keep its own address in
        /// ValidateIPProperty.
        /// </summary>
        private readonly string _startIp;

        /// <summary>
        /// Wraps a fresh AxiaNode, which gives the new-node case.
        /// </summary>
        public AxiaNodeViewModel(IDialogWindow view, IList<AxiaNode> nodesList, IValueContainer confNode)
            : this(view, new AxiaNode(), nodesList, confNode)
        {
        }
        public AxiaNodeViewModel(IDialogWindow view, AxiaNode axiaNode, IList<AxiaNode> nodesList, IValueContainer confNode)
            : base(view, confNode)
        {
            // The null check comes before axiaNode.Ip is read for _startIp.
            if (axiaNode == null)
                throw new ArgumentNullException("axiaNode must not be a null");
            _axiaNode = axiaNode;
            _startIp = axiaNode.Ip;
            if (nodesList == null)
                throw new ArgumentNullException("nodesList must not be a null");
            _nodesList = nodesList;
        }

        public AxiaNode AxiaNode
        {
            get
            {
                return _axiaNode;
            }
        }

        #region .IAxiaNode

        /// <summary>
        /// "[^\w]+" matches any non-word character, so "node_1" passes and "node-1" or "my node"
        /// fails. The duplicate check runs only when not editing, so on edit the Id is never
        /// compared with other nodes.
        /// </summary>
        private bool ValidateIDProperty(string value)
        {
            bool result = false;
            // Checks run in order and stop at the first failure, so one error message at most is
            // stored per call.
            if (string.IsNullOrEmpty(value))
                DataErrors[ConstantLibrary.IdProperty] = Properties.Resources.RequiredError;
            else if (Regex.IsMatch(value, @"[^\w]+"))
                DataErrors[ConstantLibrary.IdProperty] = Properties.Resources.ProhibitedCharacters;
            else if (!IsEdit && _nodesList.Where(o => o.Id == value).Any())
                DataErrors[ConstantLibrary.IdProperty] = string.Format(Properties.Resources.AllreadyExistsErrorFormat, Properties.Resources.Node);
            else
            {
                result = true;
                DataErrors.Remove(ConstantLibrary.IdProperty);
            }
            return result;
        }
        public string Id
        {
            get { return _axiaNode.Id; }
            set
            {
                // Invalid input is not stored; the model keeps the last valid Id while the error
                // shows.
                if (ValidateIDProperty(value))
                {
                    _axiaNode.Id = value;
                    RaisePropertyChanged(ConstantLibrary.IdProperty);
                }
                // Runs even when the value is rejected, so the OK button reflects the new error.
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        private bool ValidateIPProperty(string value)
        {
            bool result = false;
            if (string.IsNullOrEmpty(value))
                DataErrors[ConstantLibrary.IpProperty] = Properties.Resources.RequiredError;
            else if (!Regex.IsMatch(value, _ipRegExpPattern))
                DataErrors[ConstantLibrary.IpProperty] = Properties.Resources.InvalidIP;
            // On edit the dialog works on a clone, and the node it was made from keeps the
            // address the dialog opened with, which is therefore no clash.
            else if (!(IsEdit && value == _startIp) && _nodesList.Any(o => o.Ip == value))
                DataErrors[ConstantLibrary.IpProperty] = string.Format(Properties.Resources.AllreadyExistsErrorFormat, Properties.Resources.Node);
            else
            {
                result = true;
                DataErrors.Remove(ConstantLibrary.IpProperty);
            }
            return result;
        }

        public string Ip
        {
            get
            {
                return _axiaNode.Ip;
            }
            set
            {
               // As with Id, a rejected address leaves the model's last valid Ip in place.
               if(ValidateIPProperty(value))
                {
                    _axiaNode.Ip = value;
                    RaisePropertyChanged(ConstantLibrary.IpProperty);
                }
               OkCommand.RaiseCanExecuteChanged();
            }
        }

        public string Login
        {
            get
            {
                return _axiaNode.Login;
            }
            set
            {
                // No validation; assigning the same value raises no event and leaves OK untouched.
                if (_axiaNode.Login != value)
                {
                    _axiaNode.Login = value;
                    RaisePropertyChanged(ConstantLibrary.LoginProperty);
                    OkCommand.RaiseCanExecuteChanged();
                }
            }
        }
        public string Password
        {
            get
            {
                return _axiaNode.Password;
            }
            set
            {
                if (_axiaNode.Password != value)
                {
                    _axiaNode.Password = value;
                    RaisePropertyChanged(ConstantLibrary.PasswordProperty);
                    OkCommand.RaiseCanExecuteChanged();
                }
            }
        }
        private bool ValidatePeekMeterOffset(double value)
        {
            bool result;
            // Both limits are inclusive: -100 and 100 pass, -100.1 fails. NaN also passes, since
            // both comparisons are false.
            if (!(value < -100.0) && !(value > 100.0))
            {

                DataErrors.Remove(ConstantLibrary.PeekMeterOffsetProperty);
                result = true;
            }
            else
            {
                // The message is built from the same -100 and 100 limits the check above uses.
                DataErrors[ConstantLibrary.PeekMeterOffsetProperty] =
                  string.Format(MatrixConfigurator.Properties.Resources.RangeErrorFormat, -100.0, 100.0);
                result = false;
            }
            return result;

        }
        public double PeekMeterOffset
        {
            get
            {
                return _axiaNode.PeekMeterOffset;
            }
            set
            {
                if(ValidatePeekMeterOffset(value))
                {
                    _axiaNode.PeekMeterOffset = value;
                    RaisePropertyChanged(() => PeekMeterOffset);
                }
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public override DelegateCommand OkCommand
        {
            get
            {
                // Built once on first access and cached, so both the setters'
                // RaiseCanExecuteChanged calls and the bound view use this one instance.
                if (_okCommand == null)
                    _okCommand = new DelegateCommand(() => this.CloseWindow(true),
                        () =>
                        {
                            // Blank Ip or Id blocks OK even if no error was recorded, as for a new
                            // node never typed into.
                            if (string.IsNullOrEmpty(Ip) || string.IsNullOrEmpty(Id)) return false;
                            else
                            return _canExecuteOkCommand();
                        });
                return _okCommand;
            }
        }
        #endregion
    }
}
