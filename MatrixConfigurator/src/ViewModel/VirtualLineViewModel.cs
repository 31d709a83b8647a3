/*
 * Dialog view models for creating or editing a virtual line, and for a virtual input group whose
 * member pins are chosen and ordered. VirtualLineViewModel validates MatrixId and Name on every
 * set, records errors in DataErrors and writes to the wrapped VirtualLine only when the value
 * passes. VirtualInputGroupViewModel keeps two working lists, available source pins and chosen
 * target pins, and moves pins between them or reorders the targets. It writes the target list back
 * to the group only when OK runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Text.RegularExpressions;
using Solrovan;
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Practices.Prism.Extender.ViewModel;
using MatrixConfigurator.Helper;
using MatrixConfigurator.Model;
using MatrixConfigurator.ViewModel.System;
using Microsoft.Practices.Prism.Commands;

namespace MatrixConfigurator.ViewModel
{
	#region Class: VirtualLineViewModel

	public class VirtualLineViewModel : MatrixDialogViewModel, IVirtualLine
	{
		#region Fields

		private readonly VirtualLine _virtualLine;
		private readonly IList<VirtualLine> _virtlinesCollection;
		private readonly string _startName;

		#endregion

		#region Constructor

		/// <summary>
		/// Create case: wraps a newly constructed VirtualLine and otherwise behaves like the edit
		/// constructor.
		/// </summary>
		public VirtualLineViewModel(IDialogWindow view, IList<VirtualLine>lines,IValueContainer confNode)
			: this(view,new VirtualLine(),lines,confNode) { }
		public VirtualLineViewModel(IDialogWindow view, VirtualLine virtualLine, IList<VirtualLine> lines, IValueContainer confNode)
			: base(view, confNode)
		{

			if (virtualLine == null) throw new ArgumentNullException("vLine is not be a null");
			_virtualLine = virtualLine;
			// The name at the time the dialog opened; ValidateName uses it to let an edited line
			// keep its own name.
			_startName = virtualLine.Name;

			if (lines == null) throw new ArgumentNullException("IList<IVirtualLine> is not be a null");
			_virtlinesCollection = lines;
		}

		#endregion

		#region Public Properties

		public VirtualLine VirtualLine
		{
			get { return _virtualLine; }
		}

		#endregion

		#region Номер - MatrixId

		/// <summary>
		/// Валидация номера
		/// </summary>
		private bool ValidateMatrixId(string value)
		{
			// The first failing check wins: empty; then any character outside \w (letters, digits,
			// underscore), so "A-1" fails on '-'; then, only when creating, a MatrixId already
			// held by a line in the list. When editing, the duplicate check is skipped.
			bool result = false;

			if (string.IsNullOrEmpty(value))
				DataErrors[ConstantLibrary.MatrixIdProperty] = Properties.Resources.RequiredError;
			else if (Regex.IsMatch(value, @"[^\w]+"))
				DataErrors[ConstantLibrary.MatrixIdProperty] = Properties.Resources.ProhibitedCharacters;
			else if (!IsEdit && _virtlinesCollection.Any(o => o.MatrixId == value))
				DataErrors[ConstantLibrary.MatrixIdProperty] =
					string.Format(Properties.Resources.AllreadyExistsErrorFormat, Properties.Resources.VirtualLine);
			else
			{
				result = true;
				DataErrors.Remove(ConstantLibrary.MatrixIdProperty);
			}

			return result;
		}

		public string MatrixId
		{
			get { return _virtualLine.MatrixId; }
			set
			{
				// An invalid value is never stored, so the getter keeps returning the last valid
				// id while DataErrors shows the error; OK is re-queried in both cases.
				if (ValidateMatrixId(value))
				{
					_virtualLine.MatrixId = value;
					RaisePropertyChanged(ConstantLibrary.MatrixIdProperty);
				}
				OkCommand.RaiseCanExecuteChanged();
			}
		}

		#endregion

		#region Имя - Name

		/// <summary>
		/// Валидация имени
		/// </summary>
		private bool ValidateName(string value)
		{
			bool result = false;

			// Unlike the MatrixId check, the duplicate check here also runs on edit, and only the
			// starting name is let through. For example, in a line opened as "L1", "L1" passes,
			// but "L2" fails if another line already has that name.
			if (string.IsNullOrEmpty(value))
				DataErrors[ConstantLibrary.NameProperty] = Properties.Resources.RequiredError;
			// On edit the dialog works on a clone, and the line it was made from keeps the name
			// the dialog opened with, which is therefore no clash.
			else if (!(IsEdit && value == _startName) && _virtlinesCollection.Any(o => o.Name == value))
				DataErrors[ConstantLibrary.NameProperty] =
					string.Format(Properties.Resources.AllreadyExistsErrorFormat, Properties.Resources.VirtualLine);
			else
			{
				result = true;
				DataErrors.Remove(ConstantLibrary.NameProperty);
			}
			return result;
		}

		public string Name
		{
			get { return _virtualLine.Name; }
			set
			{
				// Same rule as MatrixId: the value is stored only if it is valid, and OK is
				// re-queried either way.
				if (ValidateName(value))
				{
					_virtualLine.Name = value;
					RaisePropertyChanged(ConstantLibrary.NameProperty);
				}
				OkCommand.RaiseCanExecuteChanged();
			}
		}

		#endregion

		#region Cue

		/// <summary>
		/// Cue
		/// </summary>
		public bool Cue
		{
			get { return _virtualLine.Cue; }
			set
			{
				if (_virtualLine.Cue == value) return;
				_virtualLine.Cue = value;
				RaisePropertyChanged(ConstantLibrary.CueProperty);

				OkCommand.RaiseCanExecuteChanged();
			}
		}

		#endregion

		#region SuffixIn

		/// <summary>
		/// SuffixIn
		/// </summary>
		public string SuffixIn
		{
			get { return _virtualLine.SuffixIn; }
		}

		#endregion

		#region SuffixOut

		/// <summary>
		/// SuffixOut
		/// </summary>
		public string SuffixOut
		{
			get { return _virtualLine.SuffixOut; }
		}

		#endregion

		#region Команды - Commands

		/// <summary>
		/// OK closes the window with true. It is enabled only when Name and MatrixId are both
		/// non-empty and the base check _canExecuteOkCommand also allows it. The command is created
		/// once, on the first read.
		/// </summary>
		public override Microsoft.Practices.Prism.Commands.DelegateCommand OkCommand
		{
			get
			{
				if (_okCommand == null)
					_okCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(
						() => CloseWindow(true),
						() =>
						{
							if (String.IsNullOrEmpty(Name) || String.IsNullOrEmpty(MatrixId)) return false;
							return _canExecuteOkCommand();
						});

				return _okCommand;
			}
		}

		#endregion
	}

	#endregion

    #region Class: VirtualInputGroupViewModel

	/// <summary>
	/// The group is passed to the base class as its VirtualLine and is read back through
	/// _virtualInputGroup by casting.
	/// </summary>
	public class VirtualInputGroupViewModel : VirtualLineViewModel
	{
        #region Fields

		private MatrixPin _selectedSourceItem;
		private ObservableCollection<MatrixPin> _sourcePinsCollection;

		private MatrixPin _selectedTargetItem;
		private ObservableCollection<MatrixPin> _targetPinsCollection;

		private DelegateCommand<bool?> _moveFromToTargetCommand;
		private DelegateCommand<bool?> _moveUpDownCommand;

        #endregion

        #region Constructor

		public VirtualInputGroupViewModel(IDialogWindow view, VirtualInputGroup virtualGroup, IList<VirtualLine> lines, IValueContainer confNode)
			: base(view, virtualGroup, lines, confNode){}

        #endregion

		private VirtualInputGroup _virtualInputGroup
		{
			get { return (VirtualInputGroup)VirtualLine; }
		}

		public MatrixPin SelectedSourceItem
		{
			get { return _selectedSourceItem; }
			set
			{
				// A new source selection can enable or disable the move toward the target list.
				SetProperty(ref _selectedSourceItem, value, () => SelectedSourceItem);
				MoveFromToTargetCommand.RaiseCanExecuteChanged();
			}
		}

		public ObservableCollection<MatrixPin> SourcePinsCollection
		{
			get
			{
				// Built on the first read: the group's InputMatrixPin pins, minus the pin whose
				// MatrixId is the group's MatrixId followed by SuffixIn, minus any pin whose
				// MatrixId already appears in Inputs.
				if (_sourcePinsCollection == null)
				{
					if (_virtualInputGroup.InputMatrixPin != null)
					{
						var martixID = _virtualInputGroup.MatrixId + _virtualInputGroup.SuffixIn;

						IEnumerable<MatrixPin> query =
							_virtualInputGroup.InputMatrixPin
								.Where(o => o.MatrixId != martixID)
								.Where(o => !_virtualInputGroup.Inputs.Any(j => j.MatrixId == o.MatrixId));

						_sourcePinsCollection = new ObservableCollection<MatrixPin>();

						foreach (MatrixPin item in query)
						{
							// A pin without a Parent is replaced by its Clone() before
							// IVirtualLine is set; a pin with a Parent is used as it is and
							// changed directly.
							MatrixPin newItem = (item.Parent != null ? item : (MatrixPin)item.Clone());
							newItem.IVirtualLine = _virtualInputGroup;

							_sourcePinsCollection.Add(newItem);
						}
					}
					else
					{
						// With no InputMatrixPin list, the source side starts empty.
						_sourcePinsCollection = new ObservableCollection<MatrixPin>();
					}
				}

				return _sourcePinsCollection;
			}
		}

		public MatrixPin SelectedTargetItem
		{
			get { return _selectedTargetItem; }
			set
			{
				// Only a real change clears the source selection, which leaves a single active
				// selection; that setter also re-queries the move command.
				if (SetProperty(ref _selectedTargetItem, value, () => SelectedTargetItem))
				{
					SelectedSourceItem = null;
					MoveUpDownCommand.RaiseCanExecuteChanged();
				}
			}
		}

		public ObservableCollection<MatrixPin> TargetPinsCollection
		{
			get
			{
				if (_targetPinsCollection == null)
				{
					// A working copy of the group's Inputs, so moves and reorders stay local until
					// OK assigns it back; the handler tracks every change to it.
					_targetPinsCollection = new ObservableCollection<MatrixPin>(_virtualInputGroup.Inputs);
					_targetPinsCollection.CollectionChanged += CollectionChangedHandler;
				}

				return _targetPinsCollection;
			}
		}

		public DelegateCommand<bool?> MoveFromToTargetCommand
		{
			get
			{
				if (_moveFromToTargetCommand == null)
					_moveFromToTargetCommand = new DelegateCommand<bool?>(
						a =>
						{
							// The bool argument sets the direction: true moves the selected source
							// pin into the targets, false moves the selected target back to the
							// sources. The pin is added before it is removed, and the emptied
							// side's selection is then cleared.
							MatrixPin item = a.Value ? SelectedSourceItem : SelectedTargetItem;

							IList<MatrixPin> add = a.Value ? TargetPinsCollection : SourcePinsCollection;
							IList<MatrixPin> del = a.Value ? SourcePinsCollection : TargetPinsCollection;

							add.Add(item);
							del.Remove(item);

							if (a.Value)
								SelectedSourceItem = null;
							else
								SelectedTargetItem = null;
						},
						 p =>
						 {
							 // Enabled only when the side being moved from has a selection.
							 MatrixPin item = p.Value ? _selectedSourceItem : _selectedTargetItem;

							 return item != null;
						 });

				return _moveFromToTargetCommand;
			}
		}

		public DelegateCommand<bool?> MoveUpDownCommand
		{
			get
			{
				if (_moveUpDownCommand == null)
					_moveUpDownCommand = new DelegateCommand<bool?>(
						a =>
						{
							// True moves the selected target one place down the list and false
							// moves it one place up; with three targets and the middle one
							// selected, true moves it from index 1 to 2.
							var oldIndex = TargetPinsCollection.IndexOf(_selectedTargetItem);

							var index = a.Value ? oldIndex + 1 : oldIndex - 1;
							TargetPinsCollection.Move(oldIndex, index);
						},
						p =>
						{
							var idx = TargetPinsCollection.IndexOf(_selectedTargetItem);

							// Disabled when no target is selected, at the last index for down, and
							// at index 0 for up; for example, Count 3 and idx 2 with true gives 3
							// > 2, so the move is refused.
							if (idx == -1) return false;
							if (p.Value && idx + 1 > TargetPinsCollection.Count - 1) return false;
							if (!p.Value && idx - 1 < 0) return false;
							return true;
						});

				return _moveUpDownCommand;
			}
		}

		private void CollectionChangedHandler(object sender, NotifyCollectionChangedEventArgs ea)
		{
			// The first change sets _isChanged and re-queries OK once; every change re-queries up
			// and down, because positions and the count shift.
			if (!_isChanged)
			{
				_isChanged = true;
				OkCommand.RaiseCanExecuteChanged();
			}

			MoveUpDownCommand.RaiseCanExecuteChanged();
		}

		public override DelegateCommand OkCommand
		{
			get
			{
				if (_okCommand == null)
					_okCommand = new DelegateCommand(
						() =>
						{
							// The handler is detached before the working list is assigned to the
							// group's Inputs, so later changes to that list no longer run this
							// dialog's handler.
							TargetPinsCollection.CollectionChanged -= CollectionChangedHandler;

							_virtualInputGroup.Inputs = TargetPinsCollection;
							CloseWindow(true);
						},
					   () =>
					   {
						   // Same enabling rule as the VirtualLineViewModel OK command: both
						   // fields must be non-empty and the base check must pass.
						   if (String.IsNullOrEmpty(Name) || String.IsNullOrEmpty(MatrixId)) return false;
						   return _canExecuteOkCommand();
					   });

				return _okCommand;
			}
		}
	}

	#endregion
}
