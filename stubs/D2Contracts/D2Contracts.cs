// Stand-in for D2Contracts, the native D2 licence and application runtime that TORBEVIA.Core's
// LicenceManager calls. The real runtime is not in this tree. This stand-in grants no licence:
// GetLicence answers 0 (denied) for every token, so every licensed part stays refused.
using System;
using System.ComponentModel.Composition;

namespace D2Contracts
{
    /// <summary> The D2 application the licence client belongs to. </summary>
    public interface ID2App
    {
    }

    public interface ILicenceManager
    {
        /// <summary> Licence for a token: 0 denied, 32767 unlimited, otherwise the number of instances. </summary>
        int GetLicence(string licence_token);
    }

    public interface ID3LicenceUser
    {
        event Action<int, string> OnLicenceWarning;
        event Action<int, string, double> OnLicenceError;
        event Action OnShutdown;

        bool Init(string licence_path, string options);
        bool Start();
    }

    [Export(typeof(ID2App))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class D2App : ID2App
    {
    }

    /// <summary> Stand-in licence client: starts, but refuses every licence. </summary>
    [Export(typeof(ILicenceManager))]
    [Export(typeof(ID3LicenceUser))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RefusingLicenceClient : ILicenceManager, ID3LicenceUser
    {
        public event Action<int, string> OnLicenceWarning;
        public event Action<int, string, double> OnLicenceError;
        public event Action OnShutdown;

        public int GetLicence(string licence_token)
        {
            return 0;
        }

        public bool Init(string licence_path, string options)
        {
            return true;
        }

        public bool Start()
        {
            return true;
        }
    }
}
