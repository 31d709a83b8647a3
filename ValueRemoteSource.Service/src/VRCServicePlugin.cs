/*
 * Kernel plugin that exposes the data-source configuration as a net.tcp service on localhost. On
 * creation it loads the saved source trees from plugin-shared settings and builds a data source
 * per tree, whose timer starts at once, before the host opens. Clients push change sets through
 * ReceivedChanges, which reconciles them into the live trees node by node by ID and State, and
 * read the current trees and last values through GetNodes. On shutdown it closes the host,
 * disposes every source, clears the runtime values and serializes the trees back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrovan.Plugins;
using System.ServiceModel;
using ValueRemoteSource.Client.Model;
using Solrovan.Sys;
using ValueRemoteSource.Client.ViewModel;
using System.Timers;
using Solrovan.Serialization;
using Solrovan;
using ValueRemoteSource.Client;
using ValueRemoteSource.Client.Helpers;

namespace ValueRemoteSource.Service
{
    [DependsFrom(typeof(VRCMenuExtender))]
    [Extender("KernelPlugins")]
    public class VRCServicePlugin : D3API.Common.Plugin.BasePlugin, IValueRemoteSourceContract
    {

        #region Attributes

        private ServiceHost _servHost;
        private VCSerializer _vcSerializer;
        /// <summary>
        /// Static because the service host is built from this type rather than from this object, so
        /// the instances WCF creates to serve calls must reach the same sources.
        /// </summary>
        private static readonly List<AbstractDataSource> _propertyNodes = new List<AbstractDataSource>();

        #endregion Attributes

        #region Properties

        private VCSerializer vcSerializer
        {
            get
            {
                if (_vcSerializer == null)
                {
                    _vcSerializer = new VCSerializer();
                }
                return _vcSerializer;
            }
        }

        /// <summary>
        /// Fetched from the site on every access and cast with as, so it is null if the settings
        /// node is not editable.
        /// </summary>
        private IValueContainerEditable _configurationContainer
        {
            get
            {
                return ((IPluginSitePersist)Site).GetSettingsNode(SettingsScope.PluginShared) as IValueContainerEditable;
            }
        }

        #endregion Properties

        #region Public Functions

        /// <summary>
        /// The configuration loads before the host opens, so a client sees the saved sources from
        /// its first call.
        /// </summary>
        protected override void OnCreate()
        {
            base.OnCreate();

            DebugLog.Register(Constants.ValueRemoteSourceService, Client.Properties.Resources.PluginVRCService, true);

            LoadConfiguration();

            // The port goes where the configuration client reads it, the station's shared settings.
            IValueContainer settingsNode = SolrovanEnvironment.ConfigurationImpl.GetSharedSettings().GetSharedSettings();

            long portNumberForService = PortNumberGetter.GetPortNumberForService(settingsNode);
            string connectionString = string.Format("net.tcp://localhost:{0}/", portNumberForService);

            _servHost = new ServiceHost(typeof(VRCServicePlugin), new Uri[] { new Uri(connectionString) });
            // Messages and buffers are capped at 262144 bytes (256 KiB), which bounds the size of
            // a change set or a GetNodes reply.
            _servHost.AddServiceEndpoint(typeof(IValueRemoteSourceContract), new NetTcpBinding() { MaxReceivedMessageSize = 262144, MaxBufferSize = 262144, MaxBufferPoolSize = 262144 }, string.Empty);
            _servHost.Open();
            DebugLog.DoDbgLog(Constants.ValueRemoteSourceService, "Created ServiceHost", string.Format("Connection string: {0}", connectionString));
            
        }

        protected override void OnShutdown()
        {
            // The host closes before the sources are disposed and saved, so no change can arrive
            // during that.
            _servHost.Close();
            DebugLog.DoDbgLog(Constants.ValueRemoteSourceService, "Closed ServiceHost", string.Empty);
            SaveConfiguration();

            base.OnShutdown();
        }

        /// <summary>
        /// Applies each changed data-source node under the list lock, so it never runs at the same
        /// time as GetNodes or SaveConfiguration.
        /// </summary>
        public void ReceivedChanges(IEnumerable<PropertyTreeNodeContract> changedItems)
        {
            if (changedItems == null) return;

            DebugLog.DoDbgLog(Constants.ValueRemoteSourceService, "Beginning ReceivedChanges", string.Empty);

            lock (_propertyNodes)
            {
                foreach (var item in changedItems)
                {
                    var currentItem = item.Current;

                    // Matches by ID; SingleOrDefault throws if two sources share an ID, which the
                    // Inserted check below keeps from happening.
                    AbstractDataSource currentParentBackingNode = _propertyNodes.SingleOrDefault(o => o.RootNode.Current.ID == currentItem.ID);

                    // Validation pass: an insert must not already exist, and an update or delete
                    // must exist. A node that fails is logged and skipped.
                    switch (currentItem.State)
                    {
                        case NodeState.Inserted:
                            if (currentParentBackingNode != null)
                            {
                                FentetorException.AssertAndLog(string.Format("PropertyTreeNodeContract with ID = {0} is already added", currentItem.ID));
                                continue;
                            }
                            break;
                        case NodeState.Updated:
                        case NodeState.Deleted:
                            if (currentParentBackingNode == null)
                            {
                                FentetorException.AssertAndLog(string.Format("PropertyTreeNodeContract with ID = {0} is not found in parentList", currentItem.ID));
                                continue;
                            }
                            break;
                    }

                    switch (currentItem.State)
                    {
                        case NodeState.Deleted:
                            {
                                currentParentBackingNode.Dispose();
                                _propertyNodes.Remove(currentParentBackingNode);
                                break;
                            }
                        case NodeState.Inserted:
                            {
                                currentParentBackingNode = AbstractDataSource.CreateDataSource(currentItem);
                                _propertyNodes.Add(currentParentBackingNode);
                                // Falls into the Updated case. The new source's constructor has
                                // already started its timer, so that case can stop it without the
                                // stop logging an error.
                                goto case NodeState.Updated;
                            }
                        case NodeState.Updated:
                            {
                                // Holding the same lock as the tick handler keeps a parse from
                                // reading the tree while it changes. Stopping and restarting the
                                // timer makes a new frequency take effect.
                                lock (currentParentBackingNode.Timer)
                                {
                                    currentParentBackingNode.OnTimerStop();
                                    currentParentBackingNode.RootNode.Current.SetValue(currentItem);
                                    foreach (var newVariable in item.Childrens)
                                    {
                                        SaveChanges(newVariable, currentParentBackingNode.RootNode.Childrens);
                                    }
                                    currentParentBackingNode.OnTimerStart();
                                }
                                break;
                            }
                    }
                    // Marks the stored node as applied, so its State is not taken as a pending
                    // change later.
                    currentParentBackingNode.RootNode.Current.State = NodeState.NotChanged;
                }
            }
            DebugLog.DoDbgLog(Constants.ValueRemoteSourceService, "Finished ReceivedChanges", string.Empty);
        }

        /// <summary>
        /// Recursive version of the same reconcile for variable and selector nodes, working on one
        /// parent's child list. Inserts are wrapped in a new contract node and then updated like
        /// existing ones, and each child is reconciled into the matching backing node's children.
        /// </summary>
        private void SaveChanges(PropertyTreeNodeContract oneNode,List<PropertyTreeNodeContract> parentList)
        {
            var currentItem = oneNode.Current;

            var currentParentBackingNode = parentList.SingleOrDefault(o => o.Current.ID == currentItem.ID);

            switch (currentItem.State)
            {
                case NodeState.Inserted:
                    if (currentParentBackingNode != null)
                    {
                        FentetorException.AssertAndLog(string.Format("PropertyTreeNodeContract with ID = {0} is already added", currentItem.ID));
                        return;
                    }
                    break;
                case NodeState.Updated:
                case NodeState.Deleted:
                    if (currentParentBackingNode == null)
                    {
                        FentetorException.AssertAndLog(string.Format("PropertyTreeNodeContract with ID = {0} is not found in parentList", currentItem.ID));
                        return;
                    }
                    break;
            }

            switch (currentItem.State)
            {
                case NodeState.Deleted:
                    {
                        parentList.Remove(currentParentBackingNode);
                        break;
                    }
                case NodeState.Inserted:
                    {
                        currentParentBackingNode = new PropertyTreeNodeContract(currentItem);
                        parentList.Add(currentParentBackingNode);
                        goto case NodeState.Updated;
                    }
                case NodeState.Updated:
                    {
                        currentParentBackingNode.Current.SetValue(currentItem);
                        foreach (var childNode in oneNode.Childrens)
                        {
                            SaveChanges(childNode, currentParentBackingNode.Childrens);
                        }
                        break;
                    }
            }
            currentParentBackingNode.Current.State = NodeState.NotChanged;
        }

        /// <summary>
        /// Builds a reply tree from the Clone results of each source and variable node. Selector
        /// nodes are added as the same objects the live tree holds.
        /// </summary>
        public PropertyTreeNodeContract[] GetNodes()
        {
            List<PropertyTreeNodeContract> treeNodes = new List<PropertyTreeNodeContract>();
            lock (_propertyNodes)
            {
                foreach (var propertyTreeNode in _propertyNodes)
                {
                    var parentNode = (DataSourcePropertyTreeNode)propertyTreeNode.RootNode.Current.Clone();
                    PropertyTreeNodeContract parentContractNode = new PropertyTreeNodeContract(parentNode);
                    treeNodes.Add(parentContractNode);

                    foreach (var variableNodeContract in propertyTreeNode.RootNode.Childrens)
                    {
                        VariablePropertyTreeNode originalVariableNode = (VariablePropertyTreeNode)variableNodeContract.Current.Clone();

                        PropertyTreeNodeContract variableContractNode = new PropertyTreeNodeContract(originalVariableNode);

                        parentContractNode.Childrens.Add(variableContractNode);
                        variableContractNode.Childrens.AddRange(variableNodeContract.Childrens);

                        // Cuts the reply's PreviousValue after 16 line breaks and appends "...".
                        // For example, 20 lines keep the first 16, each ending in NewLine, plus
                        // "...". A value with exactly 16 terminated lines also gets the "...", and
                        // fewer than 16 line breaks leave it unchanged.
                        int countOfSplits = 0, nStart = 0;
                        while (nStart != -1)
                        {
                            if (string.IsNullOrEmpty(originalVariableNode.PreviousValue))
                            {
                                break;
                            }
                            if (countOfSplits == 16)
                            {
                                originalVariableNode.PreviousValue = string.Format("{0}...", originalVariableNode.PreviousValue.Substring(0, nStart));
                                break;
                            }
                            if ((nStart = originalVariableNode.PreviousValue.IndexOf(Environment.NewLine, nStart)) != -1)
                            {
                                countOfSplits++;
                                nStart += Environment.NewLine.Length;
                            }
                        }
                        originalVariableNode.State = NodeState.NotChanged;
                    }
                }
            }
            DebugLog.DoDbgLog(Constants.ValueRemoteSourceService, "GetNodes", "Finished");

            return treeNodes.ToArray();
        }
        #endregion Public Functions

        #region Private Functions

        /// <summary>
        /// Builds one data source per saved tree; a null result from deserialization adds nothing.
        /// </summary>
        private void LoadConfiguration()
        {
            PropertyTreeNodeContract[] propertyTreeNodes;

            if ((propertyTreeNodes = vcSerializer.Deserialize<PropertyTreeNodeContract[]>(_configurationContainer)) != null)
            {
                AbstractDataSource newDataSource;
                foreach (PropertyTreeNodeContract importentNode in propertyTreeNodes)
                {
                    newDataSource = AbstractDataSource.CreateDataSource(importentNode);

                    _propertyNodes.Add(newDataSource);
                }
            }
        }
        
        /// <summary>
        /// Clears the settings container first, so with no sources it is left empty.
        /// </summary>
        private void SaveConfiguration()
        {
            _configurationContainer.DeleteAllNodes();
            _configurationContainer.DeleteAllValues();

            PropertyTreeNodeContract[] useArray;
            int nodesCount, i;
            lock (_propertyNodes)
            {
                nodesCount = _propertyNodes.Count;
                useArray = new PropertyTreeNodeContract[nodesCount];

                for (i = 0; i < nodesCount; i++)
                {
                    _propertyNodes[i].Dispose();
                    // Blanks the runtime values so last results are not persisted with the
                    // configuration.
                    _propertyNodes[i].RootNode.Childrens.ForEach(o => ((VariablePropertyTreeNode)o.Current).PreviousValue = string.Empty);
                    useArray[i] = _propertyNodes[i].RootNode;
                }
            }

            if (useArray.Any())
            {
                vcSerializer.Serialize(useArray, _configurationContainer);
            }
        }

        #endregion Private Functions
    }
}
