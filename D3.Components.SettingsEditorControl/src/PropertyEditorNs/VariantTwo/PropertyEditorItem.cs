/*
 * Wraps one reflected property as an editor row and mirrors its value into a
 * SimpleDependencyContainer built with the item's ValidationRules, so that WPF editors can bind to
 * it. Init binds the container's PropertyProperty to this item's RealProperty. The binding is
 * two-way with immediate updates when the property has a public setter, and one-way and read-only
 * otherwise. SetRealProperty pushes each write back to the container, and UpdateDependencyProperty
 * sets the container value directly.
 */
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Contracts.Settings;
using Settings;

namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs.VariantTwo
{
	class PropertyEditorItem : RealPropertyEdit, IPeProperty
	{
		#region Internal

		private readonly Binding _bindingObj = new Binding();
		private BindingExpressionBase _bindingExpr;

		private bool _isVisible = true;

		private EditorViewModel.SimpleDependencyContainer _editorPropertyContainer;

		public DataTemplateSelector EditorTemplateSelector { get; set; }

		public IEditorPropertyContainer EditorPropertyContainer
		{
			get { return _editorPropertyContainer; }
		}

		public object FactoryParameter { get; private set; }

		public override bool IsReadOnly
		{
			get { return _isReadOnly; }
			set
			{
				_isReadOnly = value;
				OnPropertyChanged("IsReadOnly");
			}
		}

		public bool IsVisible
		{
			get { return _isVisible; }
			set
			{
				_isVisible = value;
				OnPropertyChanged("IsVisible");
			}
		}

		public PropertyEditorItem(object obj, PropertyInfo pi, int order, string real_path)
			:base(obj, pi, real_path)
		{
			Init(order);
		}

		private void Init(int order)
		{
			Order = order;

			_editorPropertyContainer = new EditorViewModel.SimpleDependencyContainer(ValidationRules, this);

			//if PropertyInfo is readonly SimpleDependencyContainer mustn't be in TwoWay binding mode
			if (PropInfo.SetMethod != null && PropInfo.SetMethod.IsPublic)
			{
				_bindingObj.Mode = BindingMode.TwoWay;
				_bindingObj.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			}
			else
			{
				_bindingObj.Mode = BindingMode.OneWay;
				// The field is set without notification, so a layout that reads IsReadOnly when it
				// is built, such as OrderedLayout, keeps this property read-only in every mode.
				_isReadOnly = true;
			}
			_bindingObj.Source = this;
			_bindingObj.Path = new PropertyPath("RealProperty");
			_bindingExpr = BindingOperations.SetBinding(_editorPropertyContainer, EditorViewModel.SimpleDependencyContainer.PropertyProperty, _bindingObj);
		}

		public void UpdateDependencyProperty(object val)
		{
			// SetCurrentValue changes the value but keeps the RealProperty binding in place,
			// unlike a plain SetValue.
			_editorPropertyContainer.SetCurrentValue(EditorViewModel.SimpleDependencyContainer.PropertyProperty, val);
		}

		protected override void SetRealProperty(object val)
		{
			base.SetRealProperty(val);
			// UpdateTarget re-reads RealProperty into the container, which a one-way binding would
			// not do for writes made here.
			_bindingExpr.UpdateTarget();
		}

		#endregion

		#region INotifyPropertyChanged

		/// <summary>
		/// Hides the base event, so handlers attached through a RealPropertyEdit reference do not
		/// receive notifications raised by this class.
		/// </summary>
		new public event PropertyChangedEventHandler PropertyChanged;
		new protected virtual void OnPropertyChanged(string propertyName = null)
		{
			var handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}
		
		#endregion
	}
} 
