/*
 * Decides whether licensed classes may be created and counts their live instances. Each class
 * names its licence by a LicenceAttribute token. LicenceManager asks the external licence manager
 * once per token and caches the result with a counter. Callers Increment when creating an instance
 * and Decrement when releasing it, while IsAllowedToCreate only checks. The constructor subscribes
 * to the licence client's events, then initialises and starts it. Warnings and errors queue a
 * critical email through DefaultEmailSender, and a shutdown is broadcast through
 * ProcessNotifyManager.
 */
using Contracts;
using D2Contracts;
using TORBEVIA.Diagnostics;
using NetHelpers;
using CommonHandlers.EmailSender;
using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;

namespace TORBEVIA.Core
{
    /// <summary>
    /// A snapshot of one token's licence state, as returned by GetLicenceInfo and carried by
    /// LicenceException.
    /// </summary>
    public struct LicenceInfo
    {
        [DataMember]
        public LicenceType Licence;

        [DataMember]
        public Int32 InstanceCount;

        [DataMember]
        public Int32 MaxInstanceCount;

        public LicenceInfo(LicenceType licence, Int32 instanceCount, Int32 maxInstanceCount)
        {
            Licence = licence;
            InstanceCount = instanceCount;
            MaxInstanceCount = maxInstanceCount;
        }

        public override string ToString()
        {
            return string.Format("Licence = {0}; InstanceCount = {1}; MaxInstanceCount = {2}", Licence, InstanceCount, MaxInstanceCount);
        }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class LicenceAttribute : Attribute
    {
        public readonly string LicenceToken;

        public LicenceAttribute(string token)
        {
            // The token is stored before the check, and a null or empty token throws
            // ArgumentNullException.
            if (string.IsNullOrEmpty(LicenceToken = token))
                throw new System.ArgumentNullException();
        }
    }

    public class LicenceException : Exception
    {
        public readonly LicenceInfo LicenceInfo;

        public LicenceException(LicenceInfo info) :
            base(GetMessage(info))
        {
            LicenceInfo = info;
        }

        /// <summary>
        /// Each key and value pair becomes one line of the exception message.
        /// </summary>
        private static readonly string KEY_VALUE_FORMAT = string.Concat("{0}: {1}", Environment.NewLine);

        private static string GetMessage(LicenceInfo licenceInfo)
        {
            var sb = StringBuilderCache.Acquire(16);
            sb.AppendFormat(KEY_VALUE_FORMAT, Properties.Resources.Access, licenceInfo.Licence.GetDisplayName());
            sb.AppendFormat(KEY_VALUE_FORMAT, Properties.Resources.MaxNumberOfInstance, licenceInfo.MaxInstanceCount);
            sb.AppendFormat(KEY_VALUE_FORMAT, Properties.Resources.CurrentNumberOfInstance, licenceInfo.InstanceCount);
            return StringBuilderCache.GetStringAndRelease(sb);
        }
    }

    /// <summary>
    /// MEF creates one shared instance, so the counters below are common to every importer.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    public class LicenceManager : IDisposable
    {
        public const string KEY = "LicenceManager";

        /// <summary>
        /// Holds one entry per token, created on first use by LicenceFactory. ClearLicences empties
        /// it, so later calls query the licence manager again.
        /// </summary>
        private readonly ConcurrentDictionary<string, LicenceInstance> _licencesCache = new ConcurrentDictionary<string, LicenceInstance>();
        private readonly D2Contracts.ILicenceManager _d2Manager;
        private readonly D2Contracts.ID3LicenceUser _d2LicenceUser;
        private bool _isDisposed;

        [ImportingConstructor]
        internal LicenceManager(
            [Import(RequiredCreationPolicy = CreationPolicy.Shared)] D2Contracts.ID2App d2App,
            [Import(RequiredCreationPolicy = CreationPolicy.Shared)] D2Contracts.ILicenceManager d2Manager,
            [Import(RequiredCreationPolicy = CreationPolicy.Shared)] D2Contracts.ID3LicenceUser licenceUser,
            SettingsManager manager ,
            [Import(AllowDefault = true)]
            System.Action<System.Action<string>, System.Action<string, LicenceInfo>> hook
        )
        {
            // A null app, licence manager or licence user throws ArgumentNullException before any
            // event handler is attached.
            _d2Manager = d2Manager;
            _d2LicenceUser = licenceUser;
            if ((null == d2App) ||
                (null == _d2Manager) ||
                (null == _d2LicenceUser))
            {
                throw new System.ArgumentNullException();
            }

            // Handlers are attached before Init and Start and detached again in Dispose.
            _d2LicenceUser.OnLicenceWarning += OnLicenceWarning;
            _d2LicenceUser.OnLicenceError   += OnLicenceError;
            _d2LicenceUser.OnShutdown       += OnShutdown;

            var settings        = manager.D2SettingsInstance;
            var d2_root_node    = manager.D2RootNode;
            // The licence client is initialised with the absolute form of the D2Root setting. If
            // it fails to initialise or start, the constructor throws and no manager is created.
            var licence_path    = System.IO.Path.GetFullPath(d2_root_node.GetValue<string>("D2Root"));

            if (!_d2LicenceUser.Init(licence_path, ""))
                throw new Exception("Can`t init Licence client");

            try
            {
                if (!_d2LicenceUser.Start())
                    throw new Exception("Can`t start Licence client");
            }
            catch(Exception)
            {
                throw;
            }

            // Only inside a unit test, and only when a hook is supplied, the hook receives two
            // actions. One drops a token's entry so the next lookup queries again; the other
            // replaces the entry with a fresh one whose count starts at zero.
            if (UnitTestDetector.IsInUnitTest
                && hook != null)
            {
                hook(
                name => {
                    LicenceInstance unused;
                    _licencesCache.TryRemove(key: name, value: out unused);
                }
                ,
                (name, lic_info) => {
                    var new_l = new LicenceInstance(lic_info.Licence, lic_info.MaxInstanceCount);
                    _licencesCache.AddOrUpdate(key: name,
                                               addValue: new_l,
                                               updateValueFactory:
                                                 (lname, existing) => {
                                                      return new_l;
                                                 });
                }
                );
            }

        }

        public LicenceInfo GetLicenceInfo(System.Type type)
        {
            return GetLicenceInfo(GetLicenceToken(type));
        }

        public LicenceInfo GetLicenceInfo(string licence_token)
        {
            var instance = _licencesCache.GetOrAddAtomic(licence_token, LicenceFactory);
            return instance.GetLicenceInfo();
        }

        /// <summary>
        /// Maps the licence manager's value to a cache entry. An empty token, meaning a class with
        /// no LicenceAttribute, is allowed without limit. 0 denies and 32767 allows without limit.
        /// Any other value allows up to that many instances, so 5 allows five, and a negative value
        /// throws from LicenceInstance.
        /// </summary>
        private LicenceInstance LicenceFactory(string licence_token)
        {
            if (string.IsNullOrEmpty(licence_token))
                return new LicenceInstance(LicenceType.Allow, int.MaxValue);

            LicenceInstance result;
            Int32 licence = _d2Manager.GetLicence(licence_token);
            switch (licence)
            {
                case 0:
                    result = new LicenceInstance(LicenceType.Deny, 0);
                    break;
                case 32767:
                    result = new LicenceInstance(LicenceType.Allow, int.MaxValue);
                    break;
                default:
                    result = new LicenceInstance(LicenceType.AllowWithRestriction, licence);
                    break;
            }

            return result;
        }

        private string GetLicenceToken(object context)
        {
            return GetLicenceToken(context.GetType());
        }
        /// <summary>
        /// Only an attribute declared on the type itself counts, not one on a base class.
        /// </summary>
        private string GetLicenceToken(System.Type type)
        {
            LicenceAttribute attr = type.GetCustomAttributes(typeof(LicenceAttribute), false).
                                         OfType<LicenceAttribute>().
                                         FirstOrDefault();
            return attr == null ? string.Empty : attr.LicenceToken;
        }

        /// <summary>
        /// The token comes from the object's runtime type; a null context throws
        /// ArgumentNullException.
        /// </summary>
        public bool Increment(object context)
        {
            if (context == null) throw new ArgumentNullException();

            return Increment(GetLicenceToken(context));
        }
        public bool Increment(string licence_token)
        {
            // ConcurrentDictionary.GetOrAdd may run LicenceFactory more than once under a race,
            // but only one instance is stored and counted.
            var instance = _licencesCache.GetOrAdd(licence_token, LicenceFactory);
            var result = instance.Increment();
            return result;
        }

        public bool Decrement(object context)
        {
            if (context == null) throw new ArgumentNullException();

            return Decrement(GetLicenceToken(context));
        }
        public bool Decrement(string licence_token)
        {
            var instance = _licencesCache.GetOrAdd(licence_token, LicenceFactory);
            var result = instance.Decrement();
            return result;
        }

        public void ClearLicences()
        {
            _licencesCache.Clear();
        }

        class LicenceInstance
        {
            /// <summary>
            /// Changed only through Interlocked, so concurrent Increment and Decrement calls stay
            /// consistent.
            /// </summary>
            private Int32 _instanceCount;
            private readonly Int32 _maxInstanceCount;

            private LicenceType _licence { get; set; }

            public LicenceInstance(LicenceType licence,
                                   Int32 maxInstanceCount)
            {
                _maxInstanceCount = maxInstanceCount;

                if (_maxInstanceCount < 0)
                    throw new ArgumentOutOfRangeException("maxInstanceCount could not be less then zero");

                _licence = licence;

            }

            /// <summary>
            /// Deny always refuses without counting, and Allow always counts. A restricted licence
            /// counts first and takes the count back when it exceeds the limit. With a limit of 2
            /// and two live instances, the third call sees 3, restores 2 and returns false.
            /// </summary>
            public bool Increment()
            {
                if (LicenceType.Deny == _licence)
                    return false;

                var value = Interlocked.Increment(ref _instanceCount);
                if (_licence == LicenceType.AllowWithRestriction &&
                    value > _maxInstanceCount)
                {
                    Interlocked.Decrement(ref _instanceCount);
                    return false;
                }

                return true;
            }

            /// <summary>
            /// The count never stays below zero: a Decrement at 0 sees -1, restores 0 and returns
            /// false.
            /// </summary>
            public bool Decrement()
            {
                var value = Interlocked.Decrement(ref _instanceCount);
                if (value < 0)
                {
                    Interlocked.Increment(ref _instanceCount);
                    return false;
                }

                return true;
            }

            public LicenceInfo GetLicenceInfo()
            {
                return new LicenceInfo(_licence, _instanceCount, _maxInstanceCount);
            }
        }

        /// <summary>
        /// Only reports whether one more instance fits and reserves nothing, so a later Increment
        /// can still fail. msg receives the LicenceInfo text. A restricted licence with 3 of 3
        /// instances returns false.
        /// </summary>
        public bool IsAllowedToCreate(System.Type inst_type, out string msg)
        {
            var licence_info = GetLicenceInfo(inst_type);
            msg = licence_info.ToString();

            switch (licence_info.Licence)
            {
                case LicenceType.Deny:
                    return false;
                case LicenceType.Allow:
                    return true;
                case LicenceType.AllowWithRestriction:
                    return licence_info.InstanceCount < licence_info.MaxInstanceCount;
                default:
                    // An unknown licence value is reported through the debug hook and refused.
                    TORBEVIA.Diagnostics.Debug.Fail("Undefined licence");
                    return false;
            }
        }

        public bool IsAllowedToCreate(System.Type inst_type)
        {
            string unused;
            return IsAllowedToCreate(inst_type, out unused);
        }

        /// <summary>
        /// Warnings and errors are both printed and queued as critical email. DefaultEmailSender
        /// must already have its parameter reader, or the queueing throws inside the event handler.
        /// </summary>
        void OnLicenceWarning(Int32 type, string msg)
        {
            Console.WriteLine(msg);
            TORBEVIA.Core.EmailSender.DefaultEmailSender
                .EmailSender.QueueCriticalNotification("Licence module", msg);
        }

        void OnLicenceError(Int32 type, string msg, double to_shutdown_sec)
        {
            Console.WriteLine(msg);
            TORBEVIA.Core.EmailSender.DefaultEmailSender
                .EmailSender.QueueCriticalNotification("Licence module", msg);
        }

        /// <summary>
        /// Broadcasts Shutdown synchronously to every subscriber of the process-wide notifier.
        /// </summary>
        void OnShutdown()
        {
            Console.WriteLine("\nShutdown\n");
            Core.Process.ProcessNotifyManager.ProcNotifySingle.SendNotify(Process.ProcessNotifyType.Shutdown);
        }

        /// <summary>
        /// A second call does nothing; the first detaches the three licence client handlers.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;

            if (null != _d2LicenceUser)
            {
                _d2LicenceUser.OnLicenceWarning -= OnLicenceWarning;
                _d2LicenceUser.OnLicenceError   -= OnLicenceError;
                _d2LicenceUser.OnShutdown       -= OnShutdown;
            }

        }
    }
}
