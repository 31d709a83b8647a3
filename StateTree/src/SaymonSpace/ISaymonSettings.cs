/*
 * Settings for an external service connection: an on/off flag, a URI, an authorization token, and
 * identifiers for a data object and a nested object class.
 */
using System;

namespace StateTree.SaymonSpace
{
    public interface ISaymonSettings
    {
        bool IsActive { get; set; }

        string Uri { get; set; }

        string AuthToken { get; set; }

        string DataObjectId { get; set; }

        string NestedObjectClassId { get; set; }
    }
}
