using System.Collections.Generic;

namespace Contracts.Settings
{
	/// <summary>
	/// A tree node that owns children; each child's Parent is expected to point back to it.
	/// </summary>
	public interface ITreeItemsContainer: ITreeItem
	{
		/// <summary>
		/// Свойство, которое хранит коллекцию дочерних элементов
		/// </summary>
		ICollection<ITreeItem> Children {
			get;
		}

    }
}
