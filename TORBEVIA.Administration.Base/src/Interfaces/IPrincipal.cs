/*
 * Settable identity fields: full name, description, login and a disabled flag.
 */
namespace TORBEVIA.Administration.Base.Interfaces
{
	public interface IPrincipal
	{
		string FullName { get; set; }
		string Description { get; set; }
		string Login { get; set; }
		bool Disabled { get; set; }
	}
}
