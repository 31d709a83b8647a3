using System.Collections.Generic;
using TORBEVIA.Core;

namespace Contracts.Settings
{
	/// <summary>
	/// Определяет интерфейс, представляющий собой создаваемый пользователем элемент, в котором хранятся
	/// <see cref="IPropertyEdit"/> с параметрами, которыми вы можете управлять, например:
    /// Настройки IP-параметров, Видео-параметры...
	/// </summary>
	public interface IPropertyGroup: IUnique, ITreeItemsContainer, ITreeItem, IOrdered
	{
        /// <summary>
        /// Свойство, которое хранит набор <see cref="IPropertyEdit"/>
        /// </summary>
		ICollection<IPropertyEdit> Properties
        {
            // The editable properties of this group; Children holds the tree view of the same
            // group.
            get;
        }

        /// <summary>
        /// Свойство, которое хранит имя, которое будет отображаться пользователю
        /// </summary>
        string Name
        {
            // Hides ITreeItem.Name with the same read-only signature.
            get;
        }

    }
}
