/*
 * An exception carrying the request and response text for a response that could not be matched to
 * any known class.
 */
using System;

namespace IntegrationAdapter
{
    public class ProtocolNotFoundException : Exception
    {
        private readonly string _request;
        private readonly string _response;
        /// <summary>
        /// Both strings appear verbatim in the message, and a null one interpolates as empty text.
        /// </summary>
        public ProtocolNotFoundException(string request, string response) : base($"Couldn't parse response to known classes Request:{request}; Response:{response}.")
        {
            _request = request;
            _response = response;
        }
    }
}
