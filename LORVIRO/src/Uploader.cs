/*
 * Uploads a media file through a ClientProxy in a request and response exchange. UploadMedia
 * resets the state for each run. It then hands five steps, in order, to a BreakExecuter along with
 * a predicate that reads ShallBreak: send the upload request, wait for the start command, send the
 * GUID-prefixed file, wait for the confirmation, and check it. The two Handle methods are called
 * from outside when the matching commands arrive. Each stores its arguments and sets one shared
 * ManualResetEvent that the wait steps block on. A failing step calls StopExecution, which records
 * the result UploadMedia returns and sets ShallBreak.
 */
using System.IO;
using System.Threading;
using LORVIRO.Utilities;
using SYLARIA;

namespace LORVIRO
{
    public class Uploader
    {
        /// <summary>
        /// 10 * 1000 = 10000 milliseconds, the unit WaitOne takes; UploadMedia overwrites it with
        /// its timeout argument on every call.
        /// </summary>
        private const int DefaultResponseTimeout = 10 * 1000;

        private readonly ClientProxy _clientProxy;
        private string _path;
        private MediaInfo _mediaInfo;
        private LORVIROStartUploadArgs _startUploadArgs;
        private int _timeout = DefaultResponseTimeout;
        private LORVIROResult _result = LORVIROResult.Success;
        /// <summary>
        /// Starts unsignaled and is shared by both Handle methods, so SendUploadRequest and
        /// ProcessUpload reset it before the wait that follows each of them.
        /// </summary>
        private readonly ManualResetEvent _uploadCommandEvent = new ManualResetEvent(false);

        public Uploader(ClientProxy clientProxy)
        {
            _clientProxy = clientProxy;
        }

        public LORVIROResult UploadMedia(string path, MediaInfo info, int timeout)
        {
            _path = path;
            _mediaInfo = info;
            _timeout = timeout;
            _result = LORVIROResult.Success;
            // Cleared so that a confirmation kept from an earlier run is not taken as the answer
            // to this run.
            ConfirmationArgs = null;
            ShallBreak = false;

            var executer = new BreakExecuter(
                () => ShallBreak,
                SendUploadRequest,
                AwaitStartUploadCommand,
                ProcessUpload,
                AwaitUploadConfirmation,
                EvaluateUploadConfirmation);

            executer.Execute();

            return _result;
        }

        public void HandleStartUpload(LORVIROStartUploadArgs args)
        {
            // Stored before Set, so the thread woken by the event finds these arguments in place.
            _startUploadArgs = args;
            _uploadCommandEvent.Set();
        }

        public void HandleUploadConfirmation(LORVIROUploadConfirmationArgs args)
        {
            ConfirmationArgs = args;
            _uploadCommandEvent.Set();
        }

        /// <summary>
        /// Keeps the last confirmation received. UploadMedia clears it at the start of each run.
        /// </summary>
        public LORVIROUploadConfirmationArgs ConfirmationArgs { get; private set; }

        private void SendUploadRequest()
        {
            _uploadCommandEvent.Reset();
            var command = LORVIROCommand.CreateUploadRequestCommand(_mediaInfo, Path.GetFileName(_path));
            var result = _clientProxy.TrySendCommand(command);

            switch (result)
            {
                case LORVIROResult.Success:
                    return;

                // A timeout while sending is reported to the caller as TransportError, not
                // TimeoutError.
                case LORVIROResult.TimeoutError:
                    StopExecution(LORVIROResult.TransportError, "failed to send upload request");
                    return;

                default:
                    StopExecution(result, "failed to send upload request");
                    return;
            }
        }

        private void AwaitStartUploadCommand()
        {
            if (!_uploadCommandEvent.WaitOne(_timeout))
            {
                StopExecution(LORVIROResult.TransportError, "start upload timeout");
            }

            // If a confirmation came in before the start command, the run ends here with Success
            // and the file is never sent.
            if (ConfirmationArgs != null)
            {
                StopExecution();
            }
        }

        private void ProcessUpload()
        {
            _uploadCommandEvent.Reset();

            // The stream passed to UploadData holds these 16 GUID bytes followed by every byte of
            // the file.
            var guidData = _startUploadArgs.GUId.ToByteArray();

            try
            {
                using (var memoryStream1 = new MemoryStream(guidData))
                using (var fileStream = new FileStream(_path, FileMode.Open, FileAccess.Read, FileShare.Read, 4096))
                using (var memoryStream2 = new MemoryStream())
                {
                    memoryStream1.CopyTo(memoryStream2);
                    fileStream.CopyTo(memoryStream2);
                    // Rewound after both copies so that UploadData reads from the first GUID byte.
                    memoryStream2.Position = 0;

                    _clientProxy.UploadData(memoryStream2);
                }
            }
            catch
            {
                // Any exception from opening or reading the file or from UploadData ends the run
                // as TransportError.
                StopExecution(LORVIROResult.TransportError, "failed to upload");
            }
        }

        private void AwaitUploadConfirmation()
        {
            if (!_uploadCommandEvent.WaitOne(_timeout))
            {
                StopExecution(LORVIROResult.TransportError, "upload confirmation timeout");
            }
        }

        private void EvaluateUploadConfirmation()
        {
            // A confirmation marked successful still fails when its Info is null.
            if (!ConfirmationArgs.Successful || ConfirmationArgs.Info == null)
            {
                StopExecution(LORVIROResult.TransportError, "upload not successful");
            }
        }

        private bool ShallBreak { get; set; }

        private void StopExecution()
        {
            StopExecution(LORVIROResult.Success, string.Empty);
        }

        private void StopExecution(LORVIROResult result, string message, params object[] arguments)
        {
            _result = result;
            ShallBreak = true;
        }
    }
}
