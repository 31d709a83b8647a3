using System;

namespace Solrovan.Sys
{
    /// <summary>
    /// Interface for administration service. Defines access routines to buil-in user security database
    /// </summary>
    public interface IAdministration
    {
        /// <summary>
        /// Return true if sercurity policy is turned On
        /// </summary>
        bool TurnedOn { get; }

        /// <summary>
        /// Get information about current logged user
        /// </summary>
        IUser CurrentUser { get; }

        /// <summary>
        /// True if windows authentication policy was turned on
        /// </summary>
        bool WindowsAuthentication { get; }

        /// <summary>
        /// Try to logon
        /// </summary>
        /// <returns>false in logon was wrong</returns>
        bool Logon(string user_nname, string password);

        /// <summary>
        /// Request permission on resource
        /// </summary>
        /// <param name="operationCode">operation mask</param>
        /// <param name="resource_id">limit operation with string value. No limit if empty string</param>
        /// <param name="resource_type">limit operation with string type first. No limit if empty string</param>
        /// <returns>true if permission on resource was allowed</returns>
        bool CheckPermission(RIGHTS operationCode, String resource_id, String resource_type);
        /// <summary>
        /// Same as CheckPermission, for a database media element.
        /// </summary>
        bool CheckDbPermission(RIGHTS operationCode, IMediaElem target_elem);
    }
}
