/*
 * Model for the top node of the configuration tree: named "Root", of type Root, with no option,
 * value or parent, and starting in the NotChanged state.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Xml.XPath;
using Solrovan;
using Solrovan.Helpers;
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Practices.Prism.Extender.ViewModel;
using Microsoft.Practices.Prism.Commands;
using ValueRemoteSource.Client.Model;
using ValueRemoteSource.Client.Properties;

namespace ValueRemoteSource.Client.ViewModel
{
	public class RootTreeNode : PropertyTreeNode
	{
		#region Constructor

		internal RootTreeNode()
			: base("Root", NodeTypeEnum.Root, null, null, null)
		{
			State = NodeState.NotChanged;
		}
		#endregion
	}

}
