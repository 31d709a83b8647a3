using System.Collections.Generic;
using Solrovan.Actions;
using Solrovan.Helpers;
using Solrovan.Plugins;
using NetHelpers.Localized;

namespace StateTree.SaymonSpace
{
	[Extender( "MainMenu" )]
	[ResourceImage( "wmi_icon", typeof( Properties.Resources ) )]
	[LocalizedDescription( "txt_SaymonStateTreeExtender_descr", typeof( Properties.Resources ) )]
	[LocalizedHelpURI( "url_SaymonIntegrationTreeExtender_help", typeof( Properties.Resources ) )]
	[LocalizedDisplayName( "txt_SaymonStateTreeExtender", typeof(Properties.Resources))]
	public class SaymonStateTreeExtender : IActionExtender, IBasePlugin
	{
		private IPluginSite _pluginSite;
		private static SaymonSettingsAction _settingsAction;

		public IEnumerable<IAction> GetActionsFor( object any_object )
		{
			var list = new List<IAction>();

			// The host asks for actions per object; only the "Extenders" menu gets the settings
			// action. Each such call closes the static one and builds a new action to replace it.
			if( any_object != null && any_object.ToString() == "Extenders")
			{
				_settingsAction?.Close();
				_settingsAction = new SaymonSettingsAction(_pluginSite as IPluginSitePersist);
				list.Add(_settingsAction);
			}
			return list;
		}
		public void SetSite(IPluginSite site)
		{
			_pluginSite = site;
		}

		public void Shutdown()
		{
			// The action attaches a subscriber to the state tree, so it must be detached on
			// shutdown.
			_settingsAction?.Close();
			_pluginSite = null;
		}

		/// <summary>
		/// Reads the most recently created action; false until the menu has been built.
		/// </summary>
		public static bool IsSaymonEnable
		{
			get
			{
				return _settingsAction != null && _settingsAction.IsActive;
			}
		}
	}
}
