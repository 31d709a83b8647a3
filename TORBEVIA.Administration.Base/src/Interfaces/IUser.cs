namespace TORBEVIA.Administration.Base.Interfaces
{
	/// <summary>
	/// A user account of the administration service (D3Administration's D3User); its callers use only the account data
	/// of IPrincipal.
	/// </summary>
	public interface IUser : IPrincipal
	{
	}
}
