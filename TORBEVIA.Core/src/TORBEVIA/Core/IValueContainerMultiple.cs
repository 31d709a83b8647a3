using System.Collections.Generic;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Определяет интерфейс, представляющий собой создаваемый пользователем элемент,
    /// который 'чуть-чуть' расширяет <see cref="IValueContainer"/>
    /// </summary>
    public interface IValueContainerMultiple : IValueContainer
    {
        /// <summary>
        /// Обращается к списку <see cref="IValue"/>, что были созданы в текущем <see cref="IValueContainerMultiple"/>
        /// </summary>
        /// <param name="name"></param>
        IEnumerable<IValue> GetValues(string name);

        /// <summary>
        /// Обращается к списку <see cref="IValueContainer"/>, что были созданы в текущем <see cref="IValueContainerMultiple"/>
        /// </summary>
        IEnumerable<IValueContainer> GetContainers(string name);
    }
}
