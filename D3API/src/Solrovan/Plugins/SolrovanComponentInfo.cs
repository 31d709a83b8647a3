/*
 * Describes a plugin component type for display and licensing. Status comes from the license count
 * and the enabled flag. Help link, icon, title, description and group are read from attributes on
 * the type on first access, cached in fields, and replaced by fallbacks when attributes are
 * missing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using D3API.Common.Plugin;
using Solrovan;
using Solrovan.Helpers;

namespace Solrovan.Plugins
{
    public class SolrovanComponentInfo : IPlugComponent, IDescription
    {
        public SolrovanComponentInfo(Type type, bool enabled, int allowed_count, System.Collections.Generic.IEnumerable<Type> depends=null)
        {
            _ComponentType = type;
            _Enabled = enabled;
            _LicensedCount = allowed_count;

            // The HashSet drops duplicate dependencies. When depends is null the field stays null
            // and DependsFrom returns an empty sequence.
            if(depends!=null)
                _Depends = new System.Collections.Generic.HashSet<Type>(depends);
            
        }

        private bool _Enabled;
        private int _LicensedCount;
        private Type _ComponentType;

        public Type ComponentType
        {
            get
            {
                return _ComponentType;
            }
        }


        public bool Enabled
        {
            get
            {
                return _Enabled;
            }
            set
            {
                _Enabled = value;
            }
        }

		public PlugStatus Status
		{
			get
			{
				// A zero license count takes precedence over the enabled flag. Any other count,
				// including a negative one, is treated as licensed.
				if (_LicensedCount == 0)
					return PlugStatus.NoLicense;

				if (!Enabled)
					return PlugStatus.UserDisabled;

				return PlugStatus.Enabled;
			}
		}

		public string StatusDescription
		{
			get { return null; }
		}

		private string _HelpURL;
		public string HelpURL
		{
			get
			{
				// The URL is cached only once a non-empty value is found. Without the attribute,
				// the lookup repeats on each read and returns null.
				if (string.IsNullOrEmpty(_HelpURL))
				{
					var uri = AttributeHelper.SingleValue<LocalizedHelpURI, Uri>(_ComponentType, "HelpLocation", false);
					if (uri != null)
						_HelpURL = uri.AbsoluteUri;
				}
				return _HelpURL;
			}
		}


		/// <summary>
		/// One default icon is copied from the resources once and shared by every instance that has
		/// no image of its own.
		/// </summary>
		private static System.Drawing.Bitmap DefaultD2Icon = new Bitmap(D3API.Common.Plugin.ComponentResources.ComponentD2Icon);

		private Bitmap _Image;
		void extractImage()
		{
			var imageattr = AttributeHelper.SingleAttribute<ResourceImageAttribute>(_ComponentType, false);
            if (imageattr!=null)
            {
                var image = imageattr.Image;
                if (image!=null)
                {
                    // Stores a copy of the attribute's image rather than the attribute's own
                    // bitmap.
                    _Image = new Bitmap(image);
                }
            }
			if (_Image==null)
				_Image = DefaultD2Icon;
		}

		public Image DisplayImage
		{
			get
			{
				if (_Image==null)
				{
					extractImage();
				}
				return _Image;
			}
		}
        
		private string _Title;
		void extractTitle()
		{
			// Only a null result falls back to the type's full name. An empty DisplayName is kept,
			// and because Title tests IsNullOrEmpty, the lookup is repeated on every read.
			_Title = AttributeHelper.SingleValue<DisplayNameAttribute, string>(_ComponentType, "DisplayName", true);
			if (_Title==null)
				_Title = _ComponentType.FullName;
		}
        
		public string Title
		{
			get
			{
				if (string.IsNullOrEmpty(_Title))
				{
					extractTitle();
				}
				return _Title;
			}
		}

		private string _Description;
		void extractDescription()
		{
		    _Description = AttributeHelper.SingleValue<DescriptionAttribute, string>(_ComponentType, "Description", true);
			// A missing or empty description is replaced by the assembly's full name.
			if (string.IsNullOrEmpty(_Description))
			{
				_Description = _ComponentType.Assembly.FullName;
			}
		}

		public string Description
		{
			get
			{
				if (string.IsNullOrEmpty(_Description))
				{
					extractDescription();
				}
				return _Description;
			}
		}

		private string _Group;
		void extractGroup()
		{
			var st = AttributeHelper.SingleAttribute<LocalizedCategoryAttribute>(_ComponentType,true);
				// Without a LocalizedCategoryAttribute, the group is the Txt_Miscellaneous
				// resource text.
				if (st!=null)
					_Group = st.Category;
					else
					  _Group = D3API.Common.Plugin.ComponentResources.Txt_Miscellaneous;
		}

		public string Group
		{
			get
			{
				// Group is cached on a null check, so even an empty category is read only once.
				if (_Group==null)
				{
					extractGroup();
				}
				return _Group;
			}
		}

		private System.Collections.Generic.HashSet<Type> _Depends;
		public System.Collections.Generic.IEnumerable<Type> DependsFrom
		{
			get {
			    if (_Depends==null)
			        return Enumerable.Empty<Type>();
			    return _Depends;
			}
		}

		public BrowsableType Browsable
		{
			get
			{
				// Three outcomes: no attribute gives Default, Browsable(false) gives No, and
				// Browsable(true) gives Yes.
				var vis = AttributeHelper.SingleAttribute<BrowsableAttribute>(_ComponentType, true);
				if (vis == null)
					return BrowsableType.Default;
				if (!vis.Browsable)
					return BrowsableType.No;
				return BrowsableType.Yes;
			}
		}

		public string AssemblyLocation
		{
			get {
			    return ComponentType.Assembly.Location;
			}
		}
	}
}
