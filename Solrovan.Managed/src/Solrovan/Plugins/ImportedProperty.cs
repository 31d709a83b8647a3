/*
 * Binds one plugin property to the plugin that owns it, so an exported plugin can later be written
 * into it or the property reset to null.
 */
using System.Reflection;

namespace Solrovan.Plugins
{
	internal class ImportedProperty
	{
		public ImportedProperty(IBasePlugin plg, PropertyInfo targ)
		{
			this.Target = plg;
			this.Property = targ;
		}

		public void ResolveImport(IBasePlugin exported)
		{
			this.Property.SetValue(this.Target, exported, null);
		}

		public void ClearImport()
		{
			this.Property.SetValue(this.Target, null, null);
		}

		public IBasePlugin Target;

		public PropertyInfo Property;
	}
}
