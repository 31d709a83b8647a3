using Solrovan.Practices.Prism.Extender;
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using ValueRemoteSource.Client.Model;

namespace ValueRemoteSource.Client.ViewModel
{
    /// <summary>
    /// Class of nodes, which displayed in property tree.
    /// </summary>
    [KnownType(typeof(VariablePropertyTreeNode))]
    [KnownType(typeof(DataSourcePropertyTreeNode))]
    [KnownType(typeof(SelectorPropertyTreeNode))]
    [DataContract(Namespace = "vendor.example/valueremotesource")]
    public abstract class PropertyTreeNode : ObservableObject, IPropertyTreeNode, System.ICloneable
    {
        #region Properties
        /// <summary>
        /// A new ID is assigned at construction. Clones and deserialized copies keep the same ID,
        /// which ties them back to the original node.
        /// </summary>
        [DataMember]
        public readonly Guid ID;

        /// <summary>
        /// State of node, which defined, was it changed since base value was setted.
        /// </summary>
        [DataMember]
        private NodeState _state = NodeState.NotChanged;
        /// <summary>
        /// State of node, which defined, was it changed since base value was setted.
        /// </summary>
        public event Action StateChanged;
        protected void OnStateChanged()
        {
            var e = StateChanged;
            if (e != null)
            {
                e.Invoke();
            }
        }

        /// <summary>
        /// State of node, which defined, was it changed since base value was setted.
        /// </summary>
        public NodeState State
        {
            get
            {
                return _state;
            }
            set
            {
                if (_state != value)
                {
                    _state = value;

                    // Forced valuate ToString
                    _toString = null;

                    // Refresh state for notify Property grid
                    OnStateChanged();
                }
            }
        }

        /// <summary>
        /// Name, displayed in name column of property grid.
        /// </summary>
        [DataMember]
        private string _name;
        /// <summary>
        /// Name, displayed in name column of property grid.
        /// </summary>        
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                SetProperty(ref _name, value, () => Name);
            }
        }

        /// <summary>
        /// Type of node - printed to Value column, if node option property isn't setted.
        /// </summary>
        [DataMember]
        public readonly NodeTypeEnum NodeType;

        /// <summary>
        /// Type of node - printed to Value column, if node option property isn't setted.
        /// </summary>
        public string Type
        {
            get
            {
                return NodeType.ToString();
            }
        }
        /// <summary>
        /// Сustom node option property, that can be printed to Value column, if exists.
        /// </summary>
        [DataMember]
        private string _option;
        /// <summary>
        /// Сustom node option property, that can be printed to Value column, if exists.
        /// </summary>
        public string Option
        {
            get
            {
                return _option;
            }
            protected set
            {
                SetProperty(ref _option, value, () => Option);
            }
        }

        /// <summary>
        /// Скрытый аргумент, который предназначен для связи профиля и параметра, расположенного в нем.
        /// </summary>
        [DataMember]
        protected string _value;
        public virtual string Value
        {
            get
            {
                return _value;
            }
            set
            {
                SetProperty(ref _value, value, () => Value);
            }
        }
        #endregion

        /// <summary>
        /// Copies the shared fields from another node of the same NodeType. The assignments raise
        /// change notifications and mark this node and its ancestors as Updated.
        /// </summary>
        public virtual void SetValue(PropertyTreeNode settedObj)
        {
            // Setted obj == current
            if (Object.ReferenceEquals(this, settedObj))
            {
                return;
            }

            if (settedObj == null)
            {
                throw new ArgumentNullException();
            }
            if (NodeType != settedObj.NodeType)
            {
                throw new ArgumentException("Node Type must be equal");
            }

            // Set public values            
            Name = settedObj.Name;
            Option = settedObj.Option;
            Value = settedObj.Value;
        }

        /// <summary>
        /// Предок данного узла. Объявлен вне конструктора, так как присвоение происходит при назначении в список ChildNodes.
        /// </summary>
        public PropertyTreeNode Parent
        {
            get;
            set;
        }

        public PropertyTreeNode(string name, NodeTypeEnum nodeType, string option, string value = null, PropertyTreeNode parent = null)
        {
            ID = Guid.NewGuid();
            NodeType = nodeType;
            // Nodes created without a parent start as Inserted. Child nodes start as NotChanged
            // until they are edited.
            if ((Parent = parent) == null)
            {
                State = NodeState.Inserted;
            }
            _name = name;
            _option = option;
            _value = value;
        }

        /// <summary>
        /// Обертка для вызова RiseProperty - обновляется состояние узла, если он не был в статусе обновления.
        /// </summary>        
        protected override void RaisePropertyChanged(string propertyName)
        {
            UpdateParentState();

            base.RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Получить родительский узел с определенным типом.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetParentNodeWithType<T>() where T : PropertyTreeNode
        {
            T resultNode = default(T);
            var externalNode = this;
            while ((externalNode = externalNode.Parent) != null)
            {
                if ((resultNode = externalNode as T) != null)
                {
                    break;
                }
            }
            return resultNode;
        }

        /// <summary>
        /// Обновить состояние иерархии узлов - вызывается в случае неуспешной потребительской валидации - состояние не успевает обновиться.
        /// </summary>
        public void UpdateParentState()
        {
            // Поднимаемся до корня
            var externalNode = this;
            PropertyTreeNode parent;
            do
            {
                // Если состояние не изменено - дальше идти не нужно - родители не были изменены
                if (externalNode.State != NodeState.NotChanged)
                {
                    return;
                }

                // Изменили состояние - выставляем, что состояние изменено
                externalNode.State = NodeState.Updated;

                parent = externalNode.Parent;
                externalNode = parent;
            }
            while (parent != null);
        }

        /// <summary>
        /// Shallow copy with Parent cleared, so a serialized clone does not drag in its ancestors.
        /// Children and the EvtAddress are still shared with the original.
        /// </summary>
        public object Clone()
        {
            var result = (PropertyTreeNode)this.MemberwiseClone();

            // Убираем лишних предков
            result.Parent = null;
            return result;
        }

        private string _toString;
        /// <summary>
        /// The cached string is not reset when Name, Option or Value change, so it can show stale
        /// values until the state next changes.
        /// </summary>
        public override string ToString()
        {
            if (!String.IsNullOrEmpty(_toString))
            {
                return _toString;
            }
            return _toString = String.Format("Type: {0}, State: {1}, Name: {2}, Option: {3}, Value: {4}", NodeType, State, Name, Option, Value);
        }
    }
}
