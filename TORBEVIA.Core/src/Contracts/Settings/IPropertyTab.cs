using System.Collections.Generic;
using TORBEVIA.Core;

namespace Contracts.Settings
{
	/// <summary>
	/// Определяет интерфейс, представляющий собой создаваемый пользователем элемент, который хранит
	/// <see cref="IPropertyGroup"/> с параметрами, которыми вы можете управлять, например, Вкладка
	/// "Аудио Входы" Панели "Лицензии и Производительность"
	/// </summary>
	public interface IPropertyTab: IUnique, ITreeItemsContainer, ITreeItem, ITabPanelMenuItem, IOrdered
	{
        /// <summary>
        /// Свойство, которое хранит <see cref="IPropertyGroup"/>
        /// </summary>
        ICollection<IPropertyGroup> Groups
        {
            // Groups shown on this tab, in Order.
            get;
        }

        /// <summary>
        /// Свойство, которое хранит имя, которое будет отображаться пользователю
        /// </summary>
        string Name
		{
			// Hides both ITreeItem.Name and the name from ITabPanelMenuItem's item tree with one
			// read-only member.
			get;
		}
	}
}
