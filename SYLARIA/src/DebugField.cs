using System;
using System.Text;
using System.Reflection;

namespace SYLARIA
{
    partial class Debug
    {
        #region Methods (Private)

        /// <summary>
        /// Shared by the Method and Exit overloads. Unlike Line it adds no indent. Order: module,
        /// time, "Exit ", instance, method, message. Any failure, such as a bad format string or a
        /// null message, loses only this entry.
        /// </summary>
        private static void Method(
            bool isExit,
            object instance,
            string methodName,
            string message = "",
            params object[] arguments)
        {
            StringBuilder builder = new StringBuilder();
            DateTime now = DateTime.Now;

            // Try to write message
            try
            {
                // Append module name
                AppendModuleName(builder);

                // Append time
                AppendTimeStamp(builder, now);

                if (isExit)
                {
                    builder.Append("Exit ");
                }

                // Append instance name
                AppendInstanceName(builder, instance);

                // Append function name
                AppendFunctionName(builder, instance, methodName);

                // If we have message, we want to append it with space
                if (message.Length > 0)
                {
                    // The space separates "Type.Method()" from the message only when there is a
                    // message.
                    builder.Append(' ');
                }

                // At end write message with additional content
                Debug.Write(builder, message, arguments);
            }
            catch (Exception)
            {
                // No exception can escape from the logging method
            }
        }

        private static void AppendModuleName(StringBuilder builder)
        {
            if (_moduleName.Length > 0)
            {
                builder.Append(_moduleName);
                // The colon and space separate the module name from the rest of the entry.
                builder.Append(": ");
            }
        }

        /// <summary>
        /// Appends instance name
        /// </summary>
        /// <param name="builder">Builder to which name is appended</param>
        /// <param name="instance">Instance whose name is appended</param>
        private static void AppendInstanceName(StringBuilder builder, object instance)
        {
            // Only proceed with valid instances
            if (null == instance)
            {
                return;
            }

            // Get normalized instance class name
            string instanceName = GetInstanceName(instance);

            // Append instance name
            builder.Append(instanceName);

            // Because of asynchronity we can't find out how is instance
            // being currently processed, so all active instances are added
            if (_displayHash)
            {
                // The hash code tells apart instances of the same type written next to each other.
                builder.Append(string.Format("[{0}]", instance.GetHashCode()));
            }
        }

        private static void AppendFunctionName(StringBuilder builder, object instance, string functionName)
        {
            if (functionName.Length > 0)
            {
                // Add member method flag only if we appended instance before
                if (instance != null)
                {
                    // With no instance the entry shows just "Name()", without a leading dot.
                    builder.Append('.');
                }

                builder.Append(functionName);
                builder.Append("()");
            }
        }

        /// <summary>
        /// Hour, minute and second are padded to two digits and milliseconds to three, followed by
        /// two spaces, e.g. 9:05:03.007 gives "09:05:03.007  ".
        /// </summary>
        private static void AppendTimeStamp(StringBuilder builder, DateTime stamp)
        {
            // Only proceed if time stamp is enabled
            if (false == _printTimeStamp)
            {
                return;
            }

            // Append time stamp
            builder.Append(string.Format("{0:0#}:{1:0#}:{2:0#}.{3:00#}  ", stamp.Hour, stamp.Minute, stamp.Second, stamp.Millisecond));
        }

        private static void AppendIndent(StringBuilder builder)
        {
            // A negative depth throws here; callers catch it, so the entry is lost.
            char[] indentContent = new char[_indentDepth];

            // Fill content
            for (int i = 0; i < _indentDepth; ++i)
            {
                indentContent[i] = ' ';
            }

            // Create indent string
            string indentText = new string(indentContent);

            // Write indent
            builder.Append(indentText);
        }

        /// <summary>
        /// Gets and normalizes instance class name
        /// </summary>
        /// <param name="instance">Instance object which has to be normalized</param>
        /// <returns>Returns normalized class name</returns>
        private static string GetInstanceName(object instance)
        {
            if (null == instance)
            {
                return string.Empty;
            }

            if (instance is string)
            {
                // A string is printed as given, so static code can pass a name in place of an
                // instance.
                return (string)instance;
            }

            // Get instance name
            return instance.GetType().Name;
        }

        private static void WriteException(Exception ex, MethodBase callingMethod)
        {
            // Create exception message
            StringBuilder builder = new StringBuilder();
            builder.Append(ex.Message);

            // Go through inner exceptions
            for (Exception innerEx = ex.InnerException; innerEx != null; innerEx = innerEx.InnerException)
            {
                builder.Append("\n");
                // Each inner exception message goes on its own line, outermost first.
                builder.Append(innerEx.Message);
            }

            // Convert to string
            string exceptionContent = builder.ToString();

            // If we got calling method, pring its info, otherwise don't care
            if (callingMethod != null)
            {
            }
            else
            {
            }
        }

        /// <summary>
        /// Writes string to debug output
        /// </summary>
        /// <param name="builder">String builder of format string</param>
        /// <param name="message">Format string</param>
        /// <param name="arguments">Format string parameters</param>
        private static void Write(StringBuilder builder, string message, params object[] arguments)
        {
            // If we have message write it first
            if (message.Length > 0)
            {
                // string.Format runs even with no arguments, so literal braces in message must be
                // doubled.
                builder.Append(string.Format(message, arguments));
            }

            // Write
            Debug.Write(builder);
        }

        /// <summary>
        /// Writes string to debug output
        /// </summary>
        /// <param name="builder">String builder of string</param>
        private static void Write(StringBuilder builder)
        {
            // Print message
            Write(builder.ToString());
        }

        /// <summary>
        /// Writes string to debug output
        /// </summary>
        /// <param name="message">String that has to be printed</param>
        private static void Write(string message)
        {
            // Only print with debug enabled
            if (_enabled)
            {
            }
        }

        #endregion
    }
}
