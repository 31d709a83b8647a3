/*
 * Editable administration user record: login, full name, description, database id and disabled
 * state.
 */
namespace Solrovan.Sys
{
    /// <summary>
    /// Administration user type
    /// </summary>
    public interface IUser
    {
        string Login { get; set; }
        string FullName { get; set; }
        string Description { get; set; }
        int DbId { get; set; }
        bool Disabled { get; set; }
    }
}
