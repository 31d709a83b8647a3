/*
 * Dialog view model that edits a tree of data sources, variables and selectors, fetched over a
 * net.tcp WCF channel to a localhost port. The tree is loaded lazily the first time RootNode is
 * read. The add, edit and remove commands change the models and their State values locally,
 * without calling the service. ApplyCommand is enabled only while the root model's State is
 * Updated, and the root's StateChanged event makes it re-check that. OK and Apply collect the
 * changed items from the root and send them in one call, and CloseWindow closes the channel
 * factory and unhooks the root handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using ICSharpCode.TreeView;
using Microsoft.Practices.Prism.Commands;
using Solrovan;
using Solrovan.Helpers;
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Practices.Prism.Extender.ViewModel;
using ValueRemoteSource.Client.Model;
using ValueRemoteSource.Client.View;
using ValueRemoteSource.Client.Properties;
using Solrovan.Sys;

namespace ValueRemoteSource.Client.ViewModel
{
	class ConfigurationViewModel : DialogValidatableViewModelPosition
	{
		#region Constructors

		/// <summary>
		/// Only the channel factory is built here, and no connection is opened. Channels are
		/// created per call in RootNode and SendChangesToServer, with message, buffer and pool
		/// sizes capped at 256 KB (262144 bytes).
		/// </summary>
		public ConfigurationViewModel(IDialogWindow view, Int64 portNumber, IValueContainer confNode)
			: base(view, confNode)
		{
			string connectionString = string.Format("net.tcp://localhost:{0}/", portNumber);
			_channelFactory = new ChannelFactory<IValueRemoteSourceContract>(new NetTcpBinding { MaxReceivedMessageSize = 256 * 1024, MaxBufferSize = 256 * 1024, MaxBufferPoolSize = 256 * 1024 },
																			 new EndpointAddress(connectionString));
			DebugLog.DoDbgLog(Constants.ValueRemoteSourceClient, @"Created ChannelFactory", string.Format(@"Connection string: {0}", connectionString),
							  EVT_LOG_TYPE.DL_TEXT);
		}

		#endregion

		#region Fields

		/// <summary>
		/// Label for the add button, replaced with "&lt;Add&gt; &lt;type&gt; ..." whenever a
		/// non-null item is selected.
		/// </summary>
		private string _addCommandText = Resources.AddButton;
		private ChannelFactory<IValueRemoteSourceContract> _channelFactory;
		/// <summary>
		/// Null until RootNode is first read, and then it caches the loaded tree.
		/// </summary>
		private SharpTreeNodeAdapter _rootNode;
		private SharpTreeNodeAdapter _selectedItem;
		private DelegateCommand<SharpTreeNodeAdapter> _addDataSourceCommand;
		private DelegateCommand _addCommand;
		private DelegateCommand _editCommand;
		private DelegateCommand _removeCommand;
		private DelegateCommand _applyCommand;

		#endregion

		#region Properties

		public SharpTreeNodeAdapter RootNode
		{
			get
			{
				// The tree is loaded once. If the fetch fails, this view model keeps returning an
				// empty root for the rest of its life.
				if (_rootNode != null)
				{
					return _rootNode;
				}

				_rootNode = new SharpTreeNodeAdapter(new RootTreeNode());
				// The handler is hooked before any children are attached, so state changes in the
				// loaded tree reach ApplyCommand.
				_rootNode.Node.StateChanged += StateChagedHandler;

				PropertyTreeNodeContract[] nodes = null;
				IValueRemoteSourceContract webGateServiceProxy = null;
				try
				{
					// A fresh channel is used for this single call and disposed in finally.
					webGateServiceProxy = _channelFactory.CreateChannel();
					nodes = webGateServiceProxy.GetNodes();
				}
				catch (CommunicationException e)
				{
					FentetorException.AssertAndLog("ValueRemoteSource.Client CommunicationException, can not Get configurations from service", e);
					// Clearing the proxy keeps finally from disposing a channel that has faulted,
					// since its Close would throw again.
					webGateServiceProxy = null;
				}
				finally
				{
					if (webGateServiceProxy != null)
					{
						((IDisposable)webGateServiceProxy).Dispose();
					}
				}

				if (nodes != null)
				{
					foreach (PropertyTreeNodeContract node in nodes)
					{
						// Top-level models get the root model as their parent, which matches what
						// the contract constructor does for deeper levels.
						node.Current.Parent = _rootNode.Node;
						_rootNode.Children.Add(new SharpTreeNodeAdapter(node));
					}
				}
				return _rootNode;
			}
		}

		public SharpTreeNodeAdapter SelectedItem
		{
			get { return _selectedItem; }
			set
			{
				// If the value is unchanged, nothing else runs.
				if (!SetProperty(ref _selectedItem, value, () => SelectedItem))
				{
					return;
				}

				if (_selectedItem != null)	// Если пусто, то выпендриваться не будем, а оставим кнопку создания как есть
				{
					string addCommandText = string.Empty;
					// Selecting a DataSource shows the Variable description, and selecting a
					// Variable or Selector shows the Selector description. For Root or any other
					// type, the type part is an empty string.
					switch (_selectedItem.Node.NodeType)
					{
						case NodeTypeEnum.DataSource:
							addCommandText = NodeTypeEnum.Variable.GetDescription();
							break;

						case NodeTypeEnum.Variable:
						case NodeTypeEnum.Selector:
							addCommandText = NodeTypeEnum.Selector.GetDescription();
							break;
					}
					AddCommandText = string.Format("{0} {1} ...", Resources.Add, addCommandText);
				}

				// All three item commands depend on the selection, so they are re-queried after
				// every change, including a change to null.
				foreach (DelegateCommandBase command in new DelegateCommandBase[] { AddCommand, EditCommand, RemoveCommand })
				{
					command.RaiseCanExecuteChanged();
				}
			}
		}

		public string AddCommandText
		{
			get { return _addCommandText; }
			set { SetProperty(ref _addCommandText, value, () => AddCommandText); }
		}
		#endregion

		#region Commands

		public DelegateCommand<SharpTreeNodeAdapter> AddDataSourceCommand
		{
			get
			{
				if (_addDataSourceCommand == null)
				{
					// The target node comes in as the command parameter instead of being taken
					// from the current selection.
					_addDataSourceCommand = new DelegateCommand<SharpTreeNodeAdapter>(a => { AddCommandHandler(a); });
				}
				return _addDataSourceCommand;
			}
		}

		public DelegateCommand AddCommand
		{
			get
			{
				if (_addCommand == null)
				{
					_addCommand = new DelegateCommand(() => { AddCommandHandler(null); }, () => SelectedItem != null);
				}
				return _addCommand;
			}
		}

		/// <summary>
		/// The kind of child comes from the selected node's type: Root gets a data source,
		/// DataSource a variable, and Variable or Selector a selector. The new model is created
		/// with no parent and edited in a modal dialog. It is attached to the tree only if the
		/// dialog returns true.
		/// </summary>
		private void AddCommandHandler(SharpTreeNodeAdapter sharpTreeNode)
		{
			PropertyTreeNode model = null;
			DialogPropertyTreeNode viewModel = null;
			SharpTreeNodeAdapter oldSelectedItem = null;
			// A node passed in becomes the selection, and the previous selection is restored only
			// if the dialog is cancelled.
			if (sharpTreeNode != null)
			{
				oldSelectedItem = SelectedItem;
				SelectedItem = sharpTreeNode;
			}
			IDialogWindow view;
			switch (SelectedItem.Node.NodeType)
			{
				case NodeTypeEnum.Root:
					view = new DataSourceWindow();
					model = new DataSourcePropertyTreeNode(null);
					viewModel = new DataSourcePropertyDialog(view, (DataSourcePropertyTreeNode)model, RootConfigurationNode);						
					break;

				case NodeTypeEnum.DataSource:
					view = new VariableWindow();
					model = new VariablePropertyTreeNode(null);
					// The names of the variables already under this data source are passed to the
					// dialog.
					viewModel = new VariablePropertyDialog(view, (VariablePropertyTreeNode)model, SelectedItem.Children.Cast<SharpTreeNodeAdapter>().Select(o => o.Node.Name).ToArray(), RootConfigurationNode);
					break;

				case NodeTypeEnum.Variable:
				case NodeTypeEnum.Selector:
					DataSourcePropertyTreeNode parentDataSource = SelectedItem.Node.GetParentNodeWithType<DataSourcePropertyTreeNode>();
					// When the selected node is a Selector, it is itself the parent selector. For
					// a Variable, the nearest Selector ancestor is looked up, and it may be
					// absent, which gives a null parent type.
					SelectorPropertyTreeNode parentSelector = SelectedItem.Node.NodeType == NodeTypeEnum.Selector ? (SelectorPropertyTreeNode)SelectedItem.Node : SelectedItem.Node.GetParentNodeWithType<SelectorPropertyTreeNode>();
					SelectorTypeEnum? parentSelectorType = null;
					if (parentSelector != null)
					{
						parentSelectorType = parentSelector.SelectedSelectorType;
					}
					view = new SelectorWindow();
					model = new SelectorPropertyTreeNode(null);
					viewModel = new SelectorPropertyDialog(view, (SelectorPropertyTreeNode)model, parentDataSource.SelectedDocumentType, parentSelectorType, RootConfigurationNode);
					break;
				default:
					break;
			}

			if (viewModel.ShowDialog(View))
			{
				model.Parent = SelectedItem.Node;
				
				// UpdateParentState runs while the new model is NotChanged, and only after that is
				// the model marked Inserted.
				model.State = NodeState.NotChanged;
				model.UpdateParentState();
				model.State = NodeState.Inserted;
				
				SharpTreeNodeAdapter newNode = new SharpTreeNodeAdapter(model);
				SelectedItem.Children.Add(newNode);
				// Selecting the new node also refreshes the add button text and the command
				// states.
				SelectedItem = newNode;
			}
			else
			{
				// Restores the selection only when the command parameter had replaced it.
				if (oldSelectedItem != null)
				{
					SelectedItem = oldSelectedItem;
				}
			}
		}

		public DelegateCommand EditCommand
		{
			get
			{
				if (_editCommand == null)
				{
					// Root can't be edited or removed. Reading RootNode here also triggers the
					// lazy load if it hasn't run yet.
					_editCommand = new DelegateCommand(EditCommandHandler, () => SelectedItem != null && SelectedItem != RootNode);
				}
				return _editCommand;
			}
		}

		private DocumentTypeEnum GetDataSourceType(SharpTreeNodeAdapter sharpTreeNode)
		{
			DocumentTypeEnum? dsType = null;
			PropertyTreeNode parent = sharpTreeNode.Node;
			while ((parent = parent.Parent) != null)
			{
				var dsNode = parent as DataSourcePropertyTreeNode;
				if (dsNode != null)
				{
					dsType = dsNode.SelectedDocumentType;
					break;
				}
			}
			if (dsType == null)
			{
				FentetorException.AssertAndLog("DataSourceNode can not find");
			}

			return (DocumentTypeEnum)dsType;
		}

		/// <summary>
		/// The dialog edits a clone, so cancelling leaves the live model untouched. On OK, the
		/// dialog's TreeNode is copied into the live node with SetValue.
		/// </summary>
		private void EditCommandHandler()
		{
			PropertyTreeNode model = (PropertyTreeNode)SelectedItem.Node.Clone();
			DialogPropertyTreeNode viewModel = null;
			IDialogWindow view;
			switch (SelectedItem.Node.NodeType)
			{
				case NodeTypeEnum.DataSource:
					view = new DataSourceWindow();
					viewModel = new DataSourcePropertyDialog(view, (DataSourcePropertyTreeNode)model, RootConfigurationNode);
					break;

				case NodeTypeEnum.Variable:
					view = new VariableWindow();
					IEnumerable<SharpTreeNodeAdapter> variables = SelectedItem.Parent.Children.Cast<SharpTreeNodeAdapter>();
					// Keeps the names of sibling variables whose name differs from the edited one.
					// For example, siblings A, B and C with B being edited give [A, C].
					string[] notIncludeNames = variables.Where(o => o.Node.Name != model.Name).Select(o => o.Node.Name).ToArray();
					viewModel = new VariablePropertyDialog(view, (VariablePropertyTreeNode)model, notIncludeNames, RootConfigurationNode);
					break;

				case NodeTypeEnum.Selector:
					DataSourcePropertyTreeNode parentDataSource = SelectedItem.Node.GetParentNodeWithType<DataSourcePropertyTreeNode>();
					// For a Selector, the nearest ancestor selector is looked up, so the type
					// passed to the dialog is the parent's and not the node's own.
					SelectorPropertyTreeNode parentSelector = SelectedItem.Node.GetParentNodeWithType<SelectorPropertyTreeNode>();
					SelectorTypeEnum? parentSelectorType = null;
					if (parentSelector != null)
					{
						parentSelectorType = parentSelector.SelectedSelectorType;
					}
					view = new SelectorWindow();
					viewModel = new SelectorPropertyDialog(view, (SelectorPropertyTreeNode)model, parentDataSource.SelectedDocumentType, parentSelectorType, RootConfigurationNode);
					break;
				default:
					break;
			}

			if (viewModel.ShowDialog(View))
			{
				SelectedItem.Node.SetValue(viewModel.TreeNode);
			}
		}

		public DelegateCommand RemoveCommand
		{
			get
			{
				if (_removeCommand == null)
				{
					_removeCommand = new DelegateCommand(RemoveCommandHandler, () => SelectedItem != null && SelectedItem != RootNode);
				}
				return _removeCommand;
			}
		}

		/// <summary>
		/// A node in Inserted state is taken out of the tree outright. Any other node stays in the
		/// tree, hidden and marked Deleted, so the root still holds it when changes are gathered.
		/// </summary>
		private void RemoveCommandHandler()
		{
			SharpTreeNodeAdapter objToRemove = SelectedItem;
			PropertyTreeNode node = objToRemove.Node;
			if (node.State == NodeState.Inserted)
			{
				// Without a parent adapter there is nothing to remove from, so the call only logs
				// and stops.
				if (objToRemove.Parent == null)
				{
					FentetorException.AssertAndLog("Parent can not be a null when you removed item");
					return;
				}
				objToRemove.Parent.Children.Remove(objToRemove);
			}
			else
			{
				node.UpdateParentState();
				node.State = NodeState.Deleted;
				objToRemove.IsHidden = true;
			}
		}
		#endregion

		/// <summary>
		/// _rootNode is checked directly instead of through RootNode, so closing never triggers a
		/// load from the service.
		/// </summary>
		public override void CloseWindow(bool DialogResult)
		{
			base.CloseWindow(DialogResult);
			if (_channelFactory != null)
			{
				_channelFactory.Close();
			}

			if (_rootNode != null)
			{
				_rootNode.Node.StateChanged -= StateChagedHandler;
			}
		}

		private void StateChagedHandler()
		{
			ApplyCommand.RaiseCanExecuteChanged();
		}

		#region OkCommand & ApplyCommnad

		/// <summary>
		/// Gathers the changed items from the root and sends them in one ReceivedChanges call on a
		/// fresh channel, and with no changes nothing is sent. A communication failure keeps the
		/// window open even for OK. A successful close calls the base CloseWindow directly.
		/// </summary>
		private void SendChangesToServer(bool closeWindow)
		{
			IEnumerable<PropertyTreeNodeContract> changedItems = PropertyTreeNodeContract.GetChangedItems(RootNode);
			if (changedItems != null && changedItems.Any())
			{
				IValueRemoteSourceContract webGateServiceProxy = null;
				try
				{
					webGateServiceProxy = _channelFactory.CreateChannel();
					webGateServiceProxy.ReceivedChanges(changedItems);
				}
				catch (CommunicationException e)
				{
					FentetorException.AssertAndLog("ValueRemoteSource.Client CommunicationException, can not Send Changes to service", e);
					webGateServiceProxy = null;
					closeWindow = false;
				}
				finally
				{
					if (webGateServiceProxy != null)
					{
						((IDisposable)webGateServiceProxy).Dispose();
					}
				}
			}

			if (closeWindow)
			{
				base.CloseWindow(true);
			}
		}

		public override DelegateCommand OkCommand
		{
			get
			{
				if (_okCommand == null)
				{
					// OK sends the changes and then closes the window.
					_okCommand = new DelegateCommand(() => SendChangesToServer(true));
				}
				return _okCommand;
			}
		}

		public DelegateCommand ApplyCommand
		{
			get
			{
				if (_applyCommand == null)
				{
					// Apply sends without closing.
					_applyCommand = new DelegateCommand(() => SendChangesToServer(false), () => RootNode.Node.State == NodeState.Updated);
				}
				return _applyCommand;
			}
		}
		#endregion
	}
}
