/*
 * Describes a plugin component as it is shown for editing, with its enablement, a status that has
 * localized descriptions, presentation details, its dependencies on other types and where its
 * assembly is loaded from.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Solrovan;
using System;
using Solrovan.Helpers;
using System.Drawing;
using D3API.Common.Plugin;

namespace Solrovan.Plugins {

    public enum BrowsableType {
        Default, Yes, No
    }

    public interface IPlugComponent : IDescription {
		[LocalizedDescriptionAttribute("Txt_Enabled", typeof(ComponentResources))]
        bool Enabled { get;set; }
		[LocalizedDescriptionAttribute("Txt_Status", typeof(ComponentResources))]
        PlugStatus Status { get; }
        /// <summary>
        /// Browsable(false) hides this property from property grids, while Status stays visible.
        /// </summary>
        [Browsable(false)]
        string StatusDescription { get; }
        string HelpURL { get;}
        Image DisplayImage { get; }
        string Group { get;}
        IEnumerable<Type> DependsFrom { get; }
        BrowsableType Browsable { get; }
		string AssemblyLocation { get; }
	}

	/// <summary>
	/// The Enabled status shares the "Txt_Enabled" resource key with the Enabled property's
	/// description.
	/// </summary>
	public enum PlugStatus {
		[LocalizedDescriptionAttribute("Txt_Enabled", typeof(ComponentResources))]
		Enabled,
		[LocalizedDescriptionAttribute("NoLicense", typeof(ComponentResources))]
		NoLicense,
		[LocalizedDescriptionAttribute("UserDisabled", typeof(ComponentResources))]
		UserDisabled,
		[LocalizedDescriptionAttribute("RuntimeProblem", typeof(ComponentResources))]
		RuntimeProblem
	}

}
