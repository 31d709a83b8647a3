/*
 * Edits an enum-typed setting through a list of its values. EnumViewModel wraps the edited
 * IPeProperty and reads the enum type from its RealProperty value. It gets the member list from
 * EnumInfo, which is built once per enum type and kept in a static cache. The current value is
 * selected by its name, and choosing another entry writes the boxed enum value back to the
 * property container. The control and the converter both create this view model from the property
 * object they receive.
 */
namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs.Editors
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;

	using Contracts.Settings;

	/// <summary>
	/// Interaction logic for EnumEditor.xaml
	/// </summary>
	public partial class EnumEditor : UserControl
	{
		public EnumEditor()
		{
			this.InitializeComponent();
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Replacing DataContext raises this handler again with the view model, which is not an
			// IPeProperty, so the swap happens once and does not recurse.
			if (e.NewValue is IPeProperty)
			{
				this.DataContext = new EnumViewModel(e.NewValue);
			}
		}
	}

	/// <summary>
	/// Конвертер для извлечения реального контекста данных редактируемого объекта.
	/// </summary>
	internal class EnumDataContextConverter : IValueConverter
	{
		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			// Any value is wrapped, including one that is not an IPeProperty; such a view model
			// has no keys and no selection.
			return new EnumViewModel(value);
		}

		public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			// The binding is one-way; edits reach the property through SelectedKey, not through
			// this converter.
			throw new NotSupportedException();
		}
	}

	#region classes

	/// <summary>
	/// Представление для редактора свойств типа enum.
	/// </summary>
	internal class EnumViewModel : INotifyPropertyChanged
	{
		//==================================================================================================================================================
		#region static section

		private static readonly Dictionary<Type, EnumInfo> _dicEnumsCache = new Dictionary<Type, EnumInfo>();

		#endregion
		//==================================================================================================================================================

		#region Fields

		private IPeProperty _propItem;
		private Type _enumType;
		/// <summary>
		/// Each tuple holds the member name, the boxed enum value and the text shown in the list.
		/// </summary>
		private Tuple<string, Object, string> _selectedKey;
		private EnumInfo _info;

		#endregion
		//==================================================================================================================================================

		#region properties

		public IEnumerable<Tuple<string, Object, string>> EnumKeys => _info == null ? null : _info.DicValues.Values;

		public Tuple<string, Object, string> SelectedKey
		{
			get { return _selectedKey; }
			set
			{
				_selectedKey = value;
				this.OnPropertyChanged("SelectedKey");

				// The new selection is announced before it is written to the property, and
				// assigning the same entry again still writes it.
				this.OnEnumValueChanged();
			}
		}

		public IPropertyEdit OriginalItem => this._propItem;

		#endregion
		//==================================================================================================================================================

		#region Constructor

		public EnumViewModel(Object valueNew)
		{
			_propItem = valueNew as IPeProperty;
			if (_propItem != null)
			{
				if (_propItem.RealProperty != null)
				{
					// The enum type comes from the runtime type of the current value. A null
					// RealProperty, or a value that is not an enum, leaves EnumKeys null.
					var realType = _propItem.RealProperty.GetType();

					if (realType.IsEnum)
					{
						if (!_dicEnumsCache.TryGetValue(realType, out _info))
						{
							// получаем сведения об енуме и кешируем их.
							_info = new EnumInfo(realType);
							// The cache is static, so every editor of the same enum type shares
							// one EnumInfo.
							_dicEnumsCache[realType] = _info;
						}

						if (_propItem.EditorPropertyContainer.Property != null)
						{
							var vv = (_propItem.EditorPropertyContainer.Property).ToString();

							// The current value is looked up by its ToString name. A combined
							// flags value or an undefined number has no such key, and then
							// nothing is selected.
							_info.DicValues.TryGetValue(vv, out _selectedKey);
						}
					}
				}
			}
		}

		#endregion
		//==================================================================================================================================================

		private void OnEnumValueChanged()
		{
			try
			{
				// A null selection leaves the property unchanged; an exception thrown by the
				// assignment is caught and ignored.
				if (SelectedKey != null)
				{
					var item = this._propItem;
					if (item != null) item.EditorPropertyContainer.Property = this.SelectedKey.Item2;
				}
			}
			catch (Exception)
			{
			}
		}

		#region INotifyPropertyChanged Members

		protected void OnPropertyChanged(string p)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(p));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
	}

	/// <summary>
	/// Класс, в котором содержатся сведения о возможных значениях заданного типа enum.
	/// </summary>
	internal class EnumInfo
	{
		//==================================================================================================================================================
		#region properties

		public readonly Dictionary<string, Tuple<string, Object, string>> DicValues = new Dictionary<string, Tuple<string, Object, string>>();

		#endregion
		//==================================================================================================================================================

		public EnumInfo(Type enumType)
		{
			foreach (var enumKey in Enum.GetValues(enumType))
			{
				var nameOfEnumValue = enumKey.ToString();
				var memberInfos = enumType.GetMember(nameOfEnumValue);
				var attrs = memberInfos[0].GetCustomAttributes(typeof(NetHelpers.EnumDisplayNameAttribute), false);
				// Without EnumDisplayNameAttribute, the member name itself is the shown text. For
				// example, a member Fast marked with display name "Quick" is keyed "Fast" and
				// shown as "Quick".
				var enumDisplay = attrs.Length > 0 ? (NetHelpers.EnumDisplayNameAttribute) attrs[0] : null;
				var text = nameOfEnumValue;
				if (enumDisplay != null)
				{
					text = enumDisplay.DisplayName;
				}

				// Enum members that share a value give the same name from ToString, so they share
				// one entry.
				this.DicValues[nameOfEnumValue] = new Tuple<string, Object, string>(nameOfEnumValue, enumKey, text);
			}
		}
	}

	#endregion
}
