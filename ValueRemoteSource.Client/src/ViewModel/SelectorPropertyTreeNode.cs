/*
 * Model of a selector node, serialized as a data contract, that keeps its selector type in its own
 * field and mirrors it into the base Option string. The type is passed to the base as Option at
 * construction and written there again whenever the property changes. SetValue copies the type
 * along with the base values.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using Microsoft.Practices.Prism.ViewModel;
using ValueRemoteSource.Client.Model;

namespace ValueRemoteSource.Client.ViewModel
{
	[DataContract(Namespace = "solrovan.ru/valueremotesource")]
	public class SelectorPropertyTreeNode : PropertyTreeNode, ISelectorPropertyTreeNode
	{
		#region Constructors
		/// <summary>
		/// A new selector defaults to the XPath type.
		/// </summary>
		public SelectorPropertyTreeNode(PropertyTreeNode parent)
			: this(string.Empty, SelectorTypeEnum.XPath, parent)
		{
		}

		public SelectorPropertyTreeNode(string name, SelectorTypeEnum selType, PropertyTreeNode parent, string value = null)
			: base(name, NodeTypeEnum.Selector, selType.ToString(), value, parent)
		{
			_selectedSelectorType = selType;
		}
		#endregion

		#region Properties

		public SelectorTypeEnum SelectedSelectorType
		{
			get { return _selectedSelectorType; }
			set
			{
				if (SetProperty(ref _selectedSelectorType, value, () => SelectedSelectorType))
				{
					Option = _selectedSelectorType.ToString(); // Save Last Selected type
				}
			}
		}
		#endregion

		#region Fields
		/// <summary>
		/// The private field is a DataMember, so the type is carried when the node is serialized.
		/// </summary>
		[DataMember]
		private SelectorTypeEnum _selectedSelectorType;
		#endregion

		public override void SetValue(PropertyTreeNode settedObj)
		{
			base.SetValue(settedObj);
			var ourSetedObj = settedObj as SelectorPropertyTreeNode;
			if (ourSetedObj != null)
			{
				SelectedSelectorType = ourSetedObj.SelectedSelectorType;
			}
		}
	}
}
