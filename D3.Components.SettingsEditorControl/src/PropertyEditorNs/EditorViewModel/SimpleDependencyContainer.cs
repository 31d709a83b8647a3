/*
 * Dependency-object container that holds one edited value in the Property dependency property and
 * builds the binding validation rules for it. The constructor creates one rule per supplied
 * validator and always appends a DefaultValueConvertValidator rule last, all bound to this
 * container. Lookups of other properties go through MainVm, found by walking ParentItem's Parent
 * chain up to the root tree item. HasValidationMessages and the ValidationResultsCollection expose
 * validation state to bindings through INotifyPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Contracts.Settings;
using TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs.AdditionalClasses;
namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs.EditorViewModel
{
    internal class SimpleDependencyContainer : DependencyObject, IEditorPropertyContainer, INotifyPropertyChanged
    {
        private IEditorViewModel _mainVm;
        private bool _hasValidationMessages;
        public readonly List<ValidationRule> _validationRules;
        
        
        /// <summary>
        /// Registered with a change callback that does nothing and a coerce callback that returns
        /// the value unchanged, so writes are stored as given.
        /// </summary>
        public static readonly DependencyProperty PropertyProperty = DependencyProperty.Register("Property", typeof(object), typeof(SimpleDependencyContainer), new UIPropertyMetadata(null, PropertyChangedCallback, CoerceValueCallback));

        private static object CoerceValueCallback(DependencyObject dependencyObject, object valueNew)
        {
            return valueNew;
        }
        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
        }
        public object Property
        {
            get
            {
                return GetValue(SimpleDependencyContainer.PropertyProperty);
            }
            set
            {
                SetValue(SimpleDependencyContainer.PropertyProperty, value);
            }
        }

        public IPeProperty ParentItem { get;private  set; }

        private readonly ObservableCollection<System.ComponentModel.DataAnnotations.ValidationResult> _validationResultsCollection = new ObservableCollection<System.ComponentModel.DataAnnotations.ValidationResult>();

        
        public ObservableCollection<System.ComponentModel.DataAnnotations.ValidationResult> ValidationResultsCollection
        {
            get
            {
                return _validationResultsCollection;
            }
        }        

        public bool _firstChange = true;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is the same.
        /// </summary>
        public bool HasValidationMessages
        {
            get { return _hasValidationMessages; }
            set
            {
                _hasValidationMessages = value;
                OnPropertyChanged();
            }
        }        
        public IEditorViewModel MainVm {
            // Caches the root only when it is found. If the root is not an IEditorViewModel, the
            // result stays null and the walk repeats on each access.
            get { return _mainVm??(_mainVm=GetViewModel(ParentItem));}
        }

        public SimpleDependencyContainer(IEnumerable<IValidatableObject> validationAttributes, IPeProperty parentEditorPropertyItem)
        {
            ParentItem = parentEditorPropertyItem;
            var rules=new List<PropertyEditorBindingValidationRule>();
            if (validationAttributes!=null)
                foreach (var validatableObject in validationAttributes)
                {
                    rules.Add(new PropertyEditorBindingValidationRule(validatableObject,this));
                }
            rules.Add(new PropertyEditorBindingValidationRule(new DefaultValueConvertValidator(),this));
            _validationRules = new List<ValidationRule>(rules);
        }

        /// <summary>
        /// Searches every property of the root view model. The Where is deferred, so the condition
        /// runs against AllProperties when the result is enumerated, not when it is returned. It
        /// returns an empty array if the parent, the condition or the view model is missing.
        /// </summary>
        public IEnumerable<IPeProperty> FindProperties(Predicate<IPeProperty> condition)
        {
            if (ParentItem != null && condition != null && MainVm!=null)
                return MainVm.AllProperties.Where(p => condition(p));
            return new IPeProperty[0];
        }
        private IEditorViewModel GetViewModel(ITreeItem item)
        {
            if (item == null)
                return null;
            // Recurses to the item with no Parent. That root is returned only if it implements
            // IEditorViewModel, otherwise null.
            return item.Parent == null ? item as IEditorViewModel : GetViewModel(item.Parent);
        }


        public IPeProperty FindProperty(Predicate<IPeProperty> condition)
        {
            // First match or null, so it never throws when nothing matches.
            return FindProperties(condition).FirstOrDefault();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copies the delegate first so an unsubscribe between the null check and the call
            // cannot leave a null handler.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
