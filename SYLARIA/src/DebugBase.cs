using System;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Diagnostics;

namespace SYLARIA
{

    /// <summary>
    /// Base class for debugging modes
    /// </summary>
    partial class Debug
    {
        #region Methods (Public)

        /// <summary>
        /// Writes line with variable parameter
        /// </summary>
        /// 
        [Conditional("DEBUG")]
        public static void Line(string message, params object[] arguments)
        {
            // Because of Conditional("DEBUG"), calls are removed at compile time unless the caller
            // defines DEBUG, and their arguments are not evaluated.
            StringBuilder builder = new StringBuilder();
            // Captured before any formatting, so the stamp reflects the moment of the call.
            DateTime now = DateTime.Now;

            // Try to write message
            try
            {
                // Append module name
                AppendModuleName(builder);

                // Append time
                AppendTimeStamp(builder, now);

                // Append panel indentation
                AppendIndent(builder);

                // At end write message with additional content
                Debug.Write(builder, message, arguments);
            }
            catch (Exception)
            {
                // No exception can escape from the logging method
            }
        }

        /// <summary>
        /// Writes entry with instance and method name
        /// </summary>
        [Conditional("DEBUG")]
        public static void Method(
            object instance,
            [CallerMemberName]string methodName = "")
        {
            // methodName was filled by CallerMemberName at the caller's site, so it must be passed
            // through rather than taken again here.
            Method(false, instance, methodName);
        }


        /// <summary>
        /// Writes entry with method name and entry message
        /// Only instance and method name are included
        /// </summary>
        [Conditional("DEBUG")]
        public static void Method(
            object instance,
            string message,
            object argument = null,
            [CallerMemberName]string methodName = "")
        {
            // argument becomes the single format argument, so message may refer only to {0}. A
            // null argument formats as empty text.
            Method(false, instance, methodName, message, argument);
        }

        /// <summary>
        /// Writes Exit to declare end of method
        /// </summary>
        [Conditional("DEBUG")]
        public static void Exit(
            object instance,
            [CallerMemberName]string methodName = "")
        {
            // isExit true puts "Exit " between the time stamp and the instance name.
            Method(true, instance, methodName);
        }

        /// <summary>
        /// Writes exit from method with 
        /// </summary>
        [Conditional("DEBUG")]
        public static void Exit(
            object instance,
            string message,
            object argument = null,
            [CallerMemberName]string methodName = "")
        {
            Method(true, instance, methodName, message, argument);
        }

        /// <summary>
        /// Writes error message
        /// </summary>
        [Conditional("DEBUG")]
        public static void Error(string message, params object[] arguments)
        {
            // write exception with variable parameter
            message = string.Format("! {0}", message);

        }

        /// <summary>
        /// Writes exception message to debug output
        /// </summary>
        [Conditional("DEBUG")]
        public static void Exception(Exception ex)
        {
            // Get calling method by checking stack (calling method should be indexed with 1 on stack)
            MethodBase callingMethod = Debug.GetCallingMethod(1);
            // Index 1 is the method that called Exception, because GetCallingMethod adds one for
            // its own frame.
            WriteException(ex, callingMethod);
        }

        #endregion
    }
}
