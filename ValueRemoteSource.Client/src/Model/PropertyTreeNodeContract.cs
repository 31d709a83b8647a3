using System.Collections.Generic;
using System.Runtime.Serialization;
using ValueRemoteSource.Client.ViewModel;

namespace ValueRemoteSource.Client.Model
{
    /// <summary>
    /// Данные для передачи изменений по сети в плоском виде.
    /// </summary>
    [DataContract(Namespace = "vendor.example/valueremotesource")]
    public class PropertyTreeNodeContract
    {
        public PropertyTreeNodeContract()
        {
            
        }

        /// <summary>
        /// Wraps one cloned tree node. Children are added separately through Childrens.
        /// </summary>
        public PropertyTreeNodeContract(PropertyTreeNode current)
        {
            Current = current;
        }

        /// <summary>
        /// Текущий узел.
        /// </summary>
        [DataMember]
        public PropertyTreeNode Current { get; private set; }

        /// <summary>
        /// Serialized through the backing field because Childrens has no setter. The field stays
        /// null until it is first accessed, so a node without changes carries no list.
        /// </summary>
        [DataMember]
        private List<PropertyTreeNodeContract> _childrens;

        /// <summary>
        /// Список дочерних узлов.
        /// </summary>
        public List<PropertyTreeNodeContract> Childrens
        {
            get
            {
                if(_childrens == null)
                {
                    _childrens = new List<PropertyTreeNodeContract>();
                }
                return _childrens;
            }
        }

        /// <summary>
        /// Получить только измененные айтемы.
        /// </summary>
        /// <returns></returns>
        public static List<PropertyTreeNodeContract> GetChangedItems(SharpTreeNodeAdapter rootNode)
        {
            // Корневой узел не изменился - нету новой информации
            if(rootNode.Node.State == NodeState.NotChanged)
            {
                return null;
            }

            // Изменен - выставляем старый статус
            rootNode.Node.State = NodeState.NotChanged;

            // Перебираем все дочерние узлы
            var result = new List<PropertyTreeNodeContract>();
            PropertyTreeNodeContract newChild;
            foreach (SharpTreeNodeAdapter current in rootNode.Children)
            {
                if((newChild = GetItem(current)) != null)
                {
                    result.Add(newChild);
                }
            }            
            return result; 
        }

        /// <summary>
        /// Преобразование в формат передачи по сети.
        /// </summary>
        public static PropertyTreeNodeContract GetItem(SharpTreeNodeAdapter currentNode)
        {
            // Узел не изменен - пропускаем
            if (currentNode.Node.State == NodeState.NotChanged)
            {
                return null;
            }

            // Клонируем старый статус
            var cloned = (PropertyTreeNode)currentNode.Node.Clone();

            // Выставляем старый статус
            currentNode.Node.State = NodeState.NotChanged;

            // Удаляем старую информацию для снижения трафика
            var valueProperyNode = cloned as VariablePropertyTreeNode;
            if(valueProperyNode != null)
            {
                valueProperyNode.PreviousValue = null;
            }

            // Создаем результирующий узел
            var result = new PropertyTreeNodeContract(cloned);

            // Перебираем все дочерние элементы 
            foreach(SharpTreeNodeAdapter current in currentNode.Children)
            {
                // Unchanged children are filtered here, so GetItem never adds a null to Childrens.
                if(current.Node.State != NodeState.NotChanged)
                {
                    var newChild = GetItem(current);
                    result.Childrens.Add(newChild);
                }
            }

            return result;
        }
    }
}
