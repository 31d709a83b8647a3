namespace D23Common
{
	/// <summary>
	/// provides mechanism to change user in administrable session
	/// </summary>
	public interface IAdministrable
	{
		/// <summary>
		/// Called with the new user's name when the session user changes.
		/// </summary>
		void UserChanged( string user );
	}
}
