using System.Collections.Generic;

namespace Contracts.Settings
{
	/// <summary>
	/// Определяет интерфейс, представляющий собой создаваемый пользователем элемент, который хранит 'страницы' с
	/// 'группами' <see cref="IPropertyEdit"/> с параметрами, которыми вы можете управлять, например:
	/// Настройки IP-параметров, Видео-параметры...
    /// </summary>
    public interface IPropertyLayout: ITreeItemsContainer, ITreeItem
	{
        /// <summary>
        /// Устанавливает имя <see cref="IPropertyLayout"/>
        /// </summary>
        string Name
        {
            // Unlike the other Name members this one is settable.
            get;
            set;
        }

        /// <summary>
        /// Свойство, которое хранит 'страницы' с 'группами' <see cref="IPropertyEdit"/>
        /// </summary>
        ICollection<IPropertyTab> Tabs
        {
            // Pages of groups; each tab holds its groups in Groups.
            get;
        }

    }
}
