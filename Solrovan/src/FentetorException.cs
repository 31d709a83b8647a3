/*
 * Defines an exception that carries an ActionResult and prints as the result's enum description
 * followed by the message. Also defines a plain exception for tunable-settings errors.
 */
using System;
using Solrovan.Helpers;

namespace Solrovan
{
    public class ActionResultException : Exception
    {
        ActionResult _ActionResult = ActionResult.Success;

        /// <summary>
        /// With no explicit result, the exception reports ActionResult.Error instead of the Success
        /// set by the field initialiser.
        /// </summary>
        public ActionResultException(String message, Exception inner_exception)
            : base(message, inner_exception)
        {
            _ActionResult = ActionResult.Error;
        }

        public ActionResultException(ActionResult result, String message, Exception inner_exception)
            : base(message, inner_exception)
        {
            _ActionResult = result;
        }

        public ActionResult Result
        {
            get { return _ActionResult; }
        }

        public string ResultString
        {
            get
            {
                return EnumDescription.GetDescription(_ActionResult);
            }
        }

        public override string ToString()
        {
            string result_descr = EnumDescription.GetDescription(_ActionResult);
            // For a result described as X and the message "disk full", this yields "X : disk
            // full". With an empty message it gives the description alone, and the stack trace and
            // inner exception are left out.
            if (String.IsNullOrEmpty(Message) == false)
                result_descr += " : " + Message;
            return result_descr;

        }


    }


    public class FentetorTunableSettingsException : System.Exception
    {
        public FentetorTunableSettingsException(string message)
            : base(message)
        {
        }
    }

}
