/*
 * Exception types for a module load failure. ModuleLoadExceptionHandlerException carries a second,
 * nested exception next to InnerException. That nested exception is serialized under the key
 * "NestedException" and printed by ToString in its own delimited section after the primary one.
 * The plain Exception class only offers the standard constructors.
 */
using System;
using System.Security;
using System.Runtime.Serialization;

namespace c
{
    [Serializable]
    class ModuleLoadException : System.Exception
    {
        /// <summary>
        /// Public text for a failure that happened after the primary one.
        /// </summary>
        public const String Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        public ModuleLoadException(String message) : base(message) {}

        public ModuleLoadException(String message, System.Exception innerException) : base(message, innerException) {}

        protected ModuleLoadException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

    [Serializable]
    class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        private System.Exception nested;

        public ModuleLoadExceptionHandlerException(String message, System.Exception innerException, System.Exception nestedException) : base(message, innerException)
        {
            NestedException = nestedException;
        }
	
        // serialization ctor -- see http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpgenref/html/cpconbasicserializationconstructorbestpractices.asp
        protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context) : base(info, context) 
        {
            // Reads the nested exception back under the same "NestedException" key that
            // GetObjectData writes, so the two names must stay identical.
            this.NestedException = (System.Exception)info.GetValue("NestedException", typeof(System.Exception));
        }

        public System.Exception NestedException 
        {
            get 
            {
                return nested;
            }
            set
            {
                nested = value;
            }
        }
        
        public override String ToString() 
        {
            // The placeholders are the runtime type, Message, the primary (inner) exception and
            // the nested exception; any missing part prints as an empty string.
            const String formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";
            String inner = InnerException != null ? InnerException.ToString() : String.Empty;
            String nest = NestedException != null ? NestedException.ToString() : String.Empty;
            return String.Format(formatString, GetType(), Message != null ? Message : String.Empty, inner != null ? inner : String.Empty, nest != null ? nest : String.Empty);
        }

        /// <summary>
        /// Carries the same security attribute as the overridden base method. The base call comes
        /// first so the standard exception fields are stored alongside the nested one.
        /// </summary>
        [SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("NestedException", NestedException, typeof(System.Exception));
        }
    }

    /// <summary>
    /// Inside namespace c an unqualified Exception means this class, which is why the code above
    /// spells out System.Exception.
    /// </summary>
    [Serializable]
    class Exception : System.Exception
    {
        protected Exception(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Exception(string message) : base(message) { }
        public Exception() { }
    }
}
