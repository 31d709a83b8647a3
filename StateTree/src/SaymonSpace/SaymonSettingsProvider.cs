/*
 * Provides a host action for the integration settings. Its constructor reads stored values from
 * the plugin's personal settings node and attaches a SaymonStateTreeSubscriber to the state tree
 * root, passing this object as its settings. Do shows a dialog; on OK it stores the new values,
 * saves them and re-initializes the subscriber. Close detaches the subscriber and then closes it.
 */
using System;
using System.Windows.Forms;
using Solrovan;
using Solrovan.Actions;
using Solrovan.Plugins;
using Solrovan.Sys;
using StateTree.StateTreeSpace;

namespace StateTree.SaymonSpace
{
	/// <summary>
	/// Description returns the resource text every time, not the long_text passed to the
	/// constructor.
	/// </summary>
	public class SaymonActionDescription : IActionDescription
	{
		private string _actionUid;
		private readonly string _actionTitle;
		private readonly string _actionLongText;

		public virtual string UID
		{
			get { return _actionUid; }
			set { _actionUid = value; }
		}
		public virtual string Title { get { return _actionTitle; } }
		public virtual string LongText { get { return _actionLongText; } }

		public SaymonActionDescription( string uid, string title, string long_text)
		{
			_actionUid = uid;
			_actionTitle = title;
			_actionLongText = long_text;
		}

		public string Description
		{
			get { return Properties.Resources.SaymonActionDescription; }
		}
	}

	public class SaymonSettingsAction : IAction, ISaymonSettings
	{
		private readonly SaymonActionDescription _desc;
		private bool _isProviderEnable;
		private readonly SaymonStateTreeSubscriber _stateTreeSubscriber;
		private readonly IPluginSitePersist _pluginSite;

		/// <summary>
		/// LoadSettings and SaveSettings must use this node name and the same value keys.
		/// </summary>
		private string SettingsRootNodeName = "SaymonStateTreeExtenderSettings";

		public SaymonSettingsAction(IPluginSitePersist plugin_site)
		{
			_pluginSite = plugin_site;

			if( _pluginSite == null )
			{
				throw new FentetorAssException( "PluginSite could not be null" );
			}

			DebugLog.Register("SaymonStateTreeExtender", Properties.Resources.SaymonStateTreeExtenderDebugLog, true);

			_desc = new SaymonActionDescription("SaymonSettings", Properties.Resources.SaymonActionTitle, Properties.Resources.SaymonActionDescription);
			// Settings are loaded before the subscriber is created and attached, so it already has
			// the stored values.
			LoadSettings();

			_stateTreeSubscriber = new SaymonStateTreeSubscriber(this);
			StateTreeManager.Root.Attach(_stateTreeSubscriber);
		}

		private IValueContainer SettingsContainer
		{
			get
			{
				return _pluginSite.GetSettingsNode( SettingsScope.PluginPersonal );
			}
		}

		public bool IsActive
		{
			get
			{
				// The setter stores only the flag, so a value read back can differ from the one
				// set: IsActive = true with an empty AuthToken reads false.
				return _isProviderEnable && !string.IsNullOrEmpty(Uri) && !string.IsNullOrEmpty(AuthToken) && !string.IsNullOrEmpty(DataObjectId) && !string.IsNullOrEmpty(NestedObjectClassId);
			}
			set { _isProviderEnable = value; }
		}
		public string Uri
		{
			get;
			set;
		}

		public string AuthToken
		{
			get;
			set;
		}

		public string DataObjectId
		{
			get;
			set;
		}

		public string NestedObjectClassId
		{
			get;
			set;
		}

		public IActionDescription Info { get { return _desc; } }

		public bool CanDo( object target, object arguments )
		{
			return true;
		}

		public void Do( object target, object arguments )
		{
			var form = new Forms.SaymonProviderSettings();
			// The form shows the effective state, so an enabled flag with missing fields opens
			// unchecked.
			form.EnableIntegration = IsActive;
			form.Uri = Uri;
			form.AuthToken = AuthToken;
			form.DataObjectId = DataObjectId;
			form.NestedObjectClassId = NestedObjectClassId;
			// Cancel leaves the properties and the stored settings unchanged.
			if (form.ShowDialog() == DialogResult.Cancel)
			{
				return;
			}

			IsActive = form.EnableIntegration;
			Uri = form.Uri;
			AuthToken = form.AuthToken;
			DataObjectId = form.DataObjectId;
			NestedObjectClassId = form.NestedObjectClassId;

			SaveSettings();
			// This runs after every property is assigned, so the subscriber, which reads them from
			// this object, sees the new values.
			_stateTreeSubscriber.Init();
		}

		public void Close()
		{
			// Detaching first stops further state tree notifications reaching the subscriber
			// before it closes.
			StateTreeManager.Root.Detach(_stateTreeSubscriber);
			_stateTreeSubscriber.Close();
		}

		private void LoadSettings()
		{
			// With no stored node, the strings stay null and the flag stays off.
			var node = SettingsContainer.FindNode( SettingsRootNodeName );
			if( node == null)
				return;
			try
			{
				// The flag is stored as an int; a value that cannot be converted throws, is
				// swallowed, and leaves the flag unchanged.
				IsActive = Convert.ToBoolean(Convert.ToInt32(node.GetValue("SaymonProviderIsActive")));
			}
			catch { }
			Uri = Convert.ToString(node.GetValue("SaymonProviderUri"));
			AuthToken = Convert.ToString(node.GetValue("SaymonProviderAuthToken"));
			DataObjectId = Convert.ToString(node.GetValue("SaymonProviderDataObjectId"));
			NestedObjectClassId = Convert.ToString( node.GetValue( "NestedObjectClassId" ) );
		}

		private void SaveSettings()
		{
			// The node is created on the first save.
			var node = SettingsContainer.FindNode( SettingsRootNodeName ) ?? SettingsContainer.CreateNode( SettingsRootNodeName, SettingsRootNodeName );

			// The computed IsActive is saved, so enabling with incomplete fields stores 0.
			node.SetValue("SaymonProviderIsActive", Convert.ToInt32(IsActive));
			node.SetValue("SaymonProviderUri", Uri);
			node.SetValue("SaymonProviderAuthToken", AuthToken);
			node.SetValue("SaymonProviderDataObjectId", DataObjectId);
			node.SetValue( "NestedObjectClassId", NestedObjectClassId );
		}
	}
}
