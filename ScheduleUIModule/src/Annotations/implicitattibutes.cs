using System;

namespace ScheduleUIModule.Annotations
{
  /// <summary>
  /// Flag values: WithMembers = Itself | Members = 3; Default equals Itself, 1.
  /// </summary>
  [Flags]
  [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", 
    "SA1400:AccessModifierMustBeDeclared", Justification = "Scope is local")]
  public enum ImplicitUseTargetFlags
  {
    Default = Itself,
    Itself = 1,
    /// <summary>Members of entity marked with attribute are usedImplicitly as well</summary>
    Members = 2,
    /// <summary>Entity marked with attribute and all its members  usedImplicitly</summary>
    WithMembers = Itself | Members
  }

  [Flags]
  [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules",
    "SA1400:AccessModifierMustBeDeclared", Justification = "Scope is local")]
  public enum ImplicitUseKindFlags
  {
    /// <summary>
    /// Default combines 1 | 2 | 4 = 7; InstantiatedNoFixedConstructorSignature (8) is not included.
    /// </summary>
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
    /// <summary>Only entity marked with attribute considered used</summary>
    Access = 1,
    /// <summary>Indicates implicit assignment to a member</summary>
    Assign = 2,
    /// <summary>
    /// Indicates implicit instantiation of a type with fixed constructor signature.
    /// That means any unused constructor parameters won't be reported as such.
    /// </summary>
    InstantiatedWithFixedConstructorSignature = 4,
    /// <summary>Indicates implicit instantiation of a type</summary>
    InstantiatedNoFixedConstructorSignature = 8,
  }
}
