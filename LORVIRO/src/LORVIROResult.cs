namespace LORVIRO
{
	/// <summary>
	/// Members have implicit values from zero; reordering changes stored codes.
	/// </summary>
	public enum LORVIROResult
	{
		/// <summary>
		/// Success is zero, the default for an unset result.
		/// </summary>
		Success,
		UnspecifiedError,
		TransportError,
		InvalidCaller,
		InvalidAuthentication,
		InvalidCommand,
		InvalidMessage,
		InvalidRecipient,
		InvalidArguments,
		InvalidPermission,
		DatabaseError,
		/// <summary>
		/// A command got no answer in time.
		/// </summary>
		TimeoutError
	}
}
