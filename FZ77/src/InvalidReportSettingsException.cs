/*
 * Exception that only carries the message passed to its constructor.
 */
using System;

namespace FZ77
{
    public class InvalidReportSettingsException : Exception
    {
        public InvalidReportSettingsException(string message) :
            base(message)
        {

        }
    }
}
