using System.Collections.Generic;
using System.Collections;

namespace StateTree.StateTreeSpace
{
    /// <summary>
    /// A folder node. Enumeration returns only the node type last set by SetEnumeratorType, so set
    /// that type before each loop.
    /// </summary>
    public interface IStateTreeSpace : IStateTreeNode, IStateTreeChange, IStateTreeParent, IStateTreeFinder, IEnumerable
    {        
        /// <summary>
        /// Создает смарт-папку.
        /// </summary>
        IStateTreeSpace CreateSpace(string name);

        /// <summary>
        /// Создает объект.
        /// </summary>
        IStateTreeObject CreateObject(string name);

        /// <summary>
        /// Создает матрицу.
        /// </summary>
        IStateTreeMatrix CreateMatrix(string name);

        /// <summary>
        /// Создает журнала.
        /// </summary>
        /// <param name="name">Имя журнала</param>
        /// <returns></returns>
        IStateTreeLog CreateLog(string name);

        /// <summary>
        /// Задает тип элементов, содержащихся в коллекции.
        /// </summary>
        /// <param name="nodeType">Тип элементов.</param>
        void SetEnumeratorType(StateTreeNodeType nodeType);

        /// <summary>
        /// Удаляет элемент по имени. Производит оповещение IStateTreeSubscriber ов о событии OnDelete.
        /// </summary>
        /// <param name="name">Имя элемента коллекции.</param>
        void DeleteNode(string name);

        /// <summary>
        /// Удаляет дочерний объект по имени. Производит оповещение IStateTreeSubscriber ов о событии OnDelete.
        /// </summary>
        /// <param name="name">Имя объекта.</param>
        void DeleteObject(string name);

        /// <summary>
        /// Удаляет дочернюю матрицу по имени. Производит оповещение IStateTreeSubscriber ов о событии OnDelete.
        /// </summary>
        /// <param name="name">Имя матрицы.</param>
        void DeleteMatrix(string name);

        /// <summary>
        /// Удаляет журнал по имени. Производит оповещение IStateTreeSubscriber ов о событии OnDelete.
        /// </summary>
        /// <param name="name">Имя матрицы.</param>
        void DeleteLog(string name);
    }
}
