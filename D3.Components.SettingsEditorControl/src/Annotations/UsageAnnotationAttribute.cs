using System;

namespace TORBEVIA.Components.SettingsEditorControl.Annotations
{
    /// <summary>
    /// Can be applied to symbols of types, methods, properties and fields
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Includes class, method, property, field, event
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>
        /// Only entity marked with attribute considered used
        /// </summary>
        Access = 1,

        /// <summary>
        /// Indicates implicit assignment or increment
        /// </summary>
        Assign = 2,

        /// <summary>
        /// Indicates implicit instantiation of a type with fixed constructor signature. 
        /// That is, any unused constructor with that signature would mean that code instantiates class implicitly.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,

        /// <summary>
        /// Indicates implicit instantiation of a type not fitting InstantiatedWithFixedConstructorSignature.
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8
    }

    /// <summary>
    /// Specify what is considered used implicitly when marked with MeansImplicitUse or UsageImplicitAttribute
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Includes Itself and value of default target
        /// (type itself for type definition, fields/properties/methods for type definitions and so on)
        /// </summary>
        Default = Itself,

        /// <summary>
        /// Mark entity type itself as used
        /// </summary>
        Itself = 1,

        /// <summary>
        /// Default entity members will be considered used
        /// </summary>
        Members = 2,

        /// <summary>
        /// Indicates default target and all members
        /// </summary>
        WithMembers = Itself | Members
    }

}
