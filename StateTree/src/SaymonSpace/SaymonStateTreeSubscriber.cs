/*
 * Listens to state tree events and mirrors the tree into a SaymonObject tree that is handed to a
 * sync manager. An event climbs to its namespace root, stores it and starts a one-shot 100 ms
 * timer. When the timer fires, the whole tree is re-read under a lock: objects are marked, each
 * namespace and each non-empty matrix is sent to the state manager by backslash path, untouched
 * objects are emptied, and the root goes to UpdateRoot. Events are ignored until the API proxy is
 * initialised and syncing is active.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Solrovan.Sys;
using D3API.Common.Helpers;
using Newtonsoft.Json.Linq;
using StateTree.SaymonSpace.BL;
using StateTree.SaymonSpace.BL.Configs;
using StateTree.SaymonSpace.BL.States;
using StateTree.StateTreeSpace;

namespace StateTree.SaymonSpace
{
	public class SaymonStateTreeSubscriber : IStateTreeSubscriber
	{
		private StateTreeSpace.StateTreeSpace _stateTreeRoot;
		private readonly ISaymonSettings _settingsAction;

		private readonly SaymonObjectStateManager _objectStateManager;
		private readonly SaymonSyncManager _saymonSyncManager;
		private readonly SaymonApiProxy _saymonApiProxy;

		private readonly System.Timers.Timer _syncTimer;
		private readonly object _parseLock = new object();

		public SaymonStateTreeSubscriber(ISaymonSettings settings_action)
		{
			_settingsAction = settings_action;

			var config_manager = SaymonObjectConfigManager.Build();
			_objectStateManager = new SaymonObjectStateManager(config_manager);
			_saymonApiProxy = new SaymonApiProxy();
			_saymonSyncManager = new SaymonSyncManager(_saymonApiProxy);

			_syncTimer = new System.Timers.Timer(100);
			// The lock keeps two elapsed handlers from running mark, parse and clean over the
			// shared state manager at the same time.
			_syncTimer.Elapsed += (sender, args) => { lock (_parseLock) ParseTreeRoot(); };
			// The timer fires once per Start, so a parse happens only after an event.
			_syncTimer.AutoReset = false;

			Init();
		}

		public void Init()
		{
			_objectStateManager.Init(_settingsAction.DataObjectId, _settingsAction.NestedObjectClassId);
			_saymonApiProxy.Init(_settingsAction.Uri, _settingsAction.AuthToken);
			_saymonSyncManager.IsActive = _settingsAction.IsActive;
		}

		#region StateTree Observer Pattern Methods

		public void OnCreate(IStateTreeNode tree_node)
		{
			OnStateUpdated(tree_node);
		}

		public void OnRename(string old_name, IStateTreeNode tree_node)
		{
			OnStateUpdated(tree_node);
		}

		public void OnDelete(IStateTreeNode tree_node)
		{
			OnStateUpdated(tree_node);
		}

		public void OnValueChanged(object old_value, IStateTreeNode tree_node)
		{
			OnStateUpdated(tree_node);
		}

		public void OnObjectChanged(IStateTreeNode tree_node)
		{
			OnStateUpdated(tree_node);
		}

		#endregion

		public void Close()
		{
			if (_saymonSyncManager != null)
				_saymonSyncManager.Dispose();

			if (_saymonApiProxy != null)
				_saymonApiProxy.Dispose();
		}

		#region Base Methods

		private void OnStateUpdated(IStateTreeNode tree_node)
		{
			if (!_saymonApiProxy.Inited || !_saymonSyncManager.IsActive)
				return;

			// Попытка найти главный узел
			IStateTreeNode root_node = tree_node;

			// The climb gives up on the 102nd step up, so a node with more ancestors than that
			// never triggers a parse.
			int root_tries_count = 0; // Для защиты от бесконечного цикла, если в любом случае не придем к рутовой ноде
			while (root_node.ParentNode != null)
			{
				root_node = root_node.ParentNode;
				if (root_tries_count++ > 100)
					return;
			}

			// Установка рутового узла
			if (root_node.NodeType != StateTreeNodeType.NodeNamespace)
				return;

			var tree_node_root = root_node as StateTreeSpace.StateTreeSpace;
			if (tree_node_root == null)
				return;

			// Only the latest root is kept; the parse reads whichever root was stored last.
			_stateTreeRoot = tree_node_root;
			_syncTimer.Start();
		}

		private void ParseTreeRoot()
		{
			StateTreeSpace.StateTreeSpace tree_node_root = _stateTreeRoot;
			if (tree_node_root == null)
				return;

			var first_children_level = tree_node_root
				.GetChildren()
				.OfType<StateTreeSpace.StateTreeSpace>();

			// Keeps one pass from visiting the same namespace twice.
			var checked_nodes = new HashSet<StateTreeSpace.StateTreeSpace>();

			_objectStateManager.MarkSaymonObjects();
			foreach (var item in first_children_level)
				ParseNode(item, checked_nodes);
			_objectStateManager.CleanUnMarkedSaymonObjects();

			_saymonSyncManager.UpdateRoot(_objectStateManager.RootObject);
		}

		private void ParseNode(StateTreeSpace.StateTreeSpace node, ISet<StateTreeSpace.StateTreeSpace> checked_nodes, string parent_path = "")
		{
			if (node == null || string.IsNullOrEmpty(node.ID) || checked_nodes.Contains(node))
				return;

			checked_nodes.Add(node);

			// Paths are built from IDs: namespace Srv under the root gives \Srv, and its matrix
			// cpu gives \Srv\cpu.
			string node_path = $"{parent_path}\\{node.ID}";
			// Under the default mapping this stores an empty array, which keeps the namespace's
			// object marked.
			_objectStateManager.UpdateData(node_path);

			foreach (IStateTreeNode node_child in node.GetChildren())
			{
				switch (node_child.NodeType)
				{
					case StateTreeNodeType.NodeNamespace:
						ParseNode(node_child as StateTreeSpace.StateTreeSpace, checked_nodes, node_path);
						break;
					case StateTreeNodeType.NodeMatrix:
						JArray value = TreeMatrixToJArray(node_child as IStateTreeMatrix);
						// Empty matrices are not sent, so their objects stay unmarked and are
						// emptied by the clean pass.
						if (value.Any())
							_objectStateManager.UpdateData($"{node_path}\\{node_child.ID}", value);
						break;
				}
			}
		}

		private JArray TreeMatrixToJArray(IStateTreeMatrix state_tree_matrix)
		{
			if (state_tree_matrix == null)
				return new JArray();

			var result = new JArray();
			foreach (var item in state_tree_matrix.MatrixValues)
			{
				var new_property = new JObject();
				foreach (var value in item.Value)
				{
					// Cells without a tag are dropped; null values become empty strings.
					if (value.Tag == null)
						continue;

					try
					{
						new_property.Add(new JProperty(value.Tag.ToString(), value.Value ?? ""));
					}
					catch (Exception e)
					{
						// A second cell with the same tag makes JObject.Add throw; the error is
						// logged and the first value kept.
						DebugLog.DoDbgLog("SaymonStateTreeSubscriber", "TreeMatrixToJArray", e.GetExpandedException());
					}
				}

				// Rows that yield no properties are left out.
				if (new_property.Properties().Any())
					result.Add(new_property);
			}

			return result;
		}

		#endregion
	}
}
