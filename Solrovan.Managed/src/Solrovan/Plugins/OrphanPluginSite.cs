/*
 * Minimal site for plugins created without a host. Only its id and settings are real, with
 * settings fetched from SiteHelper by that id; property reads return null, while Do and the
 * lifecycle callbacks do nothing.
 */
using Solrovan;
using Solrovan.Plugins;

namespace Solrovan.Plugins
{
	internal class OrphanPluginSite : IPluginSite, IPluginSitePersist
	{
		private string _UniqueId;

		public OrphanPluginSite(string uid)
		{
			this._UniqueId = uid;
		}

		public virtual object this[string name]
		{
			get
			{
				return null;
			}
			set
			{
				// Writes throw so that the caller learns the property is unknown.
				throw new FentetorException("Attempt to set unknown property:" + name);
			}
		}

		public virtual void OnCreatePlugin(IBasePlugin plugin)
		{
		}

		public virtual void OnShutdownPlugin()
		{
		}

		public virtual IValueContainer GetSettingsNode(SettingsScope scope)
		{
			return global::SiteHelper.GetSettingsNode(this.UniqueId, scope);
		}

		public virtual string UniqueId
		{
			get
			{
				return this._UniqueId;
			}
		}

		public virtual object Do(string name, object[] args)
		{
			return null;
		}
	}
}
