using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace D3API.PropertyGrid
{
    /// <summary>
    /// A bool in the property grid as "Yes"/"No"; either word (or True/False) is read back.
    /// </summary>
    public class BooleanTypeConverter : BooleanConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is bool)
                return (bool)value ? "Yes" : "No";
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (string.Equals(s, "Yes", StringComparison.OrdinalIgnoreCase)) return true;
            if (string.Equals(s, "No", StringComparison.OrdinalIgnoreCase)) return false;
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// An enum in the property grid as the descriptions of its values (LocalizedDescription),
    /// the value's name where it has none.
    /// </summary>
    public class LocalizedEnumConverter : EnumConverter
    {
        public LocalizedEnumConverter(Type type) : base(type) { }

        string TextOf(object value)
        {
            FieldInfo field = EnumType.GetField(Enum.GetName(EnumType, value) ?? string.Empty);
            var attr = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attr != null && !string.IsNullOrEmpty(attr.Description) ? attr.Description : value.ToString();
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && value.GetType() == EnumType)
                return TextOf(value);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            object found = s == null ? null : Enum.GetValues(EnumType).Cast<object>().FirstOrDefault(v => TextOf(v) == s);
            return found ?? base.ConvertFrom(context, culture, value);
        }
    }
}

namespace D3API.PropertyGrid
{
    /// <summary>
    /// A string in the property grid that is never null: a cleared value is read back as "".
    /// </summary>
    public class EmptyStringTypeConverter : StringConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value == null ? string.Empty : base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// A long text (an SQL script) edited in the property grid's multi-line drop-down.
    /// </summary>
    public class TextEditor : System.Drawing.Design.UITypeEditor
    {
        readonly System.ComponentModel.Design.MultilineStringEditor _editor = new System.ComponentModel.Design.MultilineStringEditor();

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return _editor.GetEditStyle(context);
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return _editor.EditValue(context, provider, value);
        }
    }
}
