/*
 * Holds the look of a button group (column count, text color, button color and text font) as
 * properties for a property grid, grouped under one localized category. The parameterless
 * constructor sets the defaults, and the DefaultValue and DefaultFontValue attributes describe
 * those same defaults to the grid. The copy constructor takes values from any
 * IButtonGroupSettings, and Clone uses it. The KnownType attributes list the drawing types that
 * appear in the properties so a data-contract serializer can handle them. Binary deserialization
 * goes through the protected constructor, which hands all the work to BaseSettings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using D3API.Common.Serializable;
using D3API.PropertyGrid;
using NetHelpers.Localized;

namespace RouterManualControl
{
    /// <summary>
    /// 按钮组属性界面设置容器
    /// </summary>
    [Serializable]
    [KnownType(typeof(Font))]
    [KnownType(typeof(Color))]
    [KnownType(typeof(FontStyle))]
    [KnownType(typeof(GraphicsUnit))]
    public class ButtonGroupSettings : BaseSettings, IButtonGroupSettings, ICloneable
    {
        #region default

        /// <summary>
        /// 按钮列数默认值
        /// </summary>
        private const int ColumnsCountDefault = 10;
        /// <summary>
        /// 按钮文字颜色默认值
        /// </summary>
        private readonly Color TextColorDefault = Color.Black;
        /// <summary>
        /// 按钮颜色默认值
        /// </summary>
        private readonly Color ButtonColorDefault = SystemColors.Control;
        /// <summary>
        /// 按钮文字字体默认值
        /// </summary>
        private readonly Font TextFontDefault = SystemFonts.DefaultFont;

        /// <summary>
        /// 按钮文字颜色字符串描述默认值
        /// </summary>
        private const string TextColorStringDefault = "Black";
        /// <summary>
        /// 按钮颜色字符串描述默认值
        /// </summary>
        private const string ButtonColorStringDefault = "Control";
        /// <summary>
        /// 按钮文字字体字符串描述默认值
        /// </summary>
        private const string TextFontStringDefault = "DefaultFont";

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public ButtonGroupSettings()
        {
            // These values must stay in step with the attributes on the properties. Attributes
            // need compile-time constants, so the readonly Color fields have string twins
            // ("Black", "Control") that a type converter turns back into colors. Changing one
            // without the other makes the grid treat the real default as a changed value.
            Columns = ColumnsCountDefault;
            TextColor = TextColorDefault;
            TextFont = TextFontDefault;
            ButtonColor = ButtonColorDefault;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ButtonGroupSettings(IButtonGroupSettings settings)
        {
            // Every value is copied from settings, so a null argument throws
            // NullReferenceException before any property is set.
            Columns = settings.Columns;
            // Color is a struct, so the two colors are copied by value.
            TextColor = settings.TextColor;
            ButtonColor = settings.ButtonColor;
            // Font is a reference type, so this stores the same object that settings.TextFont
            // returns rather than a new font.
            TextFont = settings.TextFont;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected ButtonGroupSettings(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// 克隆函数
        /// </summary>
        /// <returns>返回克隆出的 ButtonGroupSettings 对象</returns>
        public object Clone()
        {
            // The clone is shallow for the font: the original and the copy share one Font object,
            // while Columns and both colors are independent.
            return new ButtonGroupSettings(this);
        }

        #endregion

        #region prop

        /// <summary>
        /// 按钮列数
        /// </summary>
        [DefaultValue(ColumnsCountDefault)]
        [LocalizedDisplayName("ButtonGroup_ColumnsCount_DisplayName", "RouterManualControl")]
        [LocalizedDescription("ButtonGroup_ColumnsCount_Description", "RouterManualControl")]
        [LocalizedCategory("ButtonGroup_Category", "RouterManualControl")]
        public int Columns { get; set; }
        /// <summary>
        /// 按钮文字颜色
        /// </summary>
        [DefaultValue(typeof(Color), TextColorStringDefault)]
        [LocalizedDisplayName("ButtonGroup_TextColor_DisplayName", "RouterManualControl")]
        [LocalizedDescription("ButtonGroup_TextColor_Description", "RouterManualControl")]
        [LocalizedCategory("ButtonGroup_Category", "RouterManualControl")]
        public Color TextColor { get; set; }
        /// <summary>
        /// 按钮颜色
        /// </summary>
        [DefaultValue(typeof(Color), ButtonColorStringDefault)]
        [LocalizedDisplayName("ButtonGroup_ButtonColor_DisplayName", "RouterManualControl")]
        [LocalizedDescription("ButtonGroup_ButtonColor_Description", "RouterManualControl")]
        [LocalizedCategory("ButtonGroup_Category", "RouterManualControl")]
        public Color ButtonColor { get; set; }
        /// <summary>
        /// 按钮文字字体
        /// </summary>
        [DefaultFontValue(FontStyle.Regular)]
        [LocalizedDisplayName("ButtonGroup_TextFont_DisplayName", "RouterManualControl")]
        [LocalizedDescription("ButtonGroup_TextFont_Description", "RouterManualControl")]
        [LocalizedCategory("ButtonGroup_Category", "RouterManualControl")]
        public Font TextFont { get; set; }

        #endregion
    }
}
