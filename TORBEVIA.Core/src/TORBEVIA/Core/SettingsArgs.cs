using System;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Scope of settings value
    /// </summary>
    [Flags]
    public enum SettingsScopes
    {
        /// <summary>
        /// Flags: a value can be in several scopes, e.g. User | Computer = 6.
        /// </summary>
        None = 0,

        Global = 1 << 0,

        User = 1 << 1,

        Computer = 1 << 2,

        Application  = 1 << 3,

        ComponentType = 1 << 4,

        ComponentInstance = 1 << 5
    }

    /// <summary>
    /// Settings container current operations
    /// </summary>
    public enum SettingsContainerState
    {
        /// <summary>
        /// Mirrors the results returned by DeleteContainerWithState.
        /// </summary>
        None,

        Added,

        Deleted
    }

    /// <summary>
    /// Settings value current operation
    /// </summary>
    public enum SettingsValueState
    {
        /// <summary>
        /// None means nothing was changed, e.g. deleting a name that does not exist.
        /// </summary>
        None,

        Added,

        Changed,

        Deleted
    }

    /// <summary>
    /// Settings container option
    /// </summary>
    public enum SettingsContainerOptions
    {
        /// <summary>
        /// Currently none
        /// </summary>
        None = 0,

        /// <summary>
        /// Container is separate - otherwise it will be merged with another container with the same name
        /// </summary>
        Separate = 1,

        /// <summary>
        /// Create settings container in case it is missing
        /// </summary>
        Create = 2
    }
}
