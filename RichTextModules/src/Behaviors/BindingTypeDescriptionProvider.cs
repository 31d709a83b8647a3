/*
 * Type-descriptor hooks that let XamlWriter write data bindings as Binding markup instead of their
 * current values. EditorHelper.Register attaches a TypeConverter to a type for the whole process.
 * BindingConvertor, registered for BindingExpression, turns an expression into its ParentBinding
 * whenever a MarkupExtension is asked for. BindingTypeDescriptionProvider, added for Binding,
 * wraps the default descriptor of each Binding instance in BindingCustomTypeDescriptor, which
 * swaps Source and ValidationRules for copies marked for content serialization with a null
 * default. Both registrations must be in place before any save that should keep bindings.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace RichTextModules.Behaviors
{
    internal static class EditorHelper
    {
        #region Public Methods

        public static void Register<T, TC>()
        {
            // The attribute goes into TypeDescriptor's metadata for T, so it affects every lookup
            // of T in the process, not just one instance.
            TypeDescriptor.AddAttributes(typeof(T), new TypeConverterAttribute(typeof(TC)));
        }

        #endregion
    }

    internal class BindingTypeDescriptionProvider : TypeDescriptionProvider
    {
        /// <summary>
        /// Captured once, when this class is first used, so the wrapper delegates to whatever
        /// provider Binding had before this one was added.
        /// </summary>
        private static TypeDescriptionProvider defaultTypeProvider = TypeDescriptor.GetProvider(typeof(Binding));

        public BindingTypeDescriptionProvider()
            : base(defaultTypeProvider)
        {
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            ICustomTypeDescriptor defaultDescriptor = base.GetTypeDescriptor(objectType, instance);
            // Type-level queries (a null instance) get the default descriptor; only actual Binding
            // objects get the altered property set.
            return instance == null
                ? defaultDescriptor
                : new BindingCustomTypeDescriptor(defaultDescriptor);
        }
    }

    internal class BindingCustomTypeDescriptor : CustomTypeDescriptor
    {
        #region Constructors and Destructors

        public BindingCustomTypeDescriptor(ICustomTypeDescriptor parent)
            : base(parent)
        {
        }

        #endregion

        #region Public Methods

        public override PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(new Attribute[0]);
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Copied into a new collection so that entries can be added and removed here.
            var pdc =
                new PropertyDescriptorCollection(base.GetProperties().Cast<PropertyDescriptor>().ToArray());
            foreach (
                var prop in
                    new[] { "Source", "ValidationRules" }.Select(x => pdc.Find(x, false)))
            {
                // Each replacement keeps the found property's name and type but adds
                // DefaultValue(null) and Content visibility; the new entry is added before the old
                // one is removed.
                var temp =
                    TypeDescriptor.CreateProperty(
                        typeof(Binding),
                        prop, new DefaultValueAttribute(null),
                        new DesignerSerializationVisibilityAttribute(
                            DesignerSerializationVisibility.Content));
                pdc.Add(temp);
                pdc.Remove(prop);
            }
            return pdc;
        }

        #endregion
    }

    internal class BindingConvertor : ExpressionConverter
    {
        #region Public Methods

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(MarkupExtension))
            {
                return true;
            }
            return false;
        }

        public override object ConvertTo(
            ITypeDescriptorContext context, CultureInfo culture, object value,
            Type destinationType)
        {
            if (destinationType == typeof(MarkupExtension))
            {
                // Any value that is not a BindingExpression makes the conversion throw a plain
                // Exception.
                var binding = value as BindingExpression;
                if (binding == null)
                {
                    throw new Exception();
                }
                // Returns the Binding behind the expression, so the markup that gets written is
                // the binding itself.
                return binding.ParentBinding;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        #endregion
    }
}
