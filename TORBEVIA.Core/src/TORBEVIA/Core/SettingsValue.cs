/*
 * A settings value that adds a localized display name and a scope to the base name and value. Both
 * are serialized as data members, and PropertyChanged is raised when the localized name or the
 * value changes.
 */
using System;
using System.ComponentModel;


namespace TORBEVIA.Core
{
	using System.Runtime.Serialization;

	[DataContract(Namespace = "http://solrovan.ru")]
	internal class SettingsValue : ValueBase, ISettingsValue
	{
		internal const string LocalizedNameProp = "LocalizedName";
		internal const string ScopeProp = "Scope";
		[DataMember(Name = "LocalizedName")]
		private String _localizedName;
		[DataMember(Name = "Scope")]
		private SettingsScopes _scope;

		/// <summary>
		/// The scope defaults to User when not given.
		/// </summary>
		public SettingsValue(string sysName, string localizedName, SettingsScopes scope = SettingsScopes.User)
			: base(sysName)
		{
			_scope = scope;
			_localizedName = localizedName;
		}

		public string LocalizedName
		{
			get { return _localizedName; }
			set
			{
				if (!String.Equals(_localizedName, value))
				{
					_localizedName = value;
					RaisePropertyChanged(LocalizedNameProp);
				}
			}
		}

		public SettingsScopes Scope
		{
			get { return _scope; }
		}

		public override object Value
		{
			get
			{
				return base.Value;
			}
			set
			{
				// Raises the event only when a different object is assigned; the base setter also
				// clears its cached serialized wrapper.
				if (_value != value)
				{
					base.Value = value;
					RaisePropertyChanged(ValueProp);
				}
			}
		}
		public event PropertyChangedEventHandler PropertyChanged;
		private void RaisePropertyChanged(String propName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propName));
		}
	}
}
