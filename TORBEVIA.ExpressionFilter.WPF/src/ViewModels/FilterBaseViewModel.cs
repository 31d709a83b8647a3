/*
 * Base view models for filters. Each wraps one filter model and passes its Not flag, condition
 * text and selected operator through to it. The two-parameter base builds a menu from every value
 * of a nullable enum operator type and checks the current operator. It marks optional values and
 * adds separators as the model lists them. Menu clicks go through one command: optional entries go
 * to a subclass handler, and the others set or clear the selected operator. Combiner view models
 * start with And and ignore optional entries, while combo box view models map the Not optional
 * onto the Not flag.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Infrastructure.Prism;
using Microsoft.Practices.Prism.Commands;

namespace TORBEVIA.ExpressionFilter.WPF.ViewModels
{
    public abstract class FilterBaseViewModel<T> : NotificationObjectEx
    {
        /// <summary>
        /// Set once in the constructor and never null, so members read it without checks.
        /// </summary>
        public readonly FilterBase<T> ModelT;

        public FilterBaseViewModel(FilterBase<T> modelT)
        {
            if((ModelT = modelT) == null)
            {
                throw new ArgumentNullException();
            }
        }

        public bool Not
        {
            get
            {
                return ModelT.Not;
            }
            set
            {
                if(ModelT.Not != value)
                {
                    ModelT.Not = value;

                    // ViewCondition is read from the model on each access, so it is re-raised
                    // along with Not.
                    RaisePropertyChanged(() => Not);
                    RaisePropertyChanged(() => ViewCondition);
                }
            }
        }

        public string ViewCondition
        {
            get
            {
                return ModelT.ViewCondition;
            }
        }
    }

    /// <summary>
    /// T here is the operator type, a nullable enum, and U is the filtered item type, which is what
    /// the base class receives.
    /// </summary>
    public abstract class FilterBaseViewModel<T, U> : FilterBaseViewModel<U>
    {
        protected MenuItemSelfUncheked<T> _rootNode;
        protected DelegateCommand<MenuItemSelfUncheked<T>> _delegateCommand;

        protected abstract void OptionalHandler(MenuItemSelfUncheked<T> param);

        public FilterBaseViewModel(FilterBase<T, U> modelTU) : base(modelTU)
        {            
        }

        public FilterBase<T, U> ModelTU
        {
            get { return (FilterBase<T, U>)this.ModelT; }
        }

        public T SelectedItem
        {
            get
            {
                return ModelTU.SelectedItem;
            }
            set
            {
                // Only ViewCondition is raised here, not SelectedItem itself.
                if (!(Equals(ModelTU.SelectedItem, value)))
                {
                    ModelTU.SelectedItem = value;

                    RaisePropertyChanged(() => ViewCondition);
                }
            }
        }

        /// <summary>
        /// Built once on first read, from the operator selected at that moment; later changes to
        /// SelectedItem don't rebuild it.
        /// </summary>
        public MenuItemSelfUncheked<T> RootNode
        {
            get
            {
                if(_rootNode == null)
                {
                    _rootNode = GetRootNode(SelectedItem, ModelTU.Optionals, ModelTU.Separators);
                }
                return _rootNode;
            }            
        }

        /// <summary>
        /// T must be a nullable enum: for a non-nullable T the underlying type is null and
        /// Enum.GetValues throws ArgumentNullException. For example, an enum of And and Or with
        /// default And gives two entries, And checked and Or unchecked, both bound to
        /// DelegateCommand.
        /// </summary>
        protected MenuItemSelfUncheked<T> GetRootNode(T defaultItem, T[] optionals, T[] separators)
        {
            // The root only holds the entries; its header just meets the non-empty rule, and its
            // default(T) parameter is null.
            MenuItemSelfUncheked<T> result = new MenuItemSelfUncheked<T>("resultMenuItem", null, default(T));
            Type underlying = Nullable.GetUnderlyingType(typeof(T));
            foreach(T item in Enum.GetValues(underlying))
            {
                Enum castedItem;
                if((castedItem = item as Enum) != null)
                {
                    string header = NetHelpers.EnumToAttributeExtension.GetDisplayName(castedItem);
                    bool isOptional = false;
                    if (optionals != null)
                    {
                        // o is boxed as the enum value, so Equals compares values.
                        isOptional = optionals.Any(o => o.Equals(castedItem));
                    }

                    bool isChecked = false;
                    if(defaultItem != null)
                    {
                        isChecked = Equals(item, defaultItem);
                    }

                    MenuItemSelfUncheked<T> node = new MenuItemSelfUncheked<T>(header, DelegateCommand, item, isChecked: isChecked, isOptional: isOptional);
                    result.AddChildItem(node);

                    // A separator goes after the listed value, not before it.
                    if(separators != null && separators.Any(o => o.Equals(castedItem)))
                    {
                        result.AddSeparator();
                    }
                }
            }
            return result;
        }

        public virtual DelegateCommand<MenuItemSelfUncheked<T>> DelegateCommand
        {
            get
            {
                if(_delegateCommand == null)
                {
                    _delegateCommand = new DelegateCommand<MenuItemSelfUncheked<T>>((o) =>
                    {
                        DelegateCommandHandler(o);
                    });
                }
                return _delegateCommand;
            }
        }

        /// <summary>
        /// A null parameter is ignored, and optional entries leave SelectedItem unchanged.
        /// </summary>
        protected void DelegateCommandHandler(MenuItemSelfUncheked<T> param)
        {
            if(param == null)
            {
                return;
            }
            if(param.IsOptional)
            {
                OptionalHandler(param);
                return;
            }
            // ?? binds tighter than ?:, so this reads (IsChecked ?? false) ? Parameter :
            // default(T). A checked entry becomes the operator, and an unchecked one clears it to
            // null.
            SelectedItem = param.IsChecked ?? false ? param.Parameter : default(T);
        }
    }

    public class CombinerFilterViewModel<T> : FilterBaseViewModel<CombinerFilterEnum?, T>
    {
        /// <summary>
        /// Without a given model, the combiner starts out joining its children with And.
        /// </summary>
        public CombinerFilterViewModel() : this(new CombinerFilter<T>(CombinerFilterEnum.And)) { }

        public CombinerFilterViewModel(CombinerFilter<T> model) : base(model)
        {            
        }

        public CombinerFilter<T> CombinerFilter { get { return (CombinerFilter<T>)this.ModelT; } }

        /// <summary>
        /// Optional entries change nothing on a combiner.
        /// </summary>
        protected override void OptionalHandler(MenuItemSelfUncheked<CombinerFilterEnum?> param)
        {
        }
    }

    public abstract class ComboBoxFilterBaseViewModel<T> : FilterBaseViewModel<ComboBoxFilterEnum?, T>
    {
        public ComboBoxFilterBaseViewModel(ComboBoxFilter<T> model) : base(model)
        {
        }

        public ComboBoxFilter<T> ComboBoxFilterT { get { return (ComboBoxFilter<T>)this.ModelT; } }

        protected override void OptionalHandler(MenuItemSelfUncheked<ComboBoxFilterEnum?> param)
        {
            // Entries without a value are ignored.
            if (param == null || param.Parameter == null)
            {
                return;
            }

            // Only Not is an optional here, and it maps its check state onto Not. Any other
            // optional throws.
            switch (param.Parameter.Value)
            {
                case ComboBoxFilterEnum.Not:
                    {
                        Not = param.IsChecked ?? false;
                        break;
                    }

                default:
                    {
                        throw new ArgumentException();
                    }
            }
        }
    }
}
