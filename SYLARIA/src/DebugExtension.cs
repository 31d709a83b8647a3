using System;
using System.Reflection;
using System.Diagnostics;

namespace SYLARIA
{
    partial class Debug
    {
        #region Methods (Extension)

        /// <summary>
        /// Gets calling method descriptor
        /// </summary>
        /// <param name="indexOnStack">Calling method stack index -
        /// must be 0 if called from GetCallingMethod method's body,
        /// must be 1 if called from method which wish to know who called it,
        /// must be 2... of course</param>
        /// <returns>Returns calling method or null if it can't be determined</returns>
        public static MethodBase GetCallingMethod(int indexOnStack)
        {
            MethodBase callingMethod = null;
            // One is added for GetCallingMethod's own frame, so a caller passes 1 to get the
            // method that called it.
            ++indexOnStack;

            // false skips file and line information, which is not needed to get the method.
            try
            {
                // 0 stack index is for GetCallingMethod call, so inerement with one
                callingMethod = new StackFrame(indexOnStack, false).GetMethod();
            }
            catch (Exception)
            {
                // No nothing on exception - method has not been invoked yet
            }

            // Null when no frame exists at the requested depth.
            return callingMethod;
        }

        #endregion
    }
}
