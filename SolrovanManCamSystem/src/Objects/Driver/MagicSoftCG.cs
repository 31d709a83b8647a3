/*
 * Drives a character generator over two socket connections. Commands go out on the send client as
 * UTF-8 text lines ending in CRLF. The result client only delivers incoming data, which is decoded
 * and written to the debug log. Errors from each client are logged under their own label. Each
 * command method returns whatever the send client's SendData reports.
 */
using System.Text;
using Solrovan.ManCamSystem.Driver.Objects;

namespace Solrovan.ManCamSystem.Objects.Driver
{
    public class MagicSoftCG
    {
        public SocketClient sendCmdClient;
        public SocketClient resultCmdClient;

        /// <summary>
        /// Handlers are attached before any Connect call, so every error or reply from either
        /// client reaches the log.
        /// </summary>
        public MagicSoftCG(string host, int inpPort, int outPort)
        {
            sendCmdClient = new SocketClient(host, inpPort);
            resultCmdClient = new SocketClient(host, outPort);

            sendCmdClient.OnErrorMessage += OnSendErrorMessage;
            resultCmdClient.OnErrorMessage += OnResultErrorMessage;
            resultCmdClient.OnReceiveData += OnReceiveData;
        }

        public bool Connect()
        {
            // The && short-circuits: if the send client fails to connect, the result client is
            // never tried and false is returned.
            return sendCmdClient.Connect() && resultCmdClient.Connect();
        }

        public void Disconnect()
        {
            sendCmdClient.Disconnect();
            resultCmdClient.Disconnect();
        }

        public bool IsConnected()
        {
            return sendCmdClient.IsConnected && resultCmdClient.IsConnected;
        }
        public bool ChangeVariable(string projectPath, string variableName, string value)
        {
            // The project path and variable name are joined by an underscore. For example,
            // ("News", "Title", "Hi") gives [News_Title]=Hi, then a space, then CRLF.
            byte[] data = Encoding.UTF8.GetBytes(string.Format("[{0}_{1}]={2} \r\n", projectPath, variableName, value));
            return sendCmdClient.SendData(data);
        }

        public bool Play(string projectPath)
        {
            byte[] data = Encoding.UTF8.GetBytes(string.Format("*PROJECT_PLAY*{0}\r\n", projectPath));
            return sendCmdClient.SendData(data);
        }

        public bool Stop(string projectPath)
        {
            byte[] data = Encoding.UTF8.GetBytes(string.Format("*PROJECT_STOP*{0}\r\n", projectPath));
            return sendCmdClient.SendData(data);
        }

        public bool FFW(string projectPath)
        {
            byte[] data = Encoding.UTF8.GetBytes(string.Format("*PROJECT_FFW*{0}\r\n", projectPath));
            return sendCmdClient.SendData(data);
        }

        public bool StartPlaylist(string clipId)
        {
            byte[] data = Encoding.UTF8.GetBytes(string.Format("*CG_PLAYLIST_PARKANDPLAY*{0}\r\n", clipId));
            return sendCmdClient.SendData(data);
        }

        public bool StopPlaylist()
        {
            // This command takes no argument but still sends a single space before CRLF.
            byte[] data = Encoding.UTF8.GetBytes("*CG_PLAYLIST_STOP* \r\n");
            return sendCmdClient.SendData(data);
        }

        private void OnReceiveData(byte[] data)
        {
            string response = Encoding.UTF8.GetString(data);
            Sys.DebugLog.DoDbgLog("MagicSoftCG", "ReceiveData", response, Sys.EVT_LOG_TYPE.DL_TEXT);
        }

        private void OnSendErrorMessage(string msg)
        {
            Sys.DebugLog.DoDbgLog("MagicSoftCG", "SendErrorMessage", msg, Sys.EVT_LOG_TYPE.DL_ERROR);
        }

        private void OnResultErrorMessage(string msg)
        {
            Sys.DebugLog.DoDbgLog("MagicSoftCG", "ResultErrorMessage", msg, Sys.EVT_LOG_TYPE.DL_ERROR);
        }
    }
}
