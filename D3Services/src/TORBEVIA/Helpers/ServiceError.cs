/*
 * Carries an error message; the message constructor rejects null or empty text, and the
 * parameterless one leaves Message null.
 */
using System;
using System.ServiceModel;
using Configurator;

namespace TORBEVIA.Helpers
{
	using Schedule.Types;
	using System.ServiceModel.Web;

	public class ServiceError : IServiceError
	{
		public ServiceError(string message)
		{
			if (string.IsNullOrEmpty(Message = message))
			{
				throw new ArgumentNullException();
			}
		}

		public ServiceError() {}

		public string Message { get; set; }
	}
}
