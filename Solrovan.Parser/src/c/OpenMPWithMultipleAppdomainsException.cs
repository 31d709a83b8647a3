/*
 * Exception with no members of its own; the protected constructor lets it be rebuilt from
 * serialized data, as Serializable exceptions need.
 */
using System;
using System.Runtime;
using System.Security.Policy;
using System.Runtime.Serialization;

namespace c 
{
 	[Serializable]
  internal class OpenMPWithMultipleAppdomainsException : Exception {
    protected OpenMPWithMultipleAppdomainsException (SerializationInfo info, StreamingContext context) : base (info, context) {}

    public OpenMPWithMultipleAppdomainsException () {}
  }
}
