/*
 * Dialog view model for one matrix pin, input or output, that reads and writes the wrapped
 * MatrixPin directly. Setters raise change notifications, record validation errors in DataErrors
 * and re-query the OK command. The name is checked against the pin list passed in, and the chosen
 * type drives the dialog title and whether the cue option is shown.
 */
using InputType = MatrixTypes.InputType;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Solrovan;
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Practices.Prism.Extender.ViewModel;
using MatrixConfigurator.Helper;
using EnumDescription = MatrixConfigurator.Helper.EnumDescription;
using MatrixConfigurator.Model;
using MatrixConfigurator.ViewModel.System;
using Microsoft.Practices.Prism.Commands;
using Solrovan.Helpers;

namespace MatrixConfigurator.ViewModel
{
	#region Class: MatrixPinViewModel

	public class MatrixPinViewModel : MatrixDialogViewModel, IMatrixPin
	{
		#region Fields

		private readonly IList<MatrixPin> _sourceCollection;
		private readonly MatrixPin _matrixPin;
		private Dictionary<InputType, string> _inputTypeSource;

		#endregion

		#region Constructor

		public MatrixPinViewModel(IDialogWindow view, MatrixPin matrixPin, IList<MatrixPin> sourceCollection, IValueContainer confNode)
			: base(view, confNode)
		{

			if (matrixPin == null) throw new ArgumentNullException("MatrixPin is not be a null");
			// The pin is held by reference, so every setter below changes it in place while the
			// dialog is open.
			_matrixPin = matrixPin;

			if (sourceCollection == null) throw new ArgumentNullException("SourceCollection is not be a null");
			_sourceCollection = sourceCollection;
		}

		#endregion

		#region Public Properties

		public MatrixPin MatrixPin
		{
			get { return _matrixPin; }
		}

		public bool IsReadOnly
		{
			get { return _matrixPin.IsReadOnly; }
		}

		public string DeviceId
		{
			get { return _matrixPin.DeviceId; }
			set { _matrixPin.DeviceId = value; }
		}

		public string MatrixId
		{
			get { return _matrixPin.MatrixId; }
			set { _matrixPin.MatrixId = value; }
		}

		#endregion

		#region Имя - Name

		/// <summary>
		/// Валидация имени - Наличие пустоты, Запрещенные символы
		/// имя не должно совпадать с именем в списке
		/// </summary>
		private void ValidateName()
		{
			// The first failing check wins: an empty name gives a required error, a name used by
			// another pin in the list gives a duplicate error, and otherwise any earlier name
			// error is removed.
			if (string.IsNullOrEmpty(Name))
				DataErrors[ConstantLibrary.NameProperty] = Properties.Resources.RequiredError;
			// The dialog edits a clone; the pin it was cloned from (its Parent) is no clash.
			else if (_sourceCollection.Any(o => o.Name == Name && o != _matrixPin.Parent))
				DataErrors[ConstantLibrary.NameProperty] =
					string.Format(Properties.Resources.AllreadyExistsErrorFormat, Properties.Resources.In + "/" + Properties.Resources.Out);
			else
				DataErrors.Remove(ConstantLibrary.NameProperty);
		}

		/// <summary>
		/// Имя In/Out
		/// </summary>
		public string Name
		{
			get { return _matrixPin.Name; }
			set
			{
				// Only a real change writes, notifies, revalidates and re-queries OK; validation
				// has to come after the write because ValidateName reads Name, which reads the
				// pin.
				if (_matrixPin.Name != value)
				{
					_matrixPin.Name = value;
					RaisePropertyChanged(ConstantLibrary.NameProperty);

					ValidateName();
					OkCommand.RaiseCanExecuteChanged();
				}
			}
		}

		#endregion

		#region Заголовок - Title

		public string Title
		{
			// Built from the localized description of the current Type, so the title follows every
			// type change.
			get { return String.Format(Properties.Resources.TitleFormat, EnumDescription.GetDescription<LocalizedDescriptionAttribute>(Type)); }
		}

		#endregion

		#region Тип - Type

		public Dictionary<InputType, string> InputTypeSource
		{
			get
			{
				// The map from each InputType value to its localized description is built on the
				// first read and then reused for the life of the view model.
				if (_inputTypeSource == null)
				{
					_inputTypeSource =
						Enum.GetValues(typeof(InputType))
							.Cast<InputType>()
							.ToDictionary(o => o, o => EnumDescription.GetDescription<LocalizedDescriptionAttribute>(o));
				}

				return _inputTypeSource;
			}
		}

		public InputType Type
		{
			get { return _matrixPin.Type; }
			set
			{
				// Title and CueIsVisible both depend on the type, so they are notified along with
				// Type itself.
				if (_matrixPin.Type == value) return;
				_matrixPin.Type = value;
				RaisePropertyChanged(ConstantLibrary.TypeProperty);
				RaisePropertyChanged("Title");
				RaisePropertyChanged("CueIsVisible");
			}
		}

		#endregion

		#region Cue

		public bool CueIsVisible
		{
			get
			{
				// Type is read again on every call; its setter raises a change notification
				// for this property, so bindings re-read it after a type change.
				if (Type == InputType.Input) return false;

				// A non-input pin also hides Cue when its virtual line is a VirtualInputGroup;
				// with no virtual line, Cue stays visible.
				if (MatrixPin.IVirtualLine != null)
					if (MatrixPin.IVirtualLine is VirtualInputGroup) return false;

				return true;
			}
		}

		/// <summary>
		/// Cue
		/// </summary>
		public bool Cue
		{
			get { return _matrixPin.Cue; }
			set
			{
				if (_matrixPin.Cue == value) return;
				_matrixPin.Cue = value;
				RaisePropertyChanged(ConstantLibrary.CueProperty);

				// Changing Cue re-queries the OK command, just as changing Name does.
				OkCommand.RaiseCanExecuteChanged();
			}
		}

		#endregion
	}

	#endregion
}
