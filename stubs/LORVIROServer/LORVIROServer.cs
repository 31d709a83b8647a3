// Stand-in for the LORVIRO booking and media-exchange server, an outside server that is not in the tree. It serves what
// 147's client SDK (ObbeVex) calls over IRASService: log in and out (the accounts of its settings), password change,
// keep-alive, the configuration getter, the messages between accounts (bookings, deletions, broadcasting protocols,
// media notices...), kept for their recipient until it accepts or confirms them, confirmations back to their sender, and
// the upload and download of media. Other getters answer InvalidCommand. Under Mono, WCF runs the client's net.tcp
// transport security without certificates; on Windows the binding needs the certificates that the client looks for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using LORVIRO;

namespace LORVIROServer
{
    /// <summary>
    /// The server's side of 147's IRASService, under the names that the client's messages carry. The server does not wait
    /// for the client's answers to its calls back (Mono's WCF does not tell them from the client's own calls on the
    /// connection): they are one-way here, and the answers are taken and dropped.
    /// </summary>
    [ServiceContract(Name = "IRASService", Namespace = "http://tempuri.org/", CallbackContract = typeof(IClientCallback))]
    public interface IServerContract
    {
        [OperationContract]
        LORVIROResult SendCommand(LORVIROCommand command);

        [OperationContract]
        LORVIROResult SendMessage(LORVIROMessage message);

        [OperationContract]
        void UploadData(Stream stream);

        [OperationContract]
        Stream DownloadData(Guid guid);

        [OperationContract(IsOneWay = true, Action = "http://tempuri.org/IRASServiceCallback/ReceiveCommandResponse")]
        void CommandAnswer(Message answer);

        [OperationContract(IsOneWay = true, Action = "http://tempuri.org/IRASServiceCallback/ReceiveMessageResponse")]
        void MessageAnswer(Message answer);
    }

    [ServiceContract(Name = "IRASServiceCallback", Namespace = "http://tempuri.org/")]
    public interface IClientCallback
    {
        [OperationContract(IsOneWay = true)]
        void ReceiveCommand(LORVIROCommand command);

        [OperationContract(IsOneWay = true)]
        void ReceiveMessage(LORVIROMessage message);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public sealed class LORVIROServer : IServerContract, IDisposable
    {
        /// <summary> A connection of a client: the account it logged in as and whether it takes events. </summary>
        private sealed class Session
        {
            public IClientCallback Callback;
            public string Login;
            public bool EventsEnabled;
            public readonly HashSet<Guid> Delivered = new HashSet<Guid>();
            public Task Calls = Task.CompletedTask;
        }

        private sealed class Account
        {
            public string Password;
            public readonly List<LORVIROMessage> Pending = new List<LORVIROMessage>();
        }

        private readonly object _sync = new object();
        private readonly ServiceHost _host;
        private readonly Dictionary<string, Account> _accounts;
        private readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();
        private readonly Dictionary<Guid, MediaInfo> _uploads = new Dictionary<Guid, MediaInfo>();
        private readonly Dictionary<Guid, byte[]> _media = new Dictionary<Guid, byte[]>();
        private readonly Dictionary<Guid, string> _senders = new Dictionary<Guid, string>();
        private readonly Timer _keepAlive;

        public LORVIROServer(string url, IDictionary<string, string> accounts, TimeSpan keep_alive)
        {
            _accounts = accounts.ToDictionary(a => a.Key, a => new Account { Password = a.Value }, StringComparer.OrdinalIgnoreCase);
            var binding = new NetTcpBinding(SecurityMode.Transport) { MaxReceivedMessageSize = 32000000 };
            binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.Certificate;
            _host = new ServiceHost(this, new Uri(url));
            _host.AddServiceEndpoint(typeof(IServerContract), binding, "");
            _keepAlive = new Timer(state => SendKeepAlive(), null, keep_alive, keep_alive);
        }

        public void Start()
        {
            _host.Open();
        }

        private Session Current
        {
            get
            {
                var context = OperationContext.Current;
                lock (_sync)
                {
                    Session session;
                    if (!_sessions.TryGetValue(context.SessionId, out session))
                    {
                        var id = context.SessionId;
                        session = _sessions[id] = new Session { Callback = context.GetCallbackChannel<IClientCallback>() };
                        context.Channel.Closed += (s, e) => Forget(id);
                        context.Channel.Faulted += (s, e) => Forget(id);
                    }
                    return session;
                }
            }
        }

        private void Forget(string session_id)
        {
            lock (_sync)
                _sessions.Remove(session_id);
        }

        public LORVIROResult SendCommand(LORVIROCommand command)
        {
            var session = Current;
            if (command.Type == LORVIROCommandType.Login)
                return Login(session, ((LORVIROLoginArgs)command.Args).Login);
            if (command.Type == LORVIROCommandType.KeepAlive)
                return LORVIROResult.Success;
            if (session.Login == null)
                return LORVIROResult.InvalidCaller;
            switch (command.Type)
            {
                case LORVIROCommandType.Logout:
                    lock (_sync)
                        session.Login = null;
                    return LORVIROResult.Success;
                case LORVIROCommandType.PasswordChange:
                    var change = (LORVIROPasswordChangeArgs)command.Args;
                    lock (_sync)
                    {
                        var account = _accounts[session.Login];
                        if (account.Password != new string(change.OldPassword))
                            return LORVIROResult.InvalidAuthentication;
                        account.Password = new string(change.NewPassword);
                    }
                    return LORVIROResult.Success;
                case LORVIROCommandType.ConfigurationRequest:
                    var guid = ((LORVIROConfigurationRequestArgs)command.Args).GUId;
                    Call(session, new LORVIROCommand(LORVIROCommandType.ConfigurationResponse,
                        new LORVIROConfigurationResponseArgs(new Configuration(LORVIROLogLevel.Warning), guid)));
                    return LORVIROResult.Success;
                case LORVIROCommandType.EventEnabling:
                    lock (_sync)
                        session.EventsEnabled = ((LORVIROEventEnablingArgs)command.Args).Enable;
                    Deliver(session.Login);
                    return LORVIROResult.Success;
                case LORVIROCommandType.EventAcceptance:
                    Done(session.Login, ((LORVIROEventAcceptanceArgs)command.Args).EventId, false);
                    return LORVIROResult.Success;
                case LORVIROCommandType.EventConfirmation:
                    Done(session.Login, ((LORVIROEventConfirmationArgs)command.Args).EventId, true);
                    return LORVIROResult.Success;
                case LORVIROCommandType.UploadRequest:
                    var upload = Guid.NewGuid();
                    lock (_sync)
                        _uploads[upload] = ((LORVIROUploadRequestArgs)command.Args).Info;
                    Call(session, LORVIROCommand.CreateStartUploadCommand(upload));
                    return LORVIROResult.Success;
                default:
                    return LORVIROResult.InvalidCommand;
            }
        }

        private LORVIROResult Login(Session session, Login login)
        {
            lock (_sync)
            {
                Account account;
                if (login?.UserName == null || !_accounts.TryGetValue(login.UserName, out account) ||
                    account.Password != new string(login.Password ?? new char[0]))
                    return LORVIROResult.InvalidAuthentication;
                session.Login = login.UserName;
                session.EventsEnabled = login.EventsEnabled;
                session.Delivered.Clear();
            }
            Deliver(login.UserName);
            return LORVIROResult.Success;
        }

        /// <summary> Keeps the message for its recipient, from the sender logged in on this connection, and hands it on. </summary>
        public LORVIROResult SendMessage(LORVIROMessage message)
        {
            var session = Current;
            if (session.Login == null)
                return LORVIROResult.InvalidCaller;
            if (message.Recipient == null || !_accounts.ContainsKey(message.Recipient))
                return LORVIROResult.InvalidRecipient;
            var kept = new LORVIROMessage(session.Login, message.Recipient, message.Type, message.Args, message.GUId ?? Guid.NewGuid());
            lock (_sync)
            {
                _accounts[kept.Recipient].Pending.Add(kept);
                _senders[kept.GUId.Value] = session.Login;
            }
            Deliver(kept.Recipient);
            return LORVIROResult.Success;
        }

        /// <summary> The data of an upload: the 16 bytes of the upload's id, then the media. </summary>
        public void UploadData(Stream stream)
        {
            var session = Current;
            var data = new MemoryStream();
            stream.CopyTo(data);
            var bytes = data.ToArray();
            var upload = new Guid(bytes.Take(16).ToArray());
            MediaInfo info;
            lock (_sync)
            {
                if (_uploads.TryGetValue(upload, out info))
                {
                    _uploads.Remove(upload);
                    _media[upload] = bytes.Skip(16).ToArray();
                }
            }
            var stored = info == null ? null : new MediaInfo(info.PublicId, upload, info.Name, info.FileExtension, info.Product,
                info.RealLength, info.RemovalDate, info.DeactivationDate, info.CopyrightCollectingSocietyInfo);
            Call(session, LORVIROCommand.CreateUploadConfirmationCommand(stored != null, stored));
        }

        /// <summary> The media of an upload; nothing for an id that no upload has. </summary>
        public Stream DownloadData(Guid guid)
        {
            lock (_sync)
            {
                byte[] media;
                return new MemoryStream(_media.TryGetValue(guid, out media) ? media : new byte[0]);
            }
        }

        public void CommandAnswer(Message answer)
        {
        }

        public void MessageAnswer(Message answer)
        {
        }

        /// <summary> An accepted or confirmed message is no longer kept; a confirmation goes to the message's sender. </summary>
        private void Done(string login, Guid id, bool confirmed)
        {
            string sender;
            lock (_sync)
            {
                _accounts[login].Pending.RemoveAll(m => m.GUId == id);
                if (!_senders.TryGetValue(id, out sender) || !confirmed)
                    return;
                var confirmation = new LORVIROMessage(login, sender, LORVIROMessageType.MessageConfirmation,
                    new LORVIROMessageConfirmationArgs(id, DateTime.Now), Guid.NewGuid());
                _accounts[sender].Pending.Add(confirmation);
            }
            Deliver(sender);
        }

        /// <summary> Hands the kept messages of an account to each of its connections that takes events and lacks them. </summary>
        private void Deliver(string login)
        {
            lock (_sync)
            {
                foreach (var session in _sessions.Values.Where(s => s.EventsEnabled && string.Equals(s.Login, login, StringComparison.OrdinalIgnoreCase)))
                    foreach (var message in _accounts[login].Pending.Where(m => session.Delivered.Add(m.GUId.Value)))
                        Call(session, message);
            }
        }

        private void SendKeepAlive()
        {
            lock (_sync)
                foreach (var session in _sessions.Values.Where(s => s.Login != null))
                    Call(session, LORVIROCommand.CreateKeepAliveCommand());
        }

        /// <summary> Calls the client back after the current call has returned, in the order of the calls. </summary>
        private void Call(Session session, object command_or_message)
        {
            lock (session)
            {
                session.Calls = session.Calls.ContinueWith(t =>
                {
                    try
                    {
                        var command = command_or_message as LORVIROCommand;
                        if (command != null)
                            session.Callback.ReceiveCommand(command);
                        else
                            session.Callback.ReceiveMessage((LORVIROMessage)command_or_message);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("LORVIRO server: the client of {0} did not take a call back: {1}", session.Login, e.Message);
                    }
                });
            }
        }

        public void Dispose()
        {
            _keepAlive.Dispose();
            try
            {
                _host.Close();
            }
            catch (CommunicationException)
            {
                _host.Abort();
            }
        }
    }
}
