using System;
using Solrovan;
using Solrovan.Plugins;

namespace RouterManualControl
{
    /// <summary>
    /// 布局设置类型
    /// </summary>
    public class LayoutSettingsType
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        private LayoutSettingsType()
        {
        }
        /// <summary>
        /// 公共类型
        /// </summary>
        public static string CmnLayoutSettings
        {
            get { return "CmnLayoutSettings"; }
        }
        /// <summary>
        /// 间隔条类型
        /// </summary>
        public static string SplitterSettings
        {
            get { return "SplitterSettings"; }
        }
        /// <summary>
        /// 列表列类型
        /// </summary>
        public static string TableColumnSettings
        {
            get { return "TableColumnSettings"; }
        }
        /// <summary>
        /// 状态栏类型
        /// </summary>
        public static string StatusBarSettings
        {
            get { return "StatusBarSettings"; }
        }
        /// <summary>
        /// 用户定义类型
        /// </summary>
        public static string UserDefinedSettings
        {
            get { return "UserDefinedSettings"; }
        }
        /// <summary>
        /// 矩阵布局设置类型
        /// </summary>
        public static string RouterManualUISettings
        {
            get { return "RouterManualUISettings"; }
        }
    }
    /// <summary>
    /// 公共布局设置容器类
    /// </summary>
    public class LayoutSettings : ILayoutSettings
    {
        #region fields
        /// <summary>
        /// 宽度界面设置
        /// </summary>
        private int width = 0;
        /// <summary>
        /// 高度界面设置
        /// </summary>
        private int height = 0;
        /// <summary>
        /// 布局元素唯一标识
        /// </summary>
        private string id = string.Empty;
        /// <summary>
        /// 布局元素 Id 的序列化节点名称
        /// </summary>
        private string idNodeName = "Id";
        /// <summary>
        /// 布局界面宽度的序列化节点名称
        /// </summary>
        private string widthNodeName = "Width";
        /// <summary>
        /// 布局界面高度的序列化节点名称
        /// </summary>
        private string heightNodeName = "Height";
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public LayoutSettings()
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">布局元素 Id</param>
        /// <param name="width">宽度值</param>
        /// <param name="height">高度值</param>
        public LayoutSettings(string id, int width, int height)
        {
            this.id = id;
            this.width = width;
            this.height = height;
        }
        #endregion

        #region prop
        /// <summary>
        /// 布局元素唯一标识
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// 布局设置类型属性
        /// </summary>
        public string SettingType
        {
            get { return LayoutSettingsType.CmnLayoutSettings; }
        }
        /// <summary>
        /// 宽度属性
        /// </summary>
        public int Width
        {
            get { return width; }
            set { width = value; }
        }
        /// <summary>
        /// 高度属性
        /// </summary>
        public int Height
        {
            get { return height; }
            set { height = value; }
        }
        #endregion

        #region IPluginSettings 接口成员
        /// <summary>
        /// 加载布局配置
        /// </summary>
        /// <param name="container">布局配置容器</param>
        public void Load(IValueContainer container)
        {
            // A null container leaves the current values as they are. The Id read below is outside
            // the try, so a non-string Id value throws instead of being skipped.
            if (container == null) return;
            id = (string)container.GetValue(idNodeName);
            try
            {
                // Width and Height are read inside one try. If Width fails to convert, Height is
                // never read and keeps its previous value. A missing value converts to 0.
                Width = Convert.ToInt32(container.GetValue(widthNodeName));
                Height = Convert.ToInt32(container.GetValue(heightNodeName));
            }
            catch
            { 
            }
        }
        /// <summary>
        /// 保存布局配置
        /// </summary>
        /// <param name="container">布局配置容器</param>
        public void Save(IValueContainer container)
        {
            container.SetValue(idNodeName, Id);
            container.SetValue(widthNodeName, Width);
            container.SetValue(heightNodeName, Height);
        }
        #endregion
    }
    /// <summary>
    /// 间隔条布局设置容器类
    /// </summary>
    public class SplitterSettings : ILayoutSettings
    {
        #region fields
        /// <summary>
        /// 间隔条纵向大小
        /// </summary>
        private int splitterDistance = 0;
        /// <summary>
        /// 元素唯一标识
        /// </summary>
        private string id = string.Empty;
        /// <summary>
        /// 元素唯一标识序列化节点名称
        /// </summary>
        private string idNodeName = "Id";
        /// <summary>
        /// 间隔条纵向界面序列化节点名称
        /// </summary>
        private string splitterDistanceNodeName = "SplitterDistance";
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public SplitterSettings()
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">间隔条唯一标识</param>
        /// <param name="splitterDistance">纵向大小</param>
        public SplitterSettings(string id, int splitterDistance)
        {
            this.id = id;
            this.splitterDistance = splitterDistance;
        }
        #endregion

        #region properties
        /// <summary>
        /// 元素唯一标识
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// 间隔条类型
        /// </summary>
        public string SettingType
        {
            get { return LayoutSettingsType.SplitterSettings; }
        }
        /// <summary>
        /// 间隔条纵向大小
        /// </summary>
        public int SplitterDistance
        {
            get { return splitterDistance; }
            set { splitterDistance = value; }
        }
        #endregion

        #region IPluginSettings 接口成员
        /// <summary>
        /// 加载间隔条设置
        /// </summary>
        /// <param name="container">配置容器</param>
        public void Load(IValueContainer container)
        {
            if (container == null) return;
            id = (string)container.GetValue(idNodeName);
            try
            {
                // A conversion failure is swallowed and the distance keeps its previous value, 0
                // on a new instance. A missing value becomes 0.
                splitterDistance = Convert.ToInt32(container.GetValue(splitterDistanceNodeName));
            }
            catch
            {
            }
        }
        /// <summary>
        /// 保存配置
        /// </summary>
        /// <param name="container">配置容器</param>
        public void Save(IValueContainer container)
        {
            container.SetValue(idNodeName, Id);
            container.SetValue(splitterDistanceNodeName, splitterDistance);
        }
        #endregion
    }
    /// <summary>
    /// 列表列布局设置容器类
    /// </summary>
    public class TableColumnSettings : ILayoutSettings
    {
        #region fields
        /// <summary>
        /// 列表列宽度界面
        /// </summary>
        private int width = 0;
        /// <summary>
        /// 布局元素 Id
        /// </summary>
        private string id = string.Empty;
        /// <summary>
        /// 布局元素 Id 序列化节点名称
        /// </summary>
        private string idNodeName = "Id";
        /// <summary>
        /// 列表列宽度界面序列化节点名称
        /// </summary>
        private string columnWidthNodeName = "Width";
        /// <summary>
        /// 列表列顺序索引
        /// </summary>
        private int index = -1;
        /// <summary>
        /// 列表列顺序索引序列化节点名称
        /// </summary>
        private string columnIndexNodeName = "Index";
        /// <summary>
        /// 列表列可见性标识
        /// </summary>
        private bool visible = true;
        /// <summary>
        /// 列表列可见性标识序列化节点名称
        /// </summary>
        private string columnVisibleNodeName = "Visible";
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public TableColumnSettings()
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">元素唯一标识</param>
        /// <param name="width">宽度界面</param>
        /// <param name="index">顺序序号</param>
        /// <param name="visible">可见性标识</param>
        public TableColumnSettings(string id, int width, int index, bool visible)
        {
            this.id = id;
            this.width = width;
            this.index = index;
            this.visible = visible;
        }
        #endregion

        #region properties
        /// <summary>
        /// 布局元素 Id
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// 布局设置类型
        /// </summary>
        public string SettingType
        {
            get { return LayoutSettingsType.TableColumnSettings; }
        }
        /// <summary>
        /// 列表列宽度界面
        /// </summary>
        public int Width
        {
            get { return width; }
            set { width = value; }
        }
        /// <summary>
        /// 列表列顺序序号
        /// </summary>
        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        /// <summary>
        /// 列表列可见性标识
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }
        #endregion

        #region IPluginSettings 接口成员
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="container">加载容器</param>
        public void Load(IValueContainer container)
        {
            if (container == null) return;
            id = (string)container.GetValue(idNodeName);
            try
            {
                // The order matters here. A failure on Width skips the reads of Index and Visible,
                // and a failure on Index skips Visible.
                Width = Convert.ToInt32(container.GetValue(columnWidthNodeName));
                Index = Convert.ToInt32(container.GetValue(columnIndexNodeName));
                // A missing Visible value leaves the column visible (the default is true), whereas
                // a missing Width or Index becomes 0.
                var value = container.GetValue(columnVisibleNodeName);
                if (value != null)
                {
                    // Visible is read as an integer and then turned into a bool, so any nonzero
                    // number gives true. For example, 1 gives true and 0 gives false.
                    Visible = Convert.ToBoolean(Convert.ToInt32(value));
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="container">保存容器</param>
        public void Save(IValueContainer container)
        {
            container.SetValue(idNodeName, Id);
            container.SetValue(columnWidthNodeName, Width);
            container.SetValue(columnIndexNodeName, Index);
            // The bool is written as it is. Load can only read it back if the store returns
            // something Convert.ToInt32 accepts for it.
            container.SetValue(columnVisibleNodeName, Visible);
        }
        #endregion
    }
    /// <summary>
    /// 状态栏布局设置容器类
    /// </summary>
    public class StatusbarSettings : ILayoutSettings
    {
        #region fields
        /// <summary>
        /// 状态栏唯一标识
        /// </summary>
        private string id = string.Empty;
        /// <summary>
        /// 状态栏唯一标识序列化名称
        /// </summary>
        private string idNodeName = "Id";
        /// <summary>
        /// 可见性标识
        /// </summary>
        private bool visible = true;
        /// <summary>
        /// 可见性标识序列化节点名称
        /// </summary>
        private string visibleNodeName = "Visible";
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public StatusbarSettings()
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">状态栏唯一标识</param>
        /// <param name="visible">可见性标识</param>
        public StatusbarSettings(string id, bool visible)
        {
            Id = id;
            Visible = visible;
        }
        #endregion

        #region properties
        /// <summary>
        /// 状态栏唯一标识
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// 布局设置类型
        /// </summary>
        public string SettingType
        {
            get { return LayoutSettingsType.StatusBarSettings; }
        }
        /// <summary>
        /// 可见性
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }
        #endregion
        #region IPluginSettings 接口成员
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="container">加载容器</param>
        public void Load(IValueContainer container)
        {
            if (container == null) return;
            id = (string)container.GetValue(idNodeName);
            try
            {
                // Unlike the column settings there is no null check, so a missing value converts
                // to 0 and the status bar becomes hidden.
                visible = Convert.ToBoolean(Convert.ToInt32(container.GetValue(visibleNodeName)));
            }
            catch
            {
            }
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="container">保存容器</param>
        public void Save(IValueContainer container)
        {
            container.SetValue(idNodeName, Id);
            container.SetValue(visibleNodeName, Visible);
        }
        #endregion
    }
    /// <summary>
    /// 用户定义布局设置容器类
    /// </summary>
    public class UserDefinedSettings : ILayoutSettings
    {
        #region fields
        /// <summary>
        /// 设置值
        /// </summary>
        private object settingsValue = null;
        /// <summary>
        /// 布局设置 Id 序列化节点名称
        /// </summary>
        private string idNodeName = "Id";
        /// <summary>
        /// 布局元素 Id
        /// </summary>
        private string settingsId = string.Empty;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public UserDefinedSettings()
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">元素唯一标识</param>
        /// <param name="value">任意类型的值</param>
        public UserDefinedSettings(string id, object value)
        {
            settingsId = id;
            settingsValue = value;
        }
        #endregion

        #region properties
        /// <summary>
        /// 布局元素 Id
        /// </summary>
        public string Id
        {
            get { return settingsId; }
            set { settingsId = value; }
        }
        /// <summary>
        /// 布局设置类型
        /// </summary>
        public string SettingType
        {
            get { return LayoutSettingsType.UserDefinedSettings; }
        }
        /// <summary>
        /// 设置值
        /// </summary>
        public object SettingsValue
        {
            get { return settingsValue; }
            set { settingsValue = value; }
        }
        #endregion

        #region IPluginSettings 接口成员
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="container">加载容器</param>
        public void Load(IValueContainer container)
        {
            if (container == null) return;
            // Convert.ToString turns a missing Id into an empty string rather than throwing. That
            // string then becomes the key for the value read below.
            settingsId = Convert.ToString(container.GetValue(idNodeName));
            try
            {
                // The value is stored under a key equal to its own Id, not under a fixed node
                // name. Load tries to read it back as an integer: a value that does not convert
                // is kept as it was read.
                settingsValue = container.GetValue(settingsId);
                settingsValue = Convert.ToInt32(settingsValue);
            }
            catch
            {
            }
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="container">保存容器</param>
        public void Save(IValueContainer container)
        {
            container.SetValue(idNodeName, settingsId);
            // The key is the element Id. An Id equal to "Id" would overwrite the node written on
            // the line above.
            container.SetValue(settingsId, settingsValue);
        }
        #endregion
    }
    /// <summary>
    /// 矩阵界面设置容器类
    /// </summary>
    public class MatrixUISettings : ILayoutSettings
    {
        #region fields
        /// <summary>
        /// 视图方向
        /// </summary>
        private MainPanelViewDirection viewDirection;
        /// <summary>
        /// 元素唯一标识
        /// </summary>
        private string id = string.Empty;
        /// <summary>
        /// 元素标识序列化节点名称
        /// </summary>
        private string idNodeName = "Id";
        /// <summary>
        /// 视图方向序列化节点名称
        /// </summary>
        private string viewDirectionNodeName = "ViewDirection";
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public MatrixUISettings()
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="layoutId">布局元素 Id</param>
        public MatrixUISettings(string layoutId)
        {
            id = layoutId;
        }
        #endregion

        #region properties
        /// <summary>
        /// 元素唯一标识
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// 视图方向
        /// </summary>
        public MainPanelViewDirection ViewDirection
        {
            get { return viewDirection; }
            set { viewDirection = value; }
        }
        /// <summary>
        /// 布局设置类型
        /// </summary>
        public string SettingType
        {
            get { return LayoutSettingsType.RouterManualUISettings; }
        }
        #endregion

        #region ILayoutSettings 接口成员
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="container">加载容器</param>
        public void Load(IValueContainer container)
        {
            if (container == null) return;
            id = (string)container.GetValue(idNodeName);
            try
            {
                // The stored integer is cast to the enum without a range check, so an out-of-range
                // number gives an enum value with no name. A missing value becomes 0.
                ViewDirection = (MainPanelViewDirection)(Convert.ToInt32(container.GetValue(viewDirectionNodeName)));
            }
            catch
            {
            }
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="container">保存容器</param>
        public void Save(IValueContainer container)
        {
            container.SetValue(idNodeName, Id);
            // The enum is stored as its integer value so that Load can cast it back.
            container.SetValue(viewDirectionNodeName, Convert.ToInt32(ViewDirection));
        }
        #endregion
    }
}
