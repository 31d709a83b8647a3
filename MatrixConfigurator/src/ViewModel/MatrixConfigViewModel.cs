/*
 * Backs the matrix configuration dialog. It reads a matrix unit's input and output pins, virtual
 * lines, virtual input groups and device nodes from the input value-container tree into observable
 * collections. The user edits them through modal child dialogs, each working on a clone, and OK
 * writes everything into a fresh tree under the output container. Each virtual line or group added
 * also adds an input and an output matrix pin built from it. Editing or removing the line finds
 * those pins again by the line's MatrixId plus SuffixIn or SuffixOut. Selecting a matrix pin
 * clears the virtual line selection and the reverse, and these selections drive which commands can
 * run.
 */
using InputType = MatrixTypes.InputType;
using System;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using Microsoft.Practices.Prism.Commands;
using Solrovan;
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Practices.Prism.Extender.ViewModel;
using MatrixConfigurator.Properties;
using MatrixConfigurator.Model;
using MatrixConfigurator.View;
using ConstantLibrary = MatrixConfigurator.Model.ConstantLibrary;
using D3API.Common.ValueContainer;
using System.Collections.Generic;

namespace MatrixConfigurator.ViewModel
{
	public class MatrixConfigViewModel : DialogViewModelPosition
	{
		#region Fields
		/// <summary>
		/// Source tree read by Load and target tree written by Save; the constructor rejects null
		/// for either one.
		/// </summary>
		IValueContainer _intputContainer;
		IValueContainer _outputContainer;
		/// <summary>
		/// Holds either an AxiaNode or a DevicePin from the node tree; AddDevicePin, EditNode and
		/// RemoveNode cast it to one of these two types.
		/// </summary>
		object _selectedNodeItem;
		readonly ObservableCollection<Model.MatrixPin> _outMatrixPins = new ObservableCollection<Model.MatrixPin>();
		readonly ObservableCollection<Model.MatrixPin> _inputMatrixPins = new ObservableCollection<Model.MatrixPin>();
		readonly ObservableCollection<Model.VirtualLine> _virtualLines = new ObservableCollection<Model.VirtualLine>();
		readonly ObservableCollection<AxiaNode> _axiaNodes = new ObservableCollection<AxiaNode>();
		DelegateCommand _addNodeCommand;
		DelegateCommand<InputType?> _addDevicePinCommand;
		DelegateCommand _editNodeCommand;
		DelegateCommand _removeNodeCommand;
		DelegateCommand _addVirtualLineCommand;
		DelegateCommand _addVirtualInputGroupCommand;
		Model.MatrixPin _selectedMatrixPin;
		/// <summary>
		/// May hold a VirtualLine (including a VirtualInputGroup) or a MatrixPin; the edit and
		/// remove handlers branch on which.
		/// </summary>
		object _selectedVirtualLine;
		DelegateCommand _editMatrixPinOrVirtualLine;
		DelegateCommand _editVirtualLine;
		DelegateCommand<MatrixPin> _editMatrixPin;
		DelegateCommand _removeVirtualLine;
		#endregion Fields

		#region Constructors
		/// <summary>
		/// The assignments inside the condition store both containers. If inputCont is null,
		/// short-circuiting skips storing outputContainer, but the exception is thrown either way.
		/// Load runs here, so the collections are filled before any binding reads them.
		/// </summary>
		public MatrixConfigViewModel(IDialogWindow view, IValueContainer inputCont, IValueContainer outputContainer, IValueContainer confNode)
			: base(view, confNode)
		{
			if ((_intputContainer = inputCont) == null || (_outputContainer = outputContainer) == null)
				throw new ArgumentNullException();
			Load();
		}
		#endregion Constructors

		#region Properties
		public ObservableCollection<Model.MatrixPin> OutMatrixPins
		{
			get { return _outMatrixPins; }
		}
		public ObservableCollection<Model.MatrixPin> InputMatrixPins
		{
			get { return _inputMatrixPins; }
		}
		public ObservableCollection<Model.VirtualLine> VirtualLines
		{
			get { return _virtualLines; }
		}
		public ObservableCollection<AxiaNode> AxiaNodes
		{
			get { return _axiaNodes; }
		}
		#endregion Properties

		#region Methods
		void Load()
		{
			// Builds a backslash-separated path of three constant segments to the matrix unit. If
			// the unit is absent, the dialog starts empty. A unit whose type tag differs from the
			// axia constant throws; a missing tag is read as the empty default.
			if (_intputContainer == null) return;
			string configNodePath = string.Format("{0}\\{1}\\{2}", ConstantLibrary.MatrixConfigProperty, ConstantLibrary.DevicesProperty, ConstantLibrary.MatrixUnitProperty);
			IValueContainer unit = _intputContainer.FindNode(configNodePath);
			if (unit == null) return;
			if (VCLoader.Load(unit, ConstantLibrary.DeviceTypeTagProperty, string.Empty) != ConstantLibrary.axiaProperty)
				throw new FentetorException("Unknow matrix type");

			// Physical pins are loaded before virtual lines and groups. This is needed because
			// groups are handed _inputMatrixPins at construction.
			IValueContainer inputs = unit.FindNode(ConstantLibrary.InputsProperty);
			if (inputs != null)
				foreach (IValueContainer inputNode in inputs)
					_inputMatrixPins.Add(new MatrixPin(inputNode, InputType.Input));

			IValueContainer outputs = unit.FindNode(ConstantLibrary.OutputsProperty);
			if (outputs != null)
				foreach (IValueContainer outputNode in outputs)
					_outMatrixPins.Add(new Model.MatrixPin(outputNode, InputType.Output));

			string virtualLinesPath = string.Format("{0}\\{1}", ConstantLibrary.MatrixConfigProperty, ConstantLibrary.VirtualLinesProperty);
			IValueContainer virtuaLinesCont = _intputContainer.FindNode(virtualLinesPath);
			if (virtuaLinesCont != null)
				foreach (IValueContainer vlCont in virtuaLinesCont)
				{
					Model.VirtualLine vLine = new Model.VirtualLine(vlCont);
					// Adds the line to VirtualLines and appends its generated input and output
					// pins after the physical ones.
					AddVirtualLine(vLine);
				}
			string automationPath = string.Format("{0}\\{1}", ConstantLibrary.MatrixConfigProperty, ConstantLibrary.AutomationProperty);
			IValueContainer automationCont = _intputContainer.FindNode(automationPath);
			if (automationCont != null)
				foreach (IValueContainer vigCont in automationCont)
				{
					Model.VirtualInputGroup vInputGroup = new Model.VirtualInputGroup(vigCont, _inputMatrixPins);
					AddVirtualLine(vInputGroup);
				}
			// Runs only once every line and group is in VirtualLines and every input pin is
			// loaded. Each group therefore builds its inner inputs against the complete input pin
			// collection.
			foreach (VirtualInputGroup group in VirtualLines.OfType<VirtualInputGroup>())
			{//create actual sub item
				group.InitializeInnerInputs();
			}

			IValueContainer devConf = unit.FindNode(ConstantLibrary.DeviceConfigProperty);
			if (devConf != null)
				foreach (IValueContainer axiaNode in devConf)
				{
					_axiaNodes.Add(new AxiaNode(axiaNode));
				}
		}

		void Save()
		{
			// Mirrors the node paths Load reads, creating each level fresh under the output
			// container. Type and name are written as fixed values.
			if (_outputContainer == null) return;
			IValueContainer matrixConf = _outputContainer.CreateNode(ConstantLibrary.MatrixConfigProperty, string.Empty);
			IValueContainer devicesNode = matrixConf.CreateNode(ConstantLibrary.DevicesProperty, string.Empty);
			IValueContainer unit = devicesNode.CreateNode(ConstantLibrary.MatrixUnitProperty, string.Empty);
			unit.SetValue(ConstantLibrary.DeviceTypeTagProperty, ConstantLibrary.axiaProperty);
			unit.SetValue(ConstantLibrary.DeviceNameProperty, "AXIA commutator");
			IValueContainer devConf = unit.CreateNode(ConstantLibrary.DeviceConfigProperty, string.Empty);
			foreach (AxiaNode axiaNode in AxiaNodes)
				axiaNode.Save(devConf);
			IValueContainer outputs = unit.CreateNode(ConstantLibrary.OutputsProperty, string.Empty);
			// Only pins without an IVirtualLine are written. Pins of virtual lines are regenerated
			// from VirtualLines by AddVirtualLine on the next load.
			foreach (Model.MatrixPin mp in OutMatrixPins.Where(o => o.IVirtualLine == null))
				mp.Save(outputs);
			IValueContainer inputs = unit.CreateNode(ConstantLibrary.InputsProperty, string.Empty);
			foreach (Model.MatrixPin mp in InputMatrixPins.Where(o => o.IVirtualLine == null))
				mp.Save(inputs);
			IValueContainer virtualLines = matrixConf.CreateNode(ConstantLibrary.VirtualLinesProperty, string.Empty);
			// The exact-type test excludes VirtualInputGroup instances, which are written
			// separately under the automation node that Load reads them from.
			foreach (Model.VirtualLine vLine in VirtualLines.Where(o => o.GetType() == typeof(Model.VirtualLine)))
				vLine.Save(virtualLines);
			IValueContainer automation = matrixConf.CreateNode(ConstantLibrary.AutomationProperty, string.Empty);
			foreach (VirtualInputGroup vInputGroup in VirtualLines.OfType<VirtualInputGroup>())
				vInputGroup.Save(automation);
		}
		#endregion Methods

		#region OkCommand with Save
		public override DelegateCommand OkCommand
		{
			get
			{
				if (_okCommand == null)
					_okCommand = new DelegateCommand(() =>
					{
						// Save runs before the window closes, so an exception thrown by Save
						// propagates and the dialog stays open.
						Save();
						CloseWindow(true);
					});
				return _okCommand;
			}
		}
		#endregion OkCommand with Save

		#region Matrix pin's collection methods
		IList<Model.MatrixPin> GetMatrixPinsCollection(InputType inputType)
		{
			// Any type other than Input selects the output collection.
			return inputType == InputType.Input ? InputMatrixPins : OutMatrixPins;
		}
		void AddMatrixPin(Model.MatrixPin item)
		{
			IList<Model.MatrixPin> collection = GetMatrixPinsCollection(item.Type);
			// Uses the collection's Contains, so MatrixPin equality decides what counts as a
			// duplicate. A duplicate is asserted and logged instead of added.
			if (!collection.Contains(item))
				collection.Add(item);
			else FentetorException.AssertAndLog("This matrix pin is already exist in current collection");
		}
		void RemoveMatrixPin(Model.MatrixPin item)
		{
			IList<Model.MatrixPin> collection = GetMatrixPinsCollection(item.Type);
			if (collection.Contains(item)) collection.Remove(item);
		}
		public void RemoveMatrixPins(VirtualLine vLine)
		{
			// Pin ids are the line's MatrixId followed by its suffix, for example "VL1" with
			// SuffixIn "_in" gives "VL1_in". SingleOrDefault throws if two pins share an id.
			string inMatrixID = vLine.MatrixId + vLine.SuffixIn;
			MatrixPin mpIn = InputMatrixPins.Where(o => o.MatrixId == inMatrixID).SingleOrDefault();
			if (mpIn != null)
				InputMatrixPins.Remove(mpIn);
			string outMatrixID = vLine.MatrixId + vLine.SuffixOut;
			MatrixPin mpOut = OutMatrixPins.Where(o => o.MatrixId == outMatrixID).SingleOrDefault();
			if (mpOut != null)
				OutMatrixPins.Remove(mpOut);
			if (vLine is VirtualInputGroup)
			{
				VirtualInputGroup vig = (VirtualInputGroup)vLine;
				// Removes the group's inner inputs one at a time through the group itself. The
				// loop ends only because that call shrinks Inputs.
				while (vig.Inputs.Count > 0)
					vig.RemoveMatrixPin(vig.Inputs[0]);
			}
		}
		public void ChangeMatrixPin(IVirtualLine oldValue, IVirtualLine newValue)
		{
			// Pins are located with oldValue's id and suffixes. The caller must therefore run this
			// before overwriting the line with the new values, as EditVirtualLine_Executed does.
			string inMatrixID = oldValue.MatrixId + oldValue.SuffixIn;
			MatrixPin mpIn = InputMatrixPins.Where(o => o.MatrixId == inMatrixID).SingleOrDefault();
			if (mpIn != null)
				mpIn.SetValues(newValue);
			string outMatrixID = oldValue.MatrixId + oldValue.SuffixOut;
			MatrixPin mpOut = OutMatrixPins.Where(o => o.MatrixId == outMatrixID).SingleOrDefault();
			if (mpOut != null)
				mpOut.SetValues(newValue);
		}
		public void RemoveMatrixPin(IDevicePin pin)
		{
			IList<Model.MatrixPin> collection = GetMatrixPinsCollection(pin.Type);
			// Device-backed pins are matched by DeviceId within the collection for the pin's type.
			// RemoveClonedItem is called on the pin itself before it leaves the collection.
			MatrixPin mp = collection.Where(o => o.DeviceId == pin.DeviceId).SingleOrDefault();
			if (mp != null)
			{
				mp.RemoveClonedItem(mp);
				collection.Remove(mp);
			}
		}
		#endregion Matrix pin's collection methods

		#region Commands
		public object SelectedNodeItem
		{
			get { return _selectedNodeItem; }
			set
			{
				// No property change is raised; only the three node commands re-query CanExecute.
				_selectedNodeItem = value;
				AddDevicePinCommand.RaiseCanExecuteChanged();
				EditNodeCommand.RaiseCanExecuteChanged();
				RemoveNodeCommand.RaiseCanExecuteChanged();
			}
		}
		public DelegateCommand AddNodeCommand
		{
			get
			{
				if (_addNodeCommand == null)
					_addNodeCommand = new DelegateCommand(AddNode);
				return _addNodeCommand;
			}
		}
		public DelegateCommand<InputType?> AddDevicePinCommand
		{
			get
			{
				if (_addDevicePinCommand == null)
					_addDevicePinCommand = new DelegateCommand<InputType?>(AddDevicePin,
						p => p.HasValue && SelectedNodeItem != null);
				return _addDevicePinCommand;
			}
		}
		public DelegateCommand EditNodeCommand
		{
			get
			{
				if (_editNodeCommand == null)
					_editNodeCommand = new DelegateCommand(EditNode, () => SelectedNodeItem != null);
				return _editNodeCommand;
			}
		}
		public DelegateCommand RemoveNodeCommand
		{
			get
			{
				if (_removeNodeCommand == null)
					_removeNodeCommand = new DelegateCommand(RemoveNode, () => SelectedNodeItem != null);
				return _removeNodeCommand;
			}
		}
		public DelegateCommand AddVirtualLineCommand
		{
			get
			{
				if (_addVirtualLineCommand == null)
					_addVirtualLineCommand = new DelegateCommand(AddVirtualLine);
				return _addVirtualLineCommand;
			}
		}
		public DelegateCommand AddVirtualInputGroupCommand
		{
			get
			{
				if (_addVirtualInputGroupCommand == null)
					_addVirtualInputGroupCommand = new DelegateCommand(AddVirtualInputGroup);
				return _addVirtualInputGroupCommand;
			}
		}
		/// <summary>
		/// Shared by Load and both add dialogs, so loaded and newly created lines get their matrix
		/// pins the same way.
		/// </summary>
		void AddVirtualLine(Model.VirtualLine vLine)
		{
			VirtualLines.Add(vLine);
			AddMatrixPin(new Model.MatrixPin(vLine, InputType.Input));
			AddMatrixPin(new Model.MatrixPin(vLine, InputType.Output));
		}
		public Model.MatrixPin SelectedMatrixPin
		{
			get { return _selectedMatrixPin; }
			set
			{
				// SetProperty returns false when the value is unchanged. In that case the other
				// selection is kept and the commands are not refreshed.
				if (!SetProperty(ref _selectedMatrixPin, value, () => SelectedMatrixPin)) return;
				// The field is cleared directly, so no change notification is raised for
				// SelectedVirtualLine.
				_selectedVirtualLine = null;
				RemoveVirtualLine.RaiseCanExecuteChanged();
				EditMatrixPinOrVirtualLine.RaiseCanExecuteChanged();
			}
		}
		public object SelectedVirtualLine
		{
			get { return _selectedVirtualLine; }
			set
			{
				// Compares by reference, since the property is typed object.
				if (_selectedVirtualLine == value) return;
				_selectedMatrixPin = null;
				_selectedVirtualLine = value;
				RemoveVirtualLine.RaiseCanExecuteChanged();
				EditMatrixPinOrVirtualLine.RaiseCanExecuteChanged();
			}
		}
		public DelegateCommand EditMatrixPinOrVirtualLine
		{
			get
			{
				if (_editMatrixPinOrVirtualLine == null)
					_editMatrixPinOrVirtualLine = new DelegateCommand(() =>
					{
						// A selected matrix pin wins over a selected virtual line. The two setters
						// normally leave only one of them set.
						if (SelectedMatrixPin != null)
						{
							if (!EditMatrixPin.CanExecute(SelectedMatrixPin)) return;
							EditMatrixPin.Execute(SelectedMatrixPin);
						}
						else if (SelectedVirtualLine != null)
						{
							if (!EditVirtualLine.CanExecute()) return;
							EditVirtualLine.Execute();
						}
					}, () => (SelectedVirtualLine != null || SelectedMatrixPin != null));
				return _editMatrixPinOrVirtualLine;
			}
		}
		public DelegateCommand EditVirtualLine
		{
			get
			{
				if (_editVirtualLine == null)
					_editVirtualLine = new DelegateCommand(EditVirtualLine_Executed,
						() => SelectedVirtualLine != null);
				return _editVirtualLine;
			}
		}
		public DelegateCommand<MatrixPin> EditMatrixPin
		{
			get
			{
				if (_editMatrixPin == null)
					_editMatrixPin = new DelegateCommand<MatrixPin>(EditMatrixPin_Executed,
						p => p != null);
				return _editMatrixPin;
			}
		}
		public DelegateCommand RemoveVirtualLine
		{
			get
			{
				if (_removeVirtualLine == null)
					_removeVirtualLine = new DelegateCommand(RemoveVirtualLine_Executed,
						() => SelectedVirtualLine != null);
				return _removeVirtualLine;
			}
		}
		void AddNode()
		{
			AxiaNodeView view = new AxiaNodeView();
			AxiaNodeViewModel viewModel = new AxiaNodeViewModel(view, AxiaNodes, RootConfigurationNode);
			// The node is added only when the dialog is confirmed. The existing node list goes to
			// the child view model.
			if (viewModel.ShowDialog(View))
			{
				AxiaNodes.Add(viewModel.AxiaNode);
			}
		}
		void AddDevicePin(InputType? inputType)
		{
			DevicePinView view = new DevicePinView();
			// When a DevicePin is selected, the new pin is created under that pin's parent node.
			AxiaNode node = SelectedNodeItem is AxiaNode ? (AxiaNode)SelectedNodeItem :
				((DevicePin)SelectedNodeItem).Parent;
			DevicePin pin = new DevicePin(node);
			DevicePinViewModel viewModel = new DevicePinViewModel(view, pin, RootConfigurationNode) { Type = inputType.Value };
			if (viewModel.ShowDialog(View))
			{
				// The confirmed pin is attached to its node, and a matrix pin built from its
				// values joins the collection for its type.
				viewModel.Parent.AddPin(viewModel.DevicePin);
				var mp = new Model.MatrixPin();
				mp.SetValues(viewModel.DevicePin);
				AddMatrixPin(mp);
			}
		}
		void EditNode()
		{
			// The dialog edits a clone, so cancelling leaves the original untouched. On OK,
			// SetValues copies the result into the original object, which stays in its
			// collections.
			object cloned = ((ICloneable)SelectedNodeItem).Clone();
			if (SelectedNodeItem is AxiaNode)
			{
				AxiaNodeView view = new AxiaNodeView();
				AxiaNodeViewModel viewModel = new AxiaNodeViewModel(view, (AxiaNode)cloned, AxiaNodes, RootConfigurationNode)
				{ IsEdit = true };
				if (viewModel.ShowDialog(View))
				{
					((AxiaNode)SelectedNodeItem).SetValues(viewModel.AxiaNode);
				}
			}
			else
			{
				DevicePinView view = new DevicePinView();
				DevicePinViewModel viewModel = new DevicePinViewModel(view, (DevicePin)cloned, RootConfigurationNode) { IsEdit = true };
				if (viewModel.ShowDialog(View))
				{
					((DevicePin)SelectedNodeItem).SetValues(viewModel.DevicePin);
				}
			}
		}

		void RemoveNode()
		{
			MessageBoxResult result = MessageBox.Show((Window)View, MatrixConfigurator.Properties.Resources.RemoveItemQuestion,
				MatrixConfigurator.Properties.Resources.RemoveItemTitle, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
			if (result != MessageBoxResult.OK) return;
			if (SelectedNodeItem is DevicePin)
			{
				DevicePin pin = (DevicePin)SelectedNodeItem;
				// The matrix pin is removed while the device pin is still attached to its parent.
				RemoveMatrixPin(pin); pin.Parent.RemovePin(pin);
			}
			else
			{
				AxiaNode node = (AxiaNode)SelectedNodeItem;
				// Only matrix pins are removed while iterating; node.Pins itself is not modified
				// during the loop.
				foreach (DevicePin pin in node.Pins) RemoveMatrixPin(pin);
				AxiaNodes.Remove(node);
			}
		}

		void AddVirtualLine()
		{
			VirtualLineView view = new VirtualLineView();
			VirtualLineViewModel viewModel = new VirtualLineViewModel(view, VirtualLines, RootConfigurationNode);
			if (viewModel.ShowDialog(View))
			{
				AddVirtualLine(viewModel.VirtualLine);
			}
		}
		void AddVirtualInputGroup()
		{
			VirtualInputGroupView view = new VirtualInputGroupView();
			VirtualInputGroup group = new VirtualInputGroup(InputMatrixPins);
			VirtualInputGroupViewModel viewModel = new VirtualInputGroupViewModel(view, group, VirtualLines, RootConfigurationNode);
			if (viewModel.ShowDialog(View))
			{
				AddVirtualLine(viewModel.VirtualLine);
			}
		}
		void EditVirtualLine_Executed()
		{
			if (SelectedVirtualLine is Model.VirtualLine)//if we have default virtual line edit it
			{
				// A VirtualInputGroup also passes the VirtualLine test above, so this flag picks
				// the group dialog and view model.
				bool isInputGroup = SelectedVirtualLine is VirtualInputGroup;
				object cloned = ((ICloneable)SelectedVirtualLine).Clone();
				IDialogWindow view;
				VirtualLineViewModel viewModel;
				if (isInputGroup)
				{
					view = new VirtualInputGroupView();
					viewModel = new VirtualInputGroupViewModel(view, (VirtualInputGroup)cloned, VirtualLines, RootConfigurationNode);
				}
				else
				{
					view = new VirtualLineView();
					viewModel = new VirtualLineViewModel(view, (VirtualLine)cloned, VirtualLines, RootConfigurationNode);
				}
				viewModel.IsEdit = true;
				if (viewModel.ShowDialog(View))
				{
					// Pins are renamed first, while SelectedVirtualLine still carries the old id
					// and suffixes, and only then is the line overwritten.
					ChangeMatrixPin((IVirtualLine)SelectedVirtualLine, viewModel.VirtualLine);
					((ISetValues<IVirtualLine>)SelectedVirtualLine).SetValues(viewModel.VirtualLine);
				}
			}
			else//if we have virtual matrix pin edit it
			{
				// In this branch the selection is a matrix pin inside a group. The cast throws for
				// anything else.
				var matrixPin = (Model.MatrixPin)SelectedVirtualLine;
				if (EditVirtualLine.CanExecute())
				{
					// Pins that have a Parent are made read-only only for the duration of the
					// modal edit, then restored.
					if (matrixPin.Parent != null) matrixPin.IsReadOnly = true;
					EditMatrixPin.Execute(matrixPin);
					if (matrixPin.Parent != null) matrixPin.IsReadOnly = false;
				}
			}
		}
		void EditMatrixPin_Executed(MatrixPin item)
		{
			// The dialog edits a clone. RemoveClonedItem then runs for the clone whether the
			// dialog is confirmed or cancelled.
			var cloned = (MatrixPin)item.Clone();
			MatrixPinView view = new MatrixPinView();
			MatrixPinViewModel viewModel = new MatrixPinViewModel(view,
				cloned, GetMatrixPinsCollection(item.Type), RootConfigurationNode);
			if (viewModel.ShowDialog(View))
			{
				item.SetValues(viewModel.MatrixPin);
			}
			item.RemoveClonedItem(cloned);
		}
		void RemoveVirtualLine_Executed()
		{
			MessageBoxResult result = MessageBox.Show((Window)View, Resources.RemoveItemQuestion, 
				Resources.RemoveItemTitle, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
			if (result != MessageBoxResult.OK) return;
			// A selected line loses both its entry and its generated pins. A selected matrix pin
			// is removed only when it belongs to a group, and other pins are left in place.
			if (SelectedVirtualLine is Model.VirtualLine)
			{
				Model.VirtualLine vLine = (Model.VirtualLine)SelectedVirtualLine;
				VirtualLines.Remove(vLine);
				RemoveMatrixPins(vLine);
			}
			else if (SelectedVirtualLine is MatrixPin)
			{
				var mp = (MatrixPin)SelectedVirtualLine;
				if (mp.IVirtualLine is VirtualInputGroup)
				{
					var vig = (VirtualInputGroup)mp.IVirtualLine;
					vig.RemoveMatrixPin(mp);
				}
			}
		}

		#endregion Commands
	}

}
