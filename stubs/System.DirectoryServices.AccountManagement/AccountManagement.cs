// Stand-in for System.DirectoryServices.AccountManagement (the Active Directory principals of the .NET Framework),
// which Mono does not ship. D23Common (022) calls it for its directory look-ups; without the assembly Mono cannot
// even reflect over D23Common (as a program's MEF catalogue does). This machine has no directory: as the real
// library does where no domain answers, every look-up throws PrincipalServerDownException, and the callers take
// their no-directory paths. Only the members that D23Common calls are here.
using System.Collections;
using System.Collections.Generic;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Machine,
        Domain,
        ApplicationDirectory
    }

    public enum IdentityType
    {
        SamAccountName,
        Name,
        UserPrincipalName,
        DistinguishedName,
        Sid,
        Guid
    }

    public class PrincipalException : SystemException
    {
        public PrincipalException(string message) : base(message)
        {
        }
    }

    public class PrincipalServerDownException : PrincipalException
    {
        public PrincipalServerDownException() : base("The server could not be contacted: there is no directory service here.")
        {
        }
    }

    public class NoMatchingPrincipalException : PrincipalException
    {
        public NoMatchingPrincipalException() : base("No principal matches.")
        {
        }
    }

    public class PrincipalContext : IDisposable
    {
        public PrincipalContext(ContextType context_type) : this(context_type, null)
        {
        }

        public PrincipalContext(ContextType context_type, string name)
        {
            throw new PrincipalServerDownException();
        }

        public void Dispose()
        {
        }
    }

    public abstract class Principal : IDisposable
    {
        public string SamAccountName { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string DistinguishedName { get; set; }
        public Guid? Guid { get; set; }

        public void Dispose()
        {
        }
    }

    public abstract class AuthenticablePrincipal : Principal
    {
        public bool? Enabled { get; set; }
    }

    public class UserPrincipal : AuthenticablePrincipal
    {
        public UserPrincipal(PrincipalContext context)
        {
            throw new PrincipalServerDownException();
        }

        public static UserPrincipal Current
        {
            get { throw new PrincipalServerDownException(); }
        }

        public static UserPrincipal FindByIdentity(PrincipalContext context, IdentityType identity_type, string identity_value)
        {
            throw new PrincipalServerDownException();
        }

        public PrincipalSearchResult<Principal> GetAuthorizationGroups()
        {
            throw new PrincipalServerDownException();
        }
    }

    public class GroupPrincipal : Principal
    {
        public GroupPrincipal(PrincipalContext context)
        {
            throw new PrincipalServerDownException();
        }

        public static GroupPrincipal FindByIdentity(PrincipalContext context, IdentityType identity_type, string identity_value)
        {
            throw new PrincipalServerDownException();
        }

        public PrincipalSearchResult<Principal> GetMembers(bool recursive)
        {
            throw new PrincipalServerDownException();
        }
    }

    public class PrincipalSearcher : IDisposable
    {
        public PrincipalSearcher(Principal query_filter)
        {
            throw new PrincipalServerDownException();
        }

        public PrincipalSearchResult<Principal> FindAll()
        {
            throw new PrincipalServerDownException();
        }

        public void Dispose()
        {
        }
    }

    public class PrincipalSearchResult<T> : IEnumerable<T>, IDisposable
    {
        private PrincipalSearchResult()
        {
        }

        public IEnumerator<T> GetEnumerator()
        {
            throw new PrincipalServerDownException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }
    }
}
