/*
 * Plain record of one directory user, filled by AdBrowser.GetAllUsersFromGroup.
 */
using System.DirectoryServices;

namespace AD
{
    public class AdUser
    {
        public string Login;
        public string Description;
        public string FullName;

        public bool Enabled;
    }
}
