namespace StateTree.StateTreeSpace
{
    /// <summary>
    /// Receives every change to the tree. The store mirror keeps its entries in step through these
    /// calls.
    /// </summary>
    public interface IStateTreeSubscriber
    {
        /// <summary>
        /// Оповещает о создании узла State Tree. Для реализации IStateTreeChange.
        /// </summary>
        /// <param name="treeNode">Созданый элемент State Tree</param>
        void OnCreate(IStateTreeNode treeNode);

        /// <summary>
        /// Оповещает о переименовании узла State Tree. Для реализации IStateTreeChange.
        /// </summary>
        /// <param name="oldName">Старое имя</param>
        /// <param name="treeNode">Элемент State Tree с уже новым именем</param>
        void OnRename(string oldName, IStateTreeNode treeNode);

        /// <summary>
        /// Оповещает об удалении узла State Tree. Для реализации IStateTreeChange.
        /// </summary>
        /// <param name="treeNode">Удаляемый элемент State Tree</param>
        void OnDelete(IStateTreeNode treeNode);

        /// <summary>
        /// Оповещает об изменении значения в StateTreeValue. Для реализации IStateTreeChange.
        /// </summary>
        /// <param name="oldValue">Старое значение</param>
        /// <param name="treeNode">Элемент State Tree с новым значением</param>
        void OnValueChanged(object oldValue, IStateTreeNode treeNode);

        /// <summary>
        /// Оповещает о изменении значения в StateTreeObject. Для реализации IStateTreeChange.
        /// </summary>
        /// <param name="treeNode">Элемент State Tree</param>
        void OnObjectChanged(IStateTreeNode treeNode);

        /// <summary>
        /// Закрыть или выгрузить объект.
        /// </summary>
        void Close();
    }
}
