/*
 * Base view models for dialogs that edit a PropertyTreeNode. The dialog keeps its own copies of
 * Name and Value, validated through SetPropertyAndValidate, and writes them into the node only
 * when a change is reported. Option, State and Type are read straight from the node. The generic
 * subclass exposes the same node under its concrete type for derived dialogs. OK closes the window
 * with a true result and is enabled only when there are no errors and a full validation passes.
 */
using Solrovan;
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Practices.Prism.Extender.ViewModel;
using Microsoft.Practices.Prism.Commands;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using ValueRemoteSource.Client.Model;
using ValueRemoteSource.Client.Properties;

namespace ValueRemoteSource.Client.ViewModel
{
    /// <summary>
    /// Базовый класс для настроек properties - name, value.
    /// </summary>
    public abstract class DialogPropertyTreeNode : DialogValidatableViewModelPosition, IPropertyTreeNode
    {
        protected string _name;
        [Required(
            ErrorMessageResourceType = typeof(Resources), 
            ErrorMessageResourceName = "RequiredField")]
        public virtual string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // The node is renamed only on a reported change; OK is re-queried after every
                // assignment so the button follows the current errors.
                if (SetPropertyAndValidate(ref _name, value, () => Name))
                {                    
                    TreeNode.Name = _name;
                }
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public string Option
        {
            get
            {
                return TreeNode.Option;
            }
        }
        public NodeState State
        {
            get
            {
                return TreeNode.State;
            }
        }

        public string Type
        {
            get
            {
                return TreeNode.Type;
            }
        }

        protected string _value;
        public virtual string Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (SetPropertyAndValidate(ref _value, value, () => Value))
                {                    
                    TreeNode.Value = _value;
                }
                OkCommand.RaiseCanExecuteChanged();
            }            
        }

        public readonly PropertyTreeNode TreeNode;
        public DialogPropertyTreeNode(IDialogWindow view, PropertyTreeNode treeNode, IValueContainer rootConfigurationNode) :
            base(view, rootConfigurationNode)
        {
            // Checks and assigns in one step, so a null node fails before its name and value are
            // read.
            if ((TreeNode = treeNode) == null)
            {
                throw new ArgumentNullException("treeNode can not be a null");
            }                        
            
            // Seeds the backing fields directly, bypassing validation and notification, so opening
            // the dialog leaves the node untouched.
            _name = treeNode.Name;
            _value = treeNode.Value;
        }

        public override DelegateCommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    _okCommand = new DelegateCommand(
                        () =>
                        {
                            CloseWindow(true);
                        },
                        () =>
                        {
                            if (HasError)
                            {
                                return false;
                            }
      
                            // Дополнительная проверка данных - для валидаций, которые не зависят друг от друга
                            if (!Validate())
                            {
                                return false;
                            }

                            return true;
                        });
                }
                return _okCommand;
            }
        }
    }

    public abstract class DialogPropertyTreeNode<T> : DialogPropertyTreeNode where T : PropertyTreeNode
    {
        /// <summary>
        /// Same reference as TreeNode, typed as T so derived dialogs reach node-specific members
        /// without casting.
        /// </summary>
        public readonly T TypedTreeNode;

        public DialogPropertyTreeNode(IDialogWindow view, T propTreeNode, IValueContainer rootConfigurationNode) :
            base(view, propTreeNode, rootConfigurationNode)
        {
            TypedTreeNode = propTreeNode;
        }
    }
}
