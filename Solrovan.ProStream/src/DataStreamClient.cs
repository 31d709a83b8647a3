/*
 * Pushes now-playing metadata to a TCP endpoint. Each changed artist/title pair opens a
 * connection, sends the base class's XML as UTF-8, and closes the connection again.
 */
using Solrovan.Sys;

namespace Solrovan
{
    /// <summary>
    /// Клиент для сервера ICEcast
    /// </summary>
    public class DataStreamClient : DataStream
    {
        private ProStreamClient proStreamClient;

        public DataStreamClient(string host, int port)
        {
            proStreamClient = new ProStreamClient(host, port);
        }

        public override void UpdateMetadata(string artist, string title)
        {
            // An identical pair is skipped, so repeated player reports of the same track cause no
            // network traffic.
            if (Title == title && Artist == artist)
            {
                return;
            }

            base.UpdateMetadata(artist, title);

            // Подключаемся к Icecast серверу
            if (!proStreamClient.Connect())
            {
                DebugLog.DoDbgLog("ProStreamPlugin", "SendMetadataToProStream", "Could not connected with ProStream", EVT_LOG_TYPE.DL_ERROR);
                return;
            }

            System.Text.StringBuilder xml = GetMetadata();
            byte[] sendData = System.Text.Encoding.UTF8.GetBytes(xml.ToString());
            if (!proStreamClient.SendData(sendData))
            {
                DebugLog.DoDbgLog("ProStreamPlugin", "SendMetadataToProStream", "SendData return false", EVT_LOG_TYPE.DL_ERROR);
            }

            // The connection is closed after every update, whether or not the send succeeded, so
            // the next update connects anew.
            proStreamClient.Disconnect();
        }
    }
}
