/*
 * Declares attribute classes that carry no runtime behaviour; they only mark parameters, methods,
 * properties and types so that static-analysis tooling reading JetBrains-style annotations can
 * check how they are used. Each class is sealed, derives from System.Attribute, and is limited by
 * AttributeUsage to the targets it may be placed on. A few take one constructor argument and
 * expose it through a property with a private setter, so the value is fixed once the attribute is
 * built. Warning 1591 is disabled because most public classes here have no XML documentation
 * comments.
 */
#pragma warning disable 1591
using JetBrains.Annotations;

namespace CommonUtils.Annotations
{
    /// <summary>
    /// Parameter-only marker with no state; like the other empty classes in this file, it carries
    /// meaning only through its name and AttributeUsage targets.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class InvokerParameterNameAttribute : System.Attribute
    {
    }

    /// <summary>
    /// Allowed on every attribute target; Required is true unless false is passed explicitly.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.All)]
    public sealed class LocalizationRequiredAttribute : System.Attribute
    {
        /// <summary>
        /// Chains to the bool overload, so writing the attribute without arguments is the same as
        /// passing true.
        /// </summary>
        public LocalizationRequiredAttribute() : this(true)
        {
        }

        public LocalizationRequiredAttribute(bool required)
        {
            Required = required;
        }

        /// <summary>
        /// The private setter means only the constructor assigns the value; code reading the
        /// attribute cannot change it.
        /// </summary>
        public bool Required { get; private set; }
    }

    /// <summary>
    /// Applies only to type declarations (classes, structs and interfaces) and holds no state.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Interface)]
    public sealed class CannotApplyEqualityOperatorAttribute : System.Attribute
    {
    }

    /// <summary>
    /// AllowMultiple lets one class carry several instances, each naming its own required base
    /// type.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    [BaseTypeRequired(typeof (System.Attribute))]
    public sealed class BaseTypeRequiredAttribute : System.Attribute
    {
        /// <summary>
        /// NotNull here comes from the imported JetBrains.Annotations namespace; the constructor
        /// itself stores baseType without checking it.
        /// </summary>
        public BaseTypeRequiredAttribute([NotNull] System.Type baseType)
        {
            BaseType = baseType;
        }

        [NotNull] public System.Type BaseType { get; private set; }
    }

    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class InstantHandleAttribute : System.Attribute
    {
    }

    /// <summary>
    /// Indicates that a method does not make any observable state changes.
    /// The same as System.Diagnostics.Contracts.PureAttribute
    /// <example><code>
    /// [Pure] int Multiply(int x, int y) { return x * y; }
    /// void M() { Multiply(123, 42); // Waring: Return value of pure method is not used }
    /// </code></example>
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class PureAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class SourceTemplateAttribute : System.Attribute
    {
    }

    /// <summary>
    /// The AspMvc markers that follow tag parameters or methods holding ASP.NET MVC names such as
    /// masters, views and templates; none of them stores a value.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcMasterAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcModelTypeAttribute : System.Attribute
    {
    }

    /// <summary>
    /// Accepts methods as well as parameters, unlike the parameter-only template markers around it.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Parameter)]
    public sealed class AspMvcPartialViewAttribute : System.Attribute
    {
    }

    /// <summary>
    /// ASP.NET MVC attribute. Allows disabling all inspections
    /// for MVC views within a class or a method.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method)]
    public sealed class AspMvcSuppressViewErrorAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcDisplayTemplateAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcEditorTemplateAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcTemplateAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Parameter)]
    public sealed class AspMvcViewAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcViewComponentAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Parameter)]
    public sealed class AspMvcViewComponentViewAttribute : System.Attribute
    {
    }

    /// <summary>
    /// The only AspMvc marker here that can be placed on a property; it also accepts parameters.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Parameter)]
    public sealed class AspMvcActionSelectorAttribute : System.Attribute
    {
    }

    /// <summary>
    /// Razor section marker; accepts methods or parameters and holds no state.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Parameter)]
    public sealed class RazorSectionAttribute : System.Attribute
    {
    }

    /// <summary>
    /// Can mark constructors, methods and properties; the access kind is fixed at construction and
    /// read back through the CollectionAccessType property.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Constructor | System.AttributeTargets.Method | System.AttributeTargets.Property)]
    public sealed class CollectionAccessAttribute : System.Attribute
    {
        public CollectionAccessAttribute(CollectionAccessType collectionAccessType)
        {
            CollectionAccessType = collectionAccessType;
        }

        /// <summary>
        /// The property shares its name with its enum type; the private setter leaves the
        /// constructor as the only place it is assigned.
        /// </summary>
        public CollectionAccessType CollectionAccessType { get; private
            set; }
    }
    /// <summary>
    /// Method-level counterpart of AssertionConditionAttribute below, which marks the condition
    /// parameter of such a method.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class AssertionMethodAttribute : System.Attribute
    {
    }

    /// <summary>
    /// Indicates the condition parameter of the assertion method. The method itself should be
    /// marked by [AssertionMethod] attribute. The mandatory argument of the attribute is the assertion type.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AssertionConditionAttribute : System.Attribute
    {
        /// <summary>
        /// The condition type is mandatory: unlike LocalizationRequiredAttribute, there is no
        /// parameterless constructor.
        /// </summary>
        public AssertionConditionAttribute(AssertionConditionType conditionType)
        {
            ConditionType = conditionType;
        }

        public AssertionConditionType ConditionType { get; private set; }
    }
    /// <summary>
    /// Indicates that the marked method terminates control flow execution.
    /// </summary>
    [System.Obsolete("Use [ContractAnnotation('=> halt')] instead")]
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class TerminatesProgramAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class LinqTunnelAttribute : System.Attribute
    {
    }
    /// <summary>
    /// Indicates that IEnumerable passed as a parameter is not enumerated.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class NoEnumerationAttribute : System.Attribute
    {
    }
    /// <summary>
    /// Indicates that parameter is regular expression pattern.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class RegexPatternAttribute : System.Attribute
    {
    }

    /// <summary>
    /// Class-only XAML marker; its companion XamlItemBindingOfItemsControlAttribute below is
    /// restricted to properties.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class XamlItemsControlAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Property)]
    public sealed class XamlItemBindingOfItemsControlAttribute : System.Attribute
    {
    }

    /// <summary>
    /// AspDataField and AspDataFields have the same targets, methods and properties, and differ
    /// only in name.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Property)]
    public sealed class AspDataFieldAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Property)]
    public sealed class AspDataFieldsAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Property)]
    public sealed class AspMethodPropertyAttribute : System.Attribute
    {
    }

    /// <summary>
    /// Property-only marker whose single constructor requires the CreateConstructorReferences flag;
    /// no default value exists.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public sealed class AspTypePropertyAttribute : System.Attribute
    {
        public AspTypePropertyAttribute(bool createConstructorReferences)
        {
            CreateConstructorReferences = createConstructorReferences;
        }

        public bool CreateConstructorReferences { get; private set; }
    }

    /// <summary>
    /// Razor helper markers: this one and the two write-method attributes are method-only, and
    /// RazorWriteMethodParameterAttribute is for parameters.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class RazorHelperCommonAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Property)]
    public sealed class RazorLayoutAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class RazorWriteLiteralMethodAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class RazorWriteMethodAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class RazorWriteMethodParameterAttribute : System.Attribute
    {
    }
}
