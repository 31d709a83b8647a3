/*
 * Attribute pairing a requirement name with a value; it may be repeated on classes and methods.
 */
using System;

namespace Solrovan
{
    // Requirement attribute
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method, AllowMultiple = true)]
    public class Requirement : System.Attribute
    {
        public string Name;
        public object Value;

        public Requirement(string name, object value)
        {
            Name = name;
            Value = value;
        }
    }
}
