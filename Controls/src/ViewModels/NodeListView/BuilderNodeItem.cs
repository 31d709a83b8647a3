#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using CommonAttributes.PropertyEditor;
using Contracts.Editors;
using Contracts.NodeListView.Attributes;
using NetHelpers;

#endregion

namespace Controls.ViewModels.NodeListView
{
    /// <summary>
    /// Builds list rows and columns from properties marked with NodeColumnAttribute. Reflection
    /// metadata is shared across all calls through the static cache.
    /// </summary>
    public class BuilderNodeItem
    {
        /// <summary>
        ///     Кеширует процитанные типы со всеми атрибутами
        /// </summary>
        private static readonly MetadataCache _typeInfo = new MetadataCache();

        /// <summary>
        ///     Перечисляет свойства объекта, размеченные атрибутом NodeColumnAttribute, и создаёт для них модели колонок.
        ///     Свойства, размеченные ExtractPropertiesAttribute с контекстом NodeView, исследуются рекурсивно.
        /// </summary>
        /// <param name="obj">Экземпляр класса, свойства которого надо перечислить</param>
        /// <param name="createListViewColumnModel">
        ///     Делегат создания модели колонки, удовлетворяющей интерфейсу <see cref="IListViewColumnModel" />;
        ///     если равен null, создаётся <see cref="ListViewColumnModel" />
        /// </param>
        /// <returns>Перечисление расширенных атрибутов для класса</returns>
        public static IEnumerable<NodeItemEntry> GetNodeItemEntries(object obj,
            Func<object, string, Type, string, bool, IListViewColumnModel > createListViewColumnModel)
          
        {
            // This is an iterator, so the null check and all the work below run only when the
            // result is first enumerated, not at the call.
            if (obj == null)
                throw new ArgumentNullException();

            // A null factory falls back to the default ListViewColumnModel factory.
            if (createListViewColumnModel == null)
              createListViewColumnModel = CreateListViewColumnModel;

            var type = obj.GetType();
            var props = _typeInfo.TryGetProperties(type);
            
            foreach (var prop in props)
            {
                var attributes = _typeInfo.TryGetAttributes(prop);

                // Вложенный тип который должен разворачиваться
                var extractProperties =
                    attributes.FirstOrDefault(c => c is ExtractPropertiesAttribute) as ExtractPropertiesAttribute;
                // A nested object is flattened: its columns take the place of the property, in
                // property order. A null nested value contributes nothing.
                if (extractProperties != null && extractProperties.UsageContext.HasFlag(UsageContextEnum.NodeView))
                {
                    var clsValue = prop.GetValue(obj);
                    if (clsValue != null)
                        foreach (var item in GetNodeItemEntries(clsValue, createListViewColumnModel))
                            yield return item;

                    // An extracted property never becomes a column itself, even if it also carries
                    // NodeColumnAttribute.
                    continue;
                }

                var attrib = _typeInfo.TryGetAttributes(prop).FirstOrDefault(c => c is NodeColumnAttribute) as NodeColumnAttribute;

                if (attrib == null)
                    continue;

                // Если в конструкторе явно не указано имя колонки
                // ОПТ будет работать на рефлексии
                var columnName = attrib.ColumnName ?? prop.Name;

                // obj is the owner of the property, which for extracted properties is the nested
                // value, not the root object.
                var columnModel = createListViewColumnModel(obj,columnName,attrib.DataType,attrib.DisplayName,attrib.IsVisibleDefault);

                // The entry keeps that same owner, so GetValue reads from the nested instance.
                yield return new NodeItemEntry(prop, columnModel, obj);
            }
        }

        public static IEnumerable<NodeItemEntry> GetNodeItemEntries(object obj) =>
            GetNodeItemEntries(obj, CreateListViewColumnModel);

        /// <summary>
        /// Default columns are 100 wide. A null displayName falls back to the column name.
        /// </summary>
        private static IListViewColumnModel CreateListViewColumnModel(object obj, string name, Type type, string displayName, bool isVisible) 
                        => new ListViewColumnModel(name) {DataType = type, DisplayName= displayName, IsVisible = isVisible, Width = 100};


        /// <summary>
        /// Для простого класса заполняет его для представления в NodeListView
        /// </summary>
        /// <param name="editorResolver">editor вью-модели могут создаваться назначенными ему редакторами (драйверами), для этого в данном поле надо указать, старший класс который разрешает редакторы</param>
        /// <param name="item">Заполняемый класс-представитель одной записи</param>
        /// <param name="obj">Объект, источник данных</param>
        /// <param name="columns">Коллекция в которую будут добавлены созданные столбцы</param>
        public static void FillNodeItem(IEditorResolver editorResolver, INodeItem item, object obj, ICollection<IListViewColumnModel> columns) =>
            FillNodeItem(editorResolver, item, obj, columns, null, null);
        

        /// <summary>
        /// Для простого класса заполняет его для представления в NodeListView 
        /// </summary>
        /// <param name="editorResolver">editor вью-модели могут создаваться назначенными ему редакторами (драйверами), для этого в данном поле надо указать, старший класс который разрешает редакторы</param>
        /// <param name="item">Заполняемый класс-представитель одной записи</param>
        /// <param name="obj">Объект, источник данных</param>
        /// <param name="columns">Коллекция в которую будут добавлены созданные столбцы</param>
        /// <param name="customEditorTypeViewModel">Здесь может указываться делегат, вызов которого вернет экземпляр вью-модели; если данный параметр равен null, то будет произведена попытка поиска соответствующей вью-модели у editorResolver</param>
        /// <param name="createListViewColumnModel">
        ///     Делегат создания модели колонки, удовлетворяющей интерфейсу <see cref="IListViewColumnModel" />;
        ///     если равен null, создаётся <see cref="ListViewColumnModel" />
        /// </param>
        public static void FillNodeItem(IEditorResolver editorResolver, INodeItem item, object obj, ICollection<IListViewColumnModel> columns,
          Func<NodeItemEntry, IEditorTypeViewModel> customEditorTypeViewModel, 
          Func<object, string, Type, string, bool, IListViewColumnModel> createListViewColumnModel)
        {
            // Row cells are keyed by column Name. If two properties map to one name, the later
            // value overwrites the earlier one in the row.
            foreach (var prop in GetNodeItemEntries(obj, createListViewColumnModel))
            {
                var name = prop.ColumnModel.Name;
                var value = prop.GetValue();

                // A null value leaves no cell in the row, but its column is still registered
                // below.
                if (value != null)
                {
                    IEditorTypeViewModel viewModel = null; 
                    // A custom delegate takes precedence. The resolver is asked only when no
                    // delegate is given, and it is asked by the runtime type of the value.
                    if (customEditorTypeViewModel != null)
                        viewModel = customEditorTypeViewModel(prop);
                    else if (editorResolver != null)
                        viewModel = editorResolver.GetViewModel(value.GetType());
                    
                    // When a view model is found, it wraps the value through SetSource and is
                    // stored in place of the raw value.
                    if (viewModel != null)
                    {
                        viewModel.SetSource(value);
                        item[name] = viewModel;
                    }
                    else
                        item[name] = value;

                }

              

                // Columns are deduplicated by Name. When many rows fill one collection, each
                // column is added once, taken from the first row that produces it.
                if (!columns.Any(c => c.Name == name))
                    columns.Add(prop.ColumnModel);
            }
        }
    }
}
