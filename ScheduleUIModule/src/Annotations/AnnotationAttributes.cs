using System;
using JetBrains.Annotations;

namespace ScheduleUIModule.Annotations
{
    /// <summary>
    /// Indicates that marked element should be localized or not
    /// </summary>
    /// <example><code>
    /// [LocalizationRequiredAttribute(true)]
    /// class Foo {
    ///   string str = "my string"; // Warning: Localizable string
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        /// <summary>
        /// The parameterless form means localization is required, so a bare [LocalizationRequired]
        /// equals [LocalizationRequired(true)].
        /// </summary>
        public LocalizationRequiredAttribute()
            : this(true)
        {
        }

        /// <summary>
        /// Passing false marks the element as exempt. The value is only stored, and nothing in this
        /// type acts on it.
        /// </summary>
        public LocalizationRequiredAttribute(bool required)
        {
            Required = required;
        }

        /// <summary>
        /// AllowMultiple is false, so a marked element carries a single answer.
        /// </summary>
        public bool Required { get; private set; }
    }


    /// <summary>
    /// Indicates that marked method builds string by format pattern and (optional) arguments
    /// Parameter, which contains format string, should be given in constructor
    /// </summary>
    /// <example><code>
    /// [StringFormatMethod("messageFormat")]
    /// void ShowError(string messageFormat, params object[] args);
    /// Use()
    /// {
    ///   ShowError("Failed: {0}"); // Warning: Non-existing argument in format string
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false, Inherited = true)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <summary>
        /// Takes the name of the format parameter, not the format string itself, for example
        /// "messageFormat" for ShowError(string messageFormat, params object[] args).
        /// </summary>
        public StringFormatMethodAttribute(string formatParameterName)
        {
            FormatParameterName = formatParameterName;
        }

        /// <summary>
        /// Stored as given. Nothing here checks that the name matches a parameter of the marked
        /// method.
        /// </summary>
        public string FormatParameterName { get; private set; }
    }

    /// <summary>
    /// Indicates that the marked parameter receives the name of one of the caller's parameters
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public sealed class InvokerParameterNameAttribute : Attribute
    {
    }

    /// <summary>
    /// Indicates that an attribute marked with it may only be applied to types derived from the given base type
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    [BaseTypeRequired(typeof(Attribute))]
    public sealed class BaseTypeRequiredAttribute : Attribute
    {
        /// <summary>
        /// Applying this attribute to itself with typeof(Attribute) limits it to attribute classes.
        /// AllowMultiple lets one class require several base types.
        /// </summary>
        public BaseTypeRequiredAttribute([NotNull] Type baseType)
        {
            // The NotNull marker does not add a runtime check, so a null type is stored as is.
            BaseType = baseType;
        }

        [NotNull] public Type BaseType { get; private set; }
    }

    /// <summary>
    /// Indicates that the marked parameter is an input which is invoked when the method executes
    /// </summary>
    /// <example><code>
    /// IEnumerable&lt;int&gt; Tunnel([InstantHandle] Func&lt;bool&gt; predicate);
    /// </code></example>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class InstantHandleAttribute : Attribute
    {
    }

    /// <summary>
    /// Indicates that the method doesn't contain observable side effects.  The same as System.Diagnostics.Contracts.PureAttribute from CC contracts
    /// </summary>
    /// <example><code>
    /// [Pure]
    /// int Multiply(int x, int y) => x * y;
    /// public void Foo() {
    ///   Multiply(123, 42); // Warning: Return value of pure method is not used
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public sealed class PureAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.NET MVC attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaMasterLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// The format is not kept in a field. Attribute arguments still go into the assembly
        /// metadata, where tools read them without running this constructor.
        /// </summary>
        public AspMvcAreaMasterLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaPartialViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// Like the area master format, the argument lives only in metadata. One assembly may carry
        /// several of these.
        /// </summary>
        public AspMvcAreaPartialViewLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// The argument is read only from metadata. Repeating the attribute adds further view
        /// location formats.
        /// </summary>
        public AspMvcAreaViewLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcMasterLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// Not area-specific. The format is read from metadata only and may be given several times.
        /// </summary>
        public AspMvcMasterLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcPartialViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// The argument is read only from metadata. Several partial view formats may be listed on
        /// one assembly.
        /// </summary>
        public AspMvcPartialViewLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// The argument is read only from metadata. Several view formats may be listed on one
        /// assembly.
        /// </summary>
        public AspMvcViewLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC attribute
    /// </summary>
    /// <example><code>
    /// public ActionResult Foo() {
    ///   return Master();
    /// } // AspMvcMaster resolves to ~/Views/SomeModel/SomeAction.master or ~/Views/Shared/SomeAction.master
    /// </code></example>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcMasterAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.NET MVC attribute
    /// </summary>
    /// <example><code>
    /// [AspMvcModelType]
    /// public ActionResult Index(SomeModelType model) {
    ///   return View(model);
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcModelTypeAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.NET MVC attribute
    /// </summary>
    /// <example><code>
    /// public ActionResult Foo() {
    ///   return Partial();
    /// } // AspMvcPartialView resolves to ~/Views/SomeModel/SomeAction.ascx or ~/Views/Shared/SomeAction.ascx
    /// </code></example>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute
    {
    }

    /// <summary>
    /// ASP.NET MVC attribute
    /// </summary>
    /// <example><code>
    /// [AspMvcSupressViewError]
    /// public ActionResult Index() {
    ///   return View();
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
    public sealed class AspMvcSupressViewErrorAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.NET MVC attribute
    /// </summary>
    /// <example><code>
    /// [AspMvcDisplayTemplate]
    /// public ActionResult CustomDisplayIntTemplate(int value) {
    ///   return View(value);
    /// } // AspMvcDisplayTemplate resolves to ~/Views/Controller/DisplayTemplates/CustomDisplayIntTemplate.cshtml
    /// // or /Views/Shared/DisplayTemplates/CustomDisplayIntTemplate.cshtml
    /// </code></example>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcDisplayTemplateAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.NET MVC attribute
    /// </summary>
    /// <example><code>
    /// [AspMvcEditorTemplate]
    /// public ActionResult CustomEditIntTemplate(int value) {
    ///   return View(value);
    /// } // AspMvcEditorTemplate resolves to ~/Views/Controller/EditTemplates/CustomEditIntTemplate.cshtml
    /// // or /Views/Shared/EditTemplates/CustomEditIntTemplate.cshtml
    /// </code></example>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcEditorTemplateAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.NET MVC attribute
    /// </summary>
    /// <example><code>
    /// [AspMvcTemplate]
    /// public ActionResult SomeTemplate(int value) {
    ///   return View(value);
    /// } // AspMvcTemplate resolves to ~/Views/Controller/(DisplayTemplates|EditTemplates)/SomeTemplate.cshtml
    /// // or /Views/Shared/(DisplayTemplates|EditTemplates)/SomeTemplate.cshtml
    /// </code></example>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcTemplateAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.NET MVC attribute
    /// </summary>
    /// <example><code>
    /// public ActionResult Foo() {
    ///   return View();
    /// } // AspMvcView resolves to ~/Views/SomeModel/SomeAction.aspx or ~/Views/Shared/SomeAction.aspx
    /// </code></example>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcViewAttribute : PathReferenceAttribute
    {
    }

    /// <summary>
    /// ASP.NET MVC attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public sealed class AspMvcActionSelectorAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.NET MVC attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter, Inherited = true)]
    public sealed class RazorSectionAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a string that is a path to a file or folder; the base of the ASP.NET MVC view attributes above (the
    /// served JetBrains.Annotations seals its own).
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method | AttributeTargets.Property)]
    public class PathReferenceAttribute : Attribute
    {
    }
}
