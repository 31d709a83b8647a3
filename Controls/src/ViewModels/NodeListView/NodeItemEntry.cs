using System.Reflection;
using Contracts.NodeListView.Attributes;

namespace Controls.ViewModels.NodeListView
{
    /// <summary>
    /// Представляет информацию об одном из свойств класса в котором определён NodeListViewAttribute
    /// </summary>
    public class NodeItemEntry
    {
        /// <summary>
        /// Stores the references as given without validation. A null propertyInfo fails only when
        /// GetValue is called.
        /// </summary>
        public NodeItemEntry(PropertyInfo propertyInfo, IListViewColumnModel columnModel, object instance)
        {
          PropertyInfo=  propertyInfo;
          ColumnModel = columnModel;
          Instance = instance;
        }

        /// <summary>
        /// Получает значение свойства для данного экземпляра
        /// </summary>
        /// <returns></returns>
        public object GetValue()
        {
          // Reads through reflection on every call, so it returns the current value, not one
          // captured at construction. Instance must match the declaring type of the property, or
          // reflection throws.
          return PropertyInfo.GetValue(Instance);
        }

        /// <summary>
        /// Свойство класса атрибутированное через NodeListViewEntry
        /// </summary>
        public PropertyInfo PropertyInfo { get; protected set; }
        
        /// <summary>
        /// Колонка назначенная этому свойству 
        /// </summary>
        public IListViewColumnModel ColumnModel { get; set; }
       
        /// <summary>
        /// Экземпляр класса, который содержит ссылку на данное свойство
        /// </summary>
        public object Instance { get; protected set; }
    }
}
