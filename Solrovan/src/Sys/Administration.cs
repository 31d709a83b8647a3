/*
 * Exposes logon, the current user, the authentication mode and permission checks as static
 * members, each passed unchanged to Implementation.
 */
namespace Solrovan.Sys
{
    /// <summary>
    /// Static facade over IAdministration; it needs SolrovanEnvironment.Init before first use.
    /// </summary>
    public sealed class Administration
    {
        internal static IAdministration Implementation;

        public static bool TurnedOn { get { return Implementation.TurnedOn; } }
        public static IUser CurrentUser { get { return Implementation.CurrentUser; } }
        public static bool WindowsAuthentication { get { return Implementation.WindowsAuthentication; } }
            

            public static bool Logon(string user_nname, string password)
        {
            return Implementation.Logon(user_nname, password);
        }

        /// <summary>
        /// Checks an operation against a resource given by id and type; CheckDbPermission checks it
        /// against a media element instead.
        /// </summary>
        public static bool CheckPermission(RIGHTS operationCode, string resource_id, string resource_type)
        {
            return Implementation.CheckPermission(operationCode, resource_id, resource_type);
        }

        public static bool CheckDbPermission(RIGHTS operationCode, IMediaElem target_elem)
        {
            return Implementation.CheckDbPermission(operationCode, target_elem);
        }
    }
}
