/*
 * An exception that carries only a message, which it passes straight to Exception.
 */
using System;

namespace Intercom.Common
{
    public class DisconnectedException : Exception
    {
        public DisconnectedException(string message)
            : base(message)
        {

        }
    }
}
