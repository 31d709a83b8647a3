/*
 * Builds a tree of nodes that mirrors a settings hierarchy, with each node recording which of
 * three kinds it is: container, plain value or settings value. A container node recursively
 * creates child nodes for its nested containers and its values as soon as it is constructed. The
 * kind decides the view name and system name written into the node's indexed properties, and how
 * the property editor view model is built for a value. Container nodes subscribe to their
 * container's change events to add or remove child nodes by name. Delete unsubscribes a container
 * node and, recursively, its descendants.
 */
using System;
using System.Linq;
using TORBEVIA.Core;
using NetHelpers;

using Controls.ViewModels;
using Contracts.Settings;

using Settings;

namespace SettingsEditor.ViewModels
{
    /// <summary>Тип настроек</summary>
    enum SettingsType
    {
        /// <summary>Контейнер настроек</summary>
        SettingsContainer = 1,
        /// <summary>Базовое значение</summary>
        BaseValue = 2,
        /// <summary>Настройка</summary>
        SettingsValue = 3,
    }

    /// <summary>Представление узла дерева настроек</summary>
    public class SettingContainerTreeNode : NodeItem
    {
        /// <summary>
        /// Used as both the first and third argument of the single property group built for
        /// primitive or string values.
        /// </summary>
        const string _allProp = "All";
        /// <summary>
        /// Name passed to the view model generator for primitive or string values; other values
        /// pass the node's view name instead.
        /// </summary>
        const string _valueProp = "Значения";

        /// <summary>Тип настроек</summary>
        SettingsType _setType;

        /// <summary>Базовое значение</summary>
        IValue _valueBase;
        /// <summary>Контейнер настроек</summary>
        ISettingsContainer _setCont;

        /// <summary>Интерфейс, выдающий представление для класса</summary>
        IPropertyLayoutHelper _layoutHelper;
        /// <summary>Интерфейс для создания представления свойства</summary>
        IPropertyEditorWpfHelper _propEditorWpfHelper;

        /// <summary>Модель представления свойств</summary>
        IEditorViewModel _propertyViewModel;

        /// <summary>Конструктор</summary>
        /// <param name="setCont">Контейнер настроек</param>
        /// <param name="layoutHelper">Помощник, выдающий представление для класса</param>
        /// <param name="propEditorWpfHelper">Помощник для создания представления свойства</param>
        public SettingContainerTreeNode(ISettingsContainer setCont, IPropertyLayoutHelper layoutHelper, IPropertyEditorWpfHelper propEditorWpfHelper)
        {
            // All three arguments are assigned and checked in one chain, so any null throws before
            // children are built; _valueBase stays null because this node is a container.
            if ((_setCont = setCont) == null ||
                (_layoutHelper = layoutHelper) == null || 
                (_propEditorWpfHelper = propEditorWpfHelper) == null)
                throw new ArgumentNullException();

            // отображение кнопки разворачивания списка
            IsVisibleExpander = true;

            // Only entries that are ISettingsContainer get nodes, and others are skipped. Each
            // child goes through this same constructor, so the whole subtree is built eagerly
            // here.
            foreach(var cont in setCont.Containers.OfType<ISettingsContainer>())            
                Items.Add(new SettingContainerTreeNode(cont, layoutHelper, propEditorWpfHelper));

            // Values become leaf nodes through the IValue constructor and are added after all
            // nested containers.
            foreach(var val in setCont.Values)
                Items.Add(new SettingContainerTreeNode(val, layoutHelper, propEditorWpfHelper));

            // The kind must be set before SetViewName and SetSysName because both switch on it;
            // the default enum value 0 matches none of their cases.
            _setType = SettingsType.SettingsContainer;
            SetViewName();
            SetSysName();

            // Only container nodes subscribe, and Delete removes these handlers again.
            _setCont.ValueChanged += ValueChangedHandler;
            _setCont.ContainerChanged += ContainerChangedHandler;
        }

        /// <summary>Конструктор</summary>
        /// <param name="setValue">Базовое значение</param>
        /// <param name="layoutHelper">Помощник, выдающий представление для класса</param>
        /// <param name="propEditorWpfHelper">Помощник для создания представления свойства</param>
        public SettingContainerTreeNode(IValue setValue, IPropertyLayoutHelper layoutHelper, IPropertyEditorWpfHelper propEditorWpfHelper)
        {
            // For value nodes _setCont stays null, and the kind set below keeps container-only
            // code from running on them.
            if ((_valueBase = setValue) == null ||
                (_layoutHelper = layoutHelper) == null || 
                (_propEditorWpfHelper = propEditorWpfHelper) == null)
                throw new ArgumentNullException();

            // отображение кнопки разворачивания списка
            IsVisibleExpander = true;

            // A value that also implements ISettingsValue gets localized naming, while a plain
            // IValue is shown by its Name with no system name.
            _setType = setValue is ISettingsValue ? SettingsType.SettingsValue : SettingsType.BaseValue;
            SetViewName();
            SetSysName();
        }

        #region методы

        /// <summary>Установка имени</summary>
        void SetViewName()
        {
            var viewName = default(string);
            switch (_setType)
            {
                case SettingsType.SettingsContainer:
                    // For example, a container with LocalizedName "Network settings" and Name
                    // "Net" shows "Network settings"; with an empty LocalizedName it shows "Net".
                    viewName = !string.IsNullOrEmpty(_setCont.LocalizedName) ? _setCont.LocalizedName : _setCont.Name;
                    break;

                case SettingsType.BaseValue:
                    viewName = _valueBase.Name;
                    break;

                case SettingsType.SettingsValue:
                    var value = (ISettingsValue)_valueBase;
                    viewName = !string.IsNullOrEmpty(value.LocalizedName) ? value.LocalizedName : value.Name;
                    break;
            }

            // имя представления
            this[ViewNameProp] = viewName;
        }

        /// <summary>Установка системного имени</summary>
        void SetSysName()
        {
            // The system name is filled only when a localized name hides the real one, so the
            // second column never repeats the first; BaseValue nodes keep null.
            var sysName = default(string);
            switch (_setType)
            {
                case SettingsType.SettingsContainer:
                    if (!string.IsNullOrEmpty(_setCont.LocalizedName))
                        sysName = _setCont.Name;
                    break;

                case SettingsType.SettingsValue:
                    var value = (ISettingsValue)_valueBase;
                    if (!string.IsNullOrEmpty(value.LocalizedName))
                        sysName = value.Name;
                    break;
            }

            // имя представления
            this[SysNameProp] = sysName;
        }

        // имя представления
        internal const string ViewNameProp = "ViewName";

        // системное имя
        internal const string SysNameProp = "SysName";

        #endregion


        #region свойства

        /// <summary>Модель представления свойств источника</summary>
        public IEditorViewModel PropertyViewModel
        {
            get
            {
                // The view model is built on first read and cached; container nodes and null
                // values return null without caching, so a later read tries again.
                if (_propertyViewModel == null)
                {
                    if (_setType == SettingsType.SettingsContainer || 
                        _valueBase.Value == null)
                        return null;

                    // имя свойства
                    var viewName = string.Empty;
                    // Names are worked out as in SetViewName; container nodes never reach this
                    // switch because they have already returned.
                    switch (_setType)
                    {
                        case SettingsType.BaseValue:
                            viewName = _valueBase.Name;
                            break;

                        case SettingsType.SettingsValue:
                            var value = (ISettingsValue)_valueBase;
                            viewName = !string.IsNullOrEmpty(value.LocalizedName) ? value.LocalizedName : value.Name;
                            break;
                    }

                    // GetType reads the runtime type of the stored object, so an int value takes
                    // the hand-built path below and any other class goes to the layout helper.
                    var type = _valueBase.Value.GetType();
                    // Primitives and strings have no properties to lay out, so one editor bound to
                    // Value is wrapped by hand in one group, one tab and one layout.
                    if (type.IsPrimitive || type == typeof(string))
                    {
                        // A lambda selecting the Value member is passed as the edited property,
                        // and the editor's name is then replaced with the view name.
                        var prop = RealPropertyEdit.Create(_valueBase, o => o.Value);
                        prop.Name = viewName;

                        // группа свойств
                        var group = new PropertyGroupImpl(_allProp, new[] { prop }, _allProp);

                        // представление вкладки
                        var tab = new PropertyTabImpl(viewName, new[] { group }, viewName, 0);

                        // представление
                        var layout = new PropertyLayoutImpl(new[] { tab });
                        _propertyViewModel = _propEditorWpfHelper.GenerateViewModel(layout, _valueProp);
                    }
                    else
                    {
                        // попытка получить представление
                        var layout = _layoutHelper.TryBuildPropertyLayout(_valueBase.Value);

                        // свойства
                        _propertyViewModel = _propEditorWpfHelper.GenerateViewModel(layout, viewName);
                    }
                }
                // Every later read returns the cached instance, even if Value has since been
                // replaced.
                return _propertyViewModel;
            }
        }        

        #endregion

        #region события

        /// <summary>Обработчик события изменения состояния контейнера</summary>
        void ContainerChangedHandler(object sender, SettingsContainerEventArgs e)
        {
            // The sender, not _setCont, is used for the lookup, and events from a sender that is
            // not an ISettingsContainer are ignored.
            var cont = sender as ISettingsContainer;
            if (cont == null)
                return;

            switch (e.State)
            {
                case SettingsContainerState.Added:
                    {
                        // The name from the event is used to fetch the added container; a result
                        // that is null or not an ISettingsContainer adds nothing.
                        var value = cont.GetContainer(e.PropertyName) as ISettingsContainer;
                        if (value == null)
                            return;

                        Items.Add(new SettingContainerTreeNode(value, _layoutHelper, _propEditorWpfHelper));
                    }
                    break;

                case SettingsContainerState.Deleted:
                    {
                        // The child container node with the name from the event is removed.
                        var deletingValue = Items.Cast<SettingContainerTreeNode>().Where(o => o._setType == SettingsType.SettingsContainer && o._setCont.Name == e.PropertyName).FirstOrDefault();
                        if (deletingValue == null)
                            return;

                        // Only the first matching container node is removed, and Delete runs first
                        // so the removed subtree stops listening to its containers.
                        deletingValue.Delete();
                        Items.Remove(deletingValue);
                    }
                    break;
            }
        }

        /// <summary>Обработчик события изменения состояния значения</summary>
        void ValueChangedHandler(object sender, SettingsValueEventArgs e)
        {
            var cont = sender as ISettingsContainer;
            if (cont == null)
                return;

            switch (e.State)
            {
                case SettingsValueState.Added:
                    {
                        // The added value is found by name, and a null lookup result adds nothing.
                        var value = cont.FindValue(e.PropertyName);
                        if (value == null)
                            return;

                        Items.Add(new SettingContainerTreeNode(value, _layoutHelper, _propEditorWpfHelper));
                    }
                    break;

                // сложный случай, т.к. обновление может произойти без изменения одноименного контейнера
                case SettingsValueState.Changed:
                    // Changed events leave the tree as it is, so node names and any cached
                    // PropertyViewModel stay unchanged.
                    break;

                case SettingsValueState.Deleted:
                    {
                        // As for containers, the value node is matched by the name from the event.
                        var valueNode = Items.Cast<SettingContainerTreeNode>().Where(o => (o._setType == SettingsType.SettingsValue || o._setType == SettingsType.BaseValue) && o._valueBase.Name == e.PropertyName).FirstOrDefault();
                        // Both value kinds are matched on the plain Name, not the localized one,
                        // and only the first match is removed; Delete does nothing for value nodes
                        // because they hold no subscriptions.
                        if (valueNode == null)
                            return;

                        valueNode.Delete();
                        Items.Remove(valueNode);
                        break;
                    }
            }
        }        

        /// <summary>Удаление подписки на изменение контейнера</summary>
        public void Delete()
        {
            // Only container nodes have subscriptions and children, so for the other kinds nothing
            // happens.
            switch (_setType)
            {
                case SettingsType.SettingsContainer:
                    _setCont.ValueChanged -= ValueChangedHandler;
                    _setCont.ContainerChanged -= ContainerChangedHandler;

                    // A copy of Items is iterated because the loop removes from Items; each child
                    // is unsubscribed recursively before it is removed.
                    foreach (SettingContainerTreeNode item in Items.ToList())
                    {
                        item.Delete();
                        Items.Remove(item);
                    }
                    break;
            }
        }

        #endregion
    }
}
