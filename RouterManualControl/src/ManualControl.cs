/*
 * Holds the saved layout of a manual router control panel: a layout of groups, each group with
 * indicators and buttons, plus the display and button settings that go with them. Save builds a
 * tree of IValueContainer nodes: the layout writes its groups, each group writes its indicators,
 * buttons and two settings nodes, and each indicator or button writes its own node. Load walks the
 * same tree and picks children by container name, so the node names written by Save and matched by
 * Load must stay the same. Clone makes a copy of the data and settings at every level, but event
 * subscribers are not copied. The settings classes give property grid defaults through attributes,
 * and those defaults are kept in step with the values their constructors assign.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using D3API;
using D3API.Common;
using D3API.Common.Serializable;
using D3API.Common.ValueContainer;
using D3API.PropertyGrid;
using Solrovan;
using Solrovan.Serialization;
using MatrixTypes;
using NetHelpers.Localized;
using Peakmeter;
using Peakmeter.Converters;
using System.Windows.Forms;
using ControlSettings;


namespace RouterManualControl
{
    /// <summary>
    /// Writes a value whether or not the key exists yet; the container's own SetValue replaces an
    /// existing key, so saving twice into the same node does not add the key a second time.
    /// </summary>
    internal static class ValueContainerExtension
    {
        /// <summary>
        /// Hands the key and value to the container's SetValue, which the Save methods below use to
        /// write "Id" and "UserName".
        /// </summary>
        public static void SetValue(this IValueContainer container, string key, object value)
        {
            container.SetValue(key, value);
        }
    }

    // Данные индикатора
    public class IndicatorData : IIndicatorData
    {
        #region Закрытые поля

        /// <summary>
        /// Stays empty until Load reads "Id" or a caller sets Id, because Load falls back to
        /// String.Empty when the key is missing.
        /// </summary>
        private string id = string.Empty;

        private string userName = string.Empty;

        /// <summary>
        /// The measured pin parameters; the constructor fills it, and UpdateValues or a "pin" child
        /// in Load replaces the whole object rather than changing it in place.
        /// </summary>
        private IMeterItem meterItem;

        /// <summary>
        /// Per-indicator look; a new IndicatorSettings is used until Load finds an
        /// "indicator_settings" child or a caller assigns one.
        /// </summary>
        private IIndicatorSettings indicatorSettings = new IndicatorSettings();

        #endregion

        #region Конструкторы

        public IndicatorData()
        {
            meterItem = new MeterItem();
        }

        #endregion

        #region Свойства public

        // Идентификатор
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        // Имя пользователя
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        // Пин
        public MatrixPin Pin
        {
            // Reads and writes through meterItem, so replacing MeterItem or calling UpdateValues
            // also changes what Pin returns.
            get { return meterItem.Pin; }
            set { meterItem.Pin = value; }
        }

        // Параметр пина
        public IMeterItem MeterItem
        {
            get { return meterItem; }
            set
            {
                meterItem = value;
            }
        }

        // Настройки индикатора
        public IIndicatorSettings IndicatorSettings
        {
            get { return indicatorSettings; }
            set { indicatorSettings = value; }
        }

        #endregion

        #region Методы public

        // Рассылка событий обновления
        public void UpdateValues(IMeterItem item)
        {
            // The new item is stored before the event is raised, so handlers that read MeterItem
            // or Pin from the sender already see the new values.
            meterItem = item;
            // Copying the delegate to a local first means a handler that unsubscribes between the
            // null check and the call cannot leave a null delegate to invoke.
            var updateResultEvent = OnUpdateValuesEvent;
            if (updateResultEvent != null) updateResultEvent(this);
        }

        // Установка PFL
        public void SetPfl(bool active)
        {
            // Stores no PFL state: it only passes the flag on to subscribers, using the same
            // local-copy pattern as UpdateValues.
            var updatePflEvent = OnUpdatePflEvent;
            if (updatePflEvent != null) updatePflEvent(active);
        }

        // Загрузка
        public void Load(IValueContainer cont)
        {
            // Missing keys fall back to empty strings, so an indicator node saved without "Id" or
            // "UserName" loads with empty values instead of failing.
            id = VCLoader.Load(cont, "Id", String.Empty);
            userName = VCLoader.Load(cont, "UserName", String.Empty);
            var serializer = new VCSerializer();
            // Reads only the direct child containers and picks them by name; children with any
            // other name are ignored.
            foreach (IValueContainer valueContainer in cont) {
                if (valueContainer.ContainerName == "pin") {
                    // A new MeterItem is made for each "pin" child, so only its "Id" carries over
                    // from the file; if there is no "pin" child, the meterItem from before the
                    // call is kept.
                    meterItem = new MeterItem();
                    meterItem.Id = VCLoader.Load(valueContainer, "Id", string.Empty);
                }
                // If this child is missing, the settings already held by this object are kept, so
                // a node written without settings loads with defaults.
                if (valueContainer.ContainerName == "indicator_settings")
                    indicatorSettings = serializer.Deserialize<IndicatorSettings>(valueContainer);
            }
        }

        // Сохранение
        public IValueContainer Save(IValueContainer cont)
        {
            // Each call adds a new "indicator" node under cont and returns it; Group.Load looks
            // for children with exactly this name.
            var contNode = cont.CreateNode("indicator", string.Empty);

            contNode.SetValue("Id", id);
            contNode.SetValue("UserName", userName);

            // The pin node is written only when a meter item exists; without it, Load keeps
            // whatever meter item the indicator already has.
            if (meterItem != null) {
                var pinNode = contNode.CreateNode("pin", string.Empty);
                pinNode.SetValue("Id", meterItem.Pin.Id);
            }

            // Сохранение настроек!
            var settingsNode = contNode.CreateNode("indicator_settings", string.Empty);
            var serializer = new VCSerializer();
            // The settings node is always written, even when the settings are still the defaults,
            // so Load always finds an "indicator_settings" child for files written here.
            serializer.Serialize(indicatorSettings, settingsNode);

            return contNode;
        }

        // Копирование
        public object Clone()
        {
            // The copy has the same id, name, meter item copy and settings copy, but no
            // subscribers to OnUpdateValuesEvent or OnUpdatePflEvent.
            IIndicatorData clonedItem = new IndicatorData();
            clonedItem.Id = Id;
            clonedItem.UserName = UserName;
            clonedItem.MeterItem = (IMeterItem)MeterItem.Clone();
            clonedItem.IndicatorSettings = (IIndicatorSettings)IndicatorSettings.Clone();
            return clonedItem;
        }
        
        #endregion

        #region Объявления событий

        public event UpdateResultEvent OnUpdateValuesEvent;
        public event UpdatePflEvent OnUpdatePflEvent;

        #endregion
    }

    /// <summary>
    /// A panel button: an id, a user name, an optional action it runs and its look; it is saved as
    /// a "button" node inside a group.
    /// </summary>
    public class ButtonData : IButtonData
    {
        private string id = string.Empty;

        private string userName = string.Empty;

        /// <summary>
        /// Stays null until Load finds an "action" child the factory can build, or a caller sets
        /// Action; Save and Clone both check for null.
        /// </summary>
        private ITaskAction taskAction;

        private IButtonSettings buttonSettings = new ButtonSettings();

        // Идентификатор
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        // Имя пользователя
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        // Действие кнопки
        public ITaskAction Action
        {
            get { return taskAction; }
            set {
                taskAction = value;
            }
        }

        // Настройки кнопки
        public IButtonSettings ButtonSettings
        {
            get { return buttonSettings; }
            set { buttonSettings = value; }
        }

        public void Load(IValueContainer cont)
        {
            id = VCLoader.Load(cont, "Id", String.Empty);
            userName = VCLoader.Load(cont, "UserName", String.Empty);
            var serializer = new VCSerializer();
            foreach (IValueContainer valueContainer in cont) {
                if (valueContainer.ContainerName == "action") {
                    // The factory picks the concrete action type from the node; when it returns
                    // null, continue skips the rest of this child and the button keeps no action
                    // from it.
                    taskAction = TaskActionFactory.CreateAction(valueContainer);
                    if (taskAction == null)
                        continue;
                    // The new action reads its own data from the same child container the factory
                    // looked at.
                    taskAction.Load(valueContainer);
                }
                // This check runs on every child, so a "button_settings" node is read no matter
                // where it sits among the children.
                if (valueContainer.ContainerName == "button_settings")
                    buttonSettings = serializer.Deserialize<ButtonSettings>(valueContainer);
            }
        }

        public IValueContainer Save(IValueContainer cont)
        {
            // Adds a new "button" node under cont; Group.Load expects this exact name for the
            // button children.
            var contNode = cont.CreateNode("button", string.Empty);

            contNode.SetValue("Id", id);
            contNode.SetValue("UserName", userName);

            if (Action != null) {
                // The action writes its own data under the button node, and Load reads it back
                // only from a child named "action".
                Action.Save(contNode);
            }

            var settingsNode = contNode.CreateNode("button_settings", string.Empty);
            var serializer = new VCSerializer();
            serializer.Serialize(buttonSettings, settingsNode);

            return contNode;
        }

        public event CommutationEvent OnCommutationEvent;

        /// <summary>
        /// Passes this button and the stateEquals flag to subscribers; nothing on the button
        /// changes because of the call.
        /// </summary>
        public void SendCommutationEvent(bool stateEquals)
        {
            var commutationEvent = OnCommutationEvent;
            if (commutationEvent != null) commutationEvent(this, stateEquals);
        }

        // Копирование
        public object Clone()
        {
            // The action is copied only when there is one, so a button with no action clones to a
            // button with no action.
            IButtonData clonedItem = new ButtonData();
            clonedItem.Id = Id;
            clonedItem.UserName = UserName;
            if (taskAction != null) {
                clonedItem.Action = (ITaskAction)taskAction.Clone();
            }
            clonedItem.ButtonSettings = (IButtonSettings)ButtonSettings.Clone();
            return clonedItem;
        }
    }

    /// <summary>
    /// A named group of indicators and buttons with shared settings for each kind; it is saved as a
    /// "group" node inside a layout.
    /// </summary>
    public class Group : IGroup
    {
        private string id = string.Empty;

        private string userName = string.Empty;

        private List<IIndicatorData> indicators = new List<IIndicatorData>();

        private List<IButtonData> buttons = new List<IButtonData>();

        /// <summary>
        /// Group-wide indicator look, saved under "indicator_settings", the same child name that
        /// IndicatorData uses inside its own node.
        /// </summary>
        private IIndicatorGroupSettings indicatorSettings = new IndicatorGroupSettings();

        private IButtonGroupSettings buttonSettings = new ButtonGroupSettings();

        // Идентификатор
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        // Имя пользователя
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        //параметры группы - индикаторы
        public List<IIndicatorData> Indicators
        {
            // The setter replaces the list object, so other code holding the old list no longer
            // sees the changes Load makes.
            get { return indicators; }
            set { indicators = value; }
        }

        //параметры группы - кнопки
        public List<IButtonData> Buttons
        {
            get { return buttons; }
            set { buttons = value; }
        }

        // Параметры индикаторов группы
        public IIndicatorGroupSettings IndicatorSettings
        {
            get { return indicatorSettings; }
            set { indicatorSettings = value; }
        }

        // Параметры кнопок группы
        public IButtonGroupSettings ButtonSettings
        {
            get { return buttonSettings; }
            set { buttonSettings = value; }
        }

        // Загрузка
        public void Load(IValueContainer cont)
        {
            // The lists are emptied first, so loading twice into the same group does not leave
            // duplicate indicators or buttons.
            indicators.Clear();
            buttons.Clear();

            id = VCLoader.Load(cont, "Id", String.Empty);
            userName = VCLoader.Load(cont, "UserName", String.Empty);
            var serializer = new VCSerializer();
            foreach (IValueContainer valueContainer in cont) {
                // Buttons and indicators are added in the order their nodes appear, so the saved
                // order of each kind is kept.
                if (valueContainer.ContainerName == "button") {
                    var button = new ButtonData();
                    button.Load(valueContainer);
                    buttons.Add(button);
                }

                if (valueContainer.ContainerName == "indicator") {
                    var indicator = new IndicatorData();
                    indicator.Load(valueContainer);
                    indicators.Add(indicator);
                }

                // Group settings stay as they were unless the node has a child with this name;
                // defaults are kept for older nodes without settings.
                if (valueContainer.ContainerName == "button_settings")
                    buttonSettings = serializer.Deserialize<ButtonGroupSettings>(valueContainer);

                if (valueContainer.ContainerName == "indicator_settings")
                    indicatorSettings = serializer.Deserialize<IndicatorGroupSettings>(valueContainer);
            }
        }

        // Сохранение
        public IValueContainer Save(IValueContainer cont)
        {
            var contNode = cont.CreateNode("group", string.Empty);

            contNode.SetValue("Id", id);
            contNode.SetValue("UserName", userName);

            // Indicators are written before buttons, but Load sorts children by name, so this
            // order only affects the file layout, not what loads.
            foreach (IIndicatorData item in indicators)
                item.Save(contNode);

            foreach (IButtonData item in buttons)
                item.Save(contNode);

            // Сохранение настроек!
            var buttonSettingsNode = contNode.CreateNode("button_settings", string.Empty);
            var serializer = new VCSerializer();
            serializer.Serialize(buttonSettings, buttonSettingsNode);

            var indicatorSettingsNode = contNode.CreateNode("indicator_settings", string.Empty);
            // The same serializer object writes both settings nodes.
            serializer.Serialize(indicatorSettings, indicatorSettingsNode);

            return contNode;
        }

        // Копирование
        public object Clone()
        {
            IGroup clonedItem = new Group();
            clonedItem.Id = Id;
            clonedItem.UserName = UserName;
            // Each indicator and button is cloned one by one, so the copy's lists hold new
            // objects, not shared references.
            foreach (IIndicatorData item in indicators)
                clonedItem.Indicators.Add((IIndicatorData)item.Clone());
            foreach (IButtonData item in buttons)
                clonedItem.Buttons.Add((IButtonData)item.Clone());
            clonedItem.ButtonSettings = (IButtonGroupSettings)ButtonSettings.Clone();
            clonedItem.IndicatorSettings = (IIndicatorGroupSettings)IndicatorSettings.Clone();
            return clonedItem;
        }
    }

    // Пользовательский объект Layout
    public class LayoutItem : CustomValue, ILayoutItem, ICommonValueLocationPath
    {
        /// <summary>
        /// The layout's groups, filled by Load from "group" children of the "Data" node.
        /// </summary>
        private List<IGroup> groups = new List<IGroup>();

        public string LocationId
        {
            get { return CustomValueTypeName.Layout; }
        }

        public string LocationPath
        {
            // Joins the layout type name and Id with a backslash; with Id "5" this gives the type
            // name, then "\5".
            get { return string.Format("{0}\\{1}", CustomValueTypeName.Layout, Id); }
        }

        // Группы
        public List<IGroup> Groups
        {
            get { return groups; }
            set { groups = value; }
        }

        public override void Load(IValueContainer container)
        {
            // Emptied before anything else, so a layout node with no "Data" child loads with no
            // groups.
            groups.Clear();

            var dataNode = container.FindNode("Data");
            // Without a "Data" child the container itself is read as the base value, and no groups
            // are read.
            if (dataNode == null) {
                base.Load(container);
                if (deleted)
                    id = id.Replace(string.Format("{0}\\", LocationId), "");
                return;
            }

            // Base fields are read from the "Data" node itself, and the groups are its "group"
            // children.
            base.Load(dataNode);

            foreach (IValueContainer valueContainer in dataNode) {
                if (valueContainer.ContainerName == "group") {
                    var group = new Group();
                    group.Load(valueContainer);
                    groups.Add(group);
                }
            }
        }

        public override IValueContainer Save(IValueContainer cont)
        {
            // The "Id" key on the outer container gets the full location path, not the bare Id;
            // Load strips this prefix only in the deleted branch.
            cont.SetValue("Id", LocationPath);

            var contNode = base.Save(cont);

            // Groups are written into the node that base.Save returns, each as its own "group"
            // child.
            foreach (IGroup item in groups)
                item.Save(contNode);

            return contNode;
        }

        // Копирование
        public object Clone()
        {
            // Id, UserName, State and a clone of each group are copied; no other base fields are
            // set on the copy.
            ILayoutItem clonedItem = new LayoutItem();
            clonedItem.Id = Id;
            clonedItem.UserName = UserName;
            clonedItem.State = State;
            foreach (IGroup item in groups)
                clonedItem.Groups.Add((IGroup)item.Clone());
            return clonedItem;
        }
    }

    /// <summary>
    /// Shared indicator defaults: one settings object for the look and one for the measuring
    /// parameters, each wrapped with a resource title for display.
    /// </summary>
    public class CommonIndicatorSettings : CustomValue, ICommonIndicatorSettings
    {
        #region Закрытые поля

        /// <summary>
        /// The full namespace is needed because this file declares its own IndicatorSettings class
        /// with the same short name.
        /// </summary>
        private ISettingsObject layoutSettings = new SettingsObject(Properties.Resources.IndicatorView, new ControlSettings.IndicatorSettings());

        private ISettingsObject meterSettings = new SettingsObject(Properties.Resources.IndicatorCalcParams, new MeterDataSettings());

        #endregion

        #region Конструторы

        // Конструктор по умолчанию
        public CommonIndicatorSettings()
        {
        }

        // Конструктор копирования
        public CommonIndicatorSettings(CommonIndicatorSettings settings)
        {
            Id = settings.Id;
            UserName = settings.UserName;
            State = settings.State;
            Deleted = settings.Deleted;
            // The inner settings are cast to their concrete types to clone them, so an Settings
            // object of another type causes an InvalidCastException here.
            layoutSettings = new SettingsObject(Properties.Resources.IndicatorView, ((ControlSettings.IndicatorSettings)settings.IndicatorLayoutSettings.Settings).Clone());
            meterSettings = new SettingsObject(Properties.Resources.IndicatorCalcParams, ((MeterDataSettings)settings.IndicatorMeterSettings.Settings).Clone());
        }

        #endregion

        #region Свойства public

        public string LocationId
        {
            get { return CustomValueTypeName.IndicatorSettings; }
        }

        public string LocationPath
        {
            get { return string.Format("{0}\\{1}", CustomValueTypeName.IndicatorSettings, Id); }
        }

        // Внешний вид индикатора
        public ISettingsObject IndicatorLayoutSettings
        {
            get { return layoutSettings; }
        }

        // Параметры измерения
        public ISettingsObject IndicatorMeterSettings
        {
            get { return meterSettings; }
        }
        #endregion

        #region Методы public

        // Загрузка настроек
        public override void Load(IValueContainer container)
        {
            // Follows the same Data-or-not pattern as LayoutItem.Load: without "Data" only the
            // base value is read and the current settings objects are kept.
            var dataNode = container.FindNode("Data");
            if (dataNode == null) {
                base.Load(container);
                if (deleted)
                    id = id.Replace(string.Format("{0}\\", LocationId), "");
                return;
            }

            base.Load(dataNode);
            var serializer = new VCSerializer();
            foreach (IValueContainer valueContainer in dataNode) {
                // Only the Settings inside each wrapper is replaced, so the wrapper and its
                // resource title stay the same objects.
                if (valueContainer.ContainerName == "default_indicator_settings")
                    layoutSettings.Settings = serializer.Deserialize<ControlSettings.IndicatorSettings>(valueContainer);
                if (valueContainer.ContainerName == "default_meter_settings")
                    meterSettings.Settings = serializer.Deserialize<MeterDataSettings>(valueContainer);
            }
        }

        // Сохранение настроек
        public override IValueContainer Save(IValueContainer cont)
        {
            // As in LayoutItem.Save, the outer "Id" is set to the full location path before the
            // base writes its part.
            cont.SetValue("Id", LocationPath);
            var contNode = base.Save(cont);
            // Both child nodes are created before either is filled; Load matches them by name, so
            // their order does not matter.
            var layoutContNode = contNode.CreateNode("default_indicator_settings", string.Empty);
            var meterContNode = contNode.CreateNode("default_meter_settings", string.Empty);
            var serializer = new VCSerializer();
            serializer.Serialize(layoutSettings.Settings, layoutContNode);
            serializer.Serialize(meterSettings.Settings, meterContNode);
            return contNode;
        }

        public object Clone()
        {
            // Uses the copy constructor, which clones both inner settings objects instead of
            // sharing them.
            return new CommonIndicatorSettings(this);
        }
        #endregion
    }

    /// <summary>
    /// DefaultValue of a Font property: the system default font in the given style, so the
    /// property grid compares it with a Font and can reset to it.
    /// </summary>
    internal sealed class DefaultFontValueAttribute : DefaultValueAttribute
    {
        /// <summary>
        /// A Font cannot be a constant attribute argument, so the base gets null and the real value
        /// is built at run time from SystemFonts.DefaultFont in the given style.
        /// </summary>
        public DefaultFontValueAttribute(FontStyle style)
            : base((object)null)
        {
            // DefaultValueAttribute.SetValue is the protected hook that replaces the value passed
            // to the base constructor.
            SetValue(new Font(SystemFonts.DefaultFont, style));
        }
    }

    // Параметры индикаторов, задаваемых на группе
    [Serializable]
    [KnownType(typeof(Color))]
    [KnownType(typeof(Font))]
    [KnownType(typeof(FontStyle))]
    [KnownType(typeof(GraphicsUnit))]
    public class IndicatorGroupSettings : BaseSettings, IIndicatorGroupSettings
    {
        #region Закрытые поля (Данные в классе, которые не попадут в файл)

        private const string TextColorStringDefault = "Black";
        /// <summary>
        /// Must match TextColorStringDefault, because the DefaultValue attribute on TextColor turns
        /// that string into a Color and compares it with the current value.
        /// </summary>
        private Color TextColorDefault = Color.Black;

        private const string TextFontStringDefault = "DefaultFont";
        /// <summary>
        /// Bold, to match DefaultFontValue(FontStyle.Bold) on TextFont, so a new object shows
        /// TextFont as not changed.
        /// </summary>
        private Font TextFontDefault = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
        #endregion

        #region Конструкторы

        // Конструктор по умолчанию
        public IndicatorGroupSettings()
        {
            TextColor = TextColorDefault;
            TextFont = TextFontDefault;
        }

        // Конструктор копирования
        public IndicatorGroupSettings(IndicatorGroupSettings settings)
        {
            // Color is a value struct and is copied; the Font is a reference, so the copy and the
            // source share the same Font object.
            TextColor = settings.TextColor;
            TextFont = settings.TextFont;
        }

        /// <summary>
        /// The deserializing constructor sets no properties here and leaves them to the base.
        /// </summary>
        protected IndicatorGroupSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

        public object Clone()
        {
            // Uses the copy constructor, so the clone shares the Font object with this instance.
            return new IndicatorGroupSettings(this);
        }

        #region Свойства public

        // Свойство Цвет надписи на индикаторе
        [LocalizedDisplayName("IndicatorGroup_TextColor_DisplayName", "RouterManualControl")]
        [LocalizedDescription("IndicatorGroup_TextColor_Description", "RouterManualControl")]
        [LocalizedCategory("IndicatorGroup_Category", "RouterManualControl")]
        [DefaultValue(typeof(Color), TextColorStringDefault)]
        public Color TextColor
        {
            get;
            set;
        }

        // Свойство Шрифт надписи на индикаторе
        [LocalizedDisplayName("IndicatorGroup_TextFont_DisplayName", "RouterManualControl")]
        [LocalizedDescription("IndicatorGroup_TextFont_Description", "RouterManualControl")]
        [LocalizedCategory("IndicatorGroup_Category", "RouterManualControl")]
        [DefaultFontValue(FontStyle.Bold)]
        public Font TextFont
        {
            get;
            set;
        }

        #endregion
    }

    // Параметры индикаторов, задаваемых на индикаторе
    [Serializable]
    [KnownType(typeof(GraphicsUnit))]
    [KnownType(typeof(Font))]
    [KnownType(typeof(FontStyle))]
    [KnownType(typeof(Color))]
    public class IndicatorSettings : BaseSettings, IIndicatorSettings
    {
        #region Закрытые поля (Данные в классе, которые не попадут в файл)

        private const bool OverrideCmnSettingsDefault = false;

        private const string TextColorStringDefault = "Black";
        private Color TextColorDefault = Color.Black;

        private const string TextFontStringDefault = "DefaultFont";
        private Font TextFontDefault = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
        #endregion

        #region Конструкторы

        // Конструктор по умолчанию
        public IndicatorSettings()
        {
            // Uses the same defaults as IndicatorGroupSettings, plus OverrideCmnSettings off.
            TextColor = TextColorDefault;
            TextFont = TextFontDefault;
            OverrideCmnSettings = OverrideCmnSettingsDefault;
        }

        // Конструктор копирования
        public IndicatorSettings(IIndicatorSettings settings)
        {
            // Taking the interface allows copying from any IIndicatorSettings; the Font is shared
            // by reference, not copied.
            TextColor = settings.TextColor;
            TextFont = settings.TextFont;
            OverrideCmnSettings = settings.OverrideCmnSettings;
        }

        protected IndicatorSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

        public object Clone()
        {
            // Goes through the copy constructor, so only TextColor, TextFont and
            // OverrideCmnSettings are carried over.
            return new IndicatorSettings(this);
        }

        #region Свойства public

        // Свойство Цвет надписи на индикаторе
        [LocalizedDescription("IndicatorSetting_TextColor_Description", "RouterManualControl")]
        [DefaultValue(typeof(Color), TextColorStringDefault)]
        [LocalizedDisplayName("IndicatorSetting_TextColor_DisplayName", "RouterManualControl")]
        [LocalizedCategory("IndicatorSetting_Category", "RouterManualControl")]
        public Color TextColor
        {
            get;
            set;
        }

        // Свойство Шрифт надписи на индикаторе
        [DefaultFontValue(FontStyle.Bold)]
        [LocalizedDisplayName("IndicatorSetting_TextFont_DisplayName", "RouterManualControl")]
        [LocalizedDescription("IndicatorSetting_TextFont_Description", "RouterManualControl")]
        [LocalizedCategory("IndicatorSetting_Category", "RouterManualControl")]
        public Font TextFont
        {
            get;
            set;
        }

        // Свойство Использовать общие настройки
        [DefaultValue(OverrideCmnSettingsDefault)]
        [LocalizedDescription("IndicatorSetting_OverrideCmn_Description", "RouterManualControl")]
        [LocalizedCategory("IndicatorSetting_Category", "RouterManualControl")]
        [LocalizedDisplayName("IndicatorSetting_OverrideCmn_DisplayName", "RouterManualControl")]
        public bool OverrideCmnSettings
        {
            get;
            set;
        }
        #endregion
    }

    // Параметры Кнопки, задаваемые на группе и кнопке
    [Serializable]
    [KnownType(typeof(Font))]
    [KnownType(typeof(FontStyle))]
    [KnownType(typeof(GraphicsUnit))]
    [KnownType(typeof(Color))]
    [KnownType(typeof(ButtonType))]
    public class ButtonSettings : BaseSettings, IButtonSettings
    {
        #region Закрытые поля (Данные в классе, которые не попадут в файл)

        private const bool OverrideCmnSettingsDefault = false;
        private const bool ApproveActionDefault = false;
        private const ButtonType ButtonTypeDefault = ButtonType.Button;
        /// <summary>
        /// Each readonly default below is paired with a string constant that gives the same value
        /// to a DefaultValue attribute; change them together, or the property grid will show
        /// defaults as changed.
        /// </summary>
        private readonly Color TextColorDefault = Color.Black;
        private const string TextColorStringDefault = "Black";
        private readonly Color ButtonColorDefault = SystemColors.Control;
        private const string ButtonColorStringDefault = "Control";
        private readonly Color HighlightColorDefault = Color.Lime;
        private const string HighlightColorStringDefault = "Lime";
        /// <summary>
        /// The system font in its own style; TextFont's DefaultFontValue uses FontStyle.Regular so
        /// the two are meant to agree.
        /// </summary>
        private readonly Font TextFontDefault = SystemFonts.DefaultFont;
        private const string TextFontStringDefault = "DefaultFont";
        #endregion

        #region Конструкторы

        // Конструктор по умолчанию
        public ButtonSettings()
        {
            TextColor = TextColorDefault;
            ButtonColor = ButtonColorDefault;
            TextFont = TextFontDefault;
            HighlightColor = HighlightColorDefault;
            OverrideCmnSettings = OverrideCmnSettingsDefault;
            ApproveAction = ApproveActionDefault;
            // Button is the default type, the same as the DefaultValue on the ButtonType property.
            ButtonType = ButtonTypeDefault;
        }

        // Конструктор копирования
        public ButtonSettings(IButtonSettings settings)
        {
            // Copies all seven values; the Font is shared by reference, and the colours and enum
            // are copied by value.
            TextColor = settings.TextColor;
            ButtonColor = settings.ButtonColor;
            TextFont = settings.TextFont;
            HighlightColor = settings.HighlightColor;
            OverrideCmnSettings = settings.OverrideCmnSettings;
            ApproveAction = settings.ApproveAction;
            ButtonType = settings.ButtonType;
        }

        protected ButtonSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

        public object Clone()
        {
            // Goes through the copy constructor, so the clone shares the TextFont object with this
            // instance.
            return new ButtonSettings(this);
        }

        #region Свойства public

        // Свойство Цвет текста кнопки
        [LocalizedCategory("ButtonSetting_Category", "RouterManualControl")]
        [DefaultValue(typeof(Color), TextColorStringDefault)]
        [LocalizedDescription("ButtonSetting_TextColor_Description", "RouterManualControl")]
        [LocalizedDisplayName("ButtonSetting_TextColor_DisplayName", "RouterManualControl")]
        public Color TextColor
        {
            get;
            set;
        }

        // Свойство Цвет кнопки
        [LocalizedCategory("ButtonSetting_Category", "RouterManualControl")]
        [DefaultValue(typeof(Color), ButtonColorStringDefault)]
        [LocalizedDescription("ButtonSetting_ButtonColor_Description", "RouterManualControl")]
        [LocalizedDisplayName("ButtonSetting_ButtonColor_DisplayName", "RouterManualControl")]
        public Color ButtonColor
        {
            get;
            set;
        }

        // Свойство Цвет подсветки
        [DefaultValue(typeof(Color), HighlightColorStringDefault)]
        [LocalizedDisplayName("ButtonSetting_HighlightColor_DisplayName", "RouterManualControl")]
        [LocalizedDescription("ButtonSetting_HighlightColor_Description", "RouterManualControl")]
        [LocalizedCategory("ButtonSetting_Category", "RouterManualControl")]
        public Color HighlightColor
        {
            get;
            set;
        }

        // Свойство Шрифт надписи на кнопке
        [LocalizedDescription("ButtonSetting_TextFont_Description", "RouterManualControl")]
        [LocalizedDisplayName("ButtonSetting_TextFont_DisplayName", "RouterManualControl")]
        [DefaultFontValue(FontStyle.Regular)]
        [LocalizedCategory("ButtonSetting_Category", "RouterManualControl")]
        public Font TextFont
        {
            get;
            set;
        }

        // Свойство Использовать общие настройки
        [LocalizedDisplayName("ButtonSetting_OverrideCmn_DisplayName", "RouterManualControl")]
        [DefaultValue(OverrideCmnSettingsDefault)]
        [LocalizedDescription("ButtonSetting_OverrideCmn_Description", "RouterManualControl")]
        [LocalizedCategory("ButtonSetting_Category", "RouterManualControl")]
        public bool OverrideCmnSettings
        {
            get;
            set;
        }

        // Свойство Подтверждать действие
        [LocalizedDescription("ButtonSetting_ApproveAction_Description", "RouterManualControl")]
        [LocalizedDisplayName("ButtonSetting_ApproveAction_DisplayName", "RouterManualControl")]
        [LocalizedCategory("ButtonSetting_Category", "RouterManualControl")]
        [DefaultValue(ApproveActionDefault)]
        public bool ApproveAction
        {
            get;
            set;
        }

        // Свойство Тип кнопки
        [DefaultValue(ButtonTypeDefault)]
        [LocalizedDisplayName("ButtonSetting_ButtonType_DisplayName", "RouterManualControl")]
        [LocalizedDescription("ButtonSetting_ButtonType_Description", "RouterManualControl")]
        [LocalizedCategory("ButtonSetting_Category", "RouterManualControl")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public ButtonType ButtonType
        {
            get;
            set;
        }
        #endregion
    }
}
