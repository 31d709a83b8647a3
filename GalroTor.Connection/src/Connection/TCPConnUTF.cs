/*
 * Talks TCP over its own socket. Connect opens a TcpClient to Host and Port, sets keep-alive and
 * starts a chain of asynchronous 1024-byte receives; each completed chunk is copied out and passed
 * to the virtual OnReceive before the next receive is posted. SendEvent connects if needed and
 * sends one buffer asynchronously. The auto-reset event eventSync is taken by SendEvent and by
 * receive processing, and it is set again when the send or receive completes; lockConnect keeps
 * Connect and Disconnect apart, and each of them waits up to 5 seconds. AxiaNodeConnector groups
 * the received text lines into BEGIN to END blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Net.Sockets;
using Solrovan;
using Solrovan.Events;
using D3API;
using D3API.Common;

namespace GalroTor.Connection
{
    public class TCPConnectionBytes : ITCPConnection
    {
        /// <summary>
        /// Null until Connect succeeds and again after Disconnect; IsConnected and Client read it.
        /// </summary>
        Socket client;

        /// <summary>
        /// Gate, initially signalled, that is held while Connect or Disconnect changes the socket.
        /// </summary>
        AutoResetEvent lockConnect = new AutoResetEvent(true);

        SocketAsyncEventArgs completeArgsReceive;
        SocketAsyncEventArgs completeArgsSend;
        List<byte> receiveBuffer = new List<byte>();

        AutoResetEvent eventSync = new AutoResetEvent(true);
        
        public delegate void СonnectedHandler();
        public event СonnectedHandler Connected;
        public delegate void DisconnectedHandler();
        public event DisconnectedHandler Disconnected;
        public delegate void ErrorHandler(Exception ex);
        public event ErrorHandler Error;
        public delegate void DataHandler(byte[] buffer);
        public event DataHandler Sended;

        virtual public bool Connect()
        {
            // Example: with Port left at 0, the method returns false without trying; an existing
            // live socket returns true and is reused.
            if (Host == null || Port == 0)
                return false;

            if (IsConnected && client != null)
                return true;

            TcpClient Connection = null;

            if (!lockConnect.WaitOne(5000))
                return false;

            try
            {

                // TcpClient connects in its constructor, so a refused or unresolved host throws
                // here and lands in the catch.
                Connection = new TcpClient(Host, Port);
                // 5000 ms idle before the first probe, then 1000 ms between probes; if setting
                // them fails, the failure is printed and the false result is not checked.
                KeepAliveControl.Set(Connection.Client, 5000, 1000);

                if (!Connection.Connected)
                    throw new Exception("Not connection");

                this.client = Connection.Client;

                completeArgsSend = new SocketAsyncEventArgs();
                completeArgsSend.RemoteEndPoint = client.RemoteEndPoint;
                completeArgsSend.UserToken = client;
                completeArgsSend.Completed += new EventHandler<SocketAsyncEventArgs>(saea_Completed);


                // One buffer is reused by every receive, so each chunk holds at most 1024 bytes
                // and must be copied before the next receive is posted.
                var buffer = new byte[1024];
                completeArgsReceive = new SocketAsyncEventArgs();
                completeArgsReceive.Completed += new EventHandler<SocketAsyncEventArgs>(saea_Completed);
                completeArgsReceive.SetBuffer(buffer, 0, buffer.Length);
                completeArgsReceive.RemoteEndPoint = client.RemoteEndPoint;
                completeArgsReceive.UserToken = client;
            

                // A receive that completes at once raises no Completed event, so its args are
                // handed to the handler on the thread pool, as a completion would be.
                if (client.ReceiveAsync(completeArgsReceive)
                    || ThreadPool.QueueUserWorkItem(state => saea_Completed(this, (SocketAsyncEventArgs)state), completeArgsReceive))
                {
                    if (Connected != null)
                        Connected();
                
                    return true;
                }
            }
            catch (Exception ex)
            {
                if (Error != null)
                    Error(ex);
            }
            finally
            {
                lockConnect.Set();
            }
             
            // Reached after an exception, or when the first receive could be neither posted nor
            // queued; Disconnect runs only after the gate is released, because it takes the same
            // gate.
            Disconnect();
            return false;
        }

        virtual public void Disconnect()
        {
            // With no socket open there is nothing to do, so Disconnected is raised only for a
            // socket that existed.
            if (client == null) return;

            if (!lockConnect.WaitOne(5000))
                return;

            try
            {
                // Errors while closing are swallowed; the finally block clears the fields either
                // way, which the null check above relies on.
                completeArgsReceive.Dispose();
                completeArgsSend.Dispose();
        
                client.Shutdown(SocketShutdown.Both);
                client.Close();
            }
            catch
            { }
            finally
            {
                
                completeArgsReceive = null;
                completeArgsSend = null;
                client = null;
                lockConnect.Set();
            }

            if (Disconnected != null)
                Disconnected();
        }

        #region receive

        /// <summary>
        /// Runs for every finished receive or send, whether raised by the socket or by the
        /// thread-pool item queued when an operation completed at once. The gate taken in
        /// ProcessReceive or SendEvent is set here, and ProcessError then acts on whatever error
        /// the operation, or ProcessReceive, left in SocketError.
        /// </summary>
        private void saea_Completed(object sender, SocketAsyncEventArgs e)
        {
            switch (e.LastOperation)
            {
                case SocketAsyncOperation.Receive:
                    ProcessReceive(e);
                    eventSync.Set();
                    break;
                case SocketAsyncOperation.Send:
                    ProcessSend(e);
                    eventSync.Set();
                    break;
            }
            ProcessError(e);
        }

        protected void ProcessError(SocketAsyncEventArgs e)
        {
            if (e.SocketError == SocketError.Success)
                return;

            // Closing the socket in Disconnect ends a pending receive with OperationAborted, so
            // that error is not reported again.
            if (e.SocketError == SocketError.OperationAborted)
                return;

            // Any other error closes the connection before Error is raised with that code.
            Disconnect();

            if (Error != null)
                Error(new SocketException((int)e.SocketError));
        }

        virtual protected void ProcessSend(SocketAsyncEventArgs e)
        {

            if (e.SocketError != SocketError.Success)
                return;
                            
            // e.Buffer is the whole array that was given to SendEvent.
            if (Sended != null)
                Sended(e.Buffer);
        }

        /// <summary>
        /// A zero-byte success, which means the peer closed, disconnects.
        /// </summary>
        protected void ProcessReceive(SocketAsyncEventArgs e)
        {
            if (e.SocketError != SocketError.Success)
                return;

            if (e.BytesTransferred == 0)
            {
                Disconnect();
                return;
            }

            var s = (Socket)e.UserToken;

            try
            {
                
                // A send still in flight after 5 seconds does not stop reading: the chunk is handed
                // on and the next receive is posted all the same.
                eventSync.WaitOne(5000);//synchronization packet

                                    
                // Example: 300 bytes in the 1024-byte buffer give a 300-byte array.
                byte[] receivedBytes = new byte[e.BytesTransferred];
                Array.Copy(e.Buffer, 0, receivedBytes, 0, receivedBytes.Length);
                OnReceive(receivedBytes);

                // A receive that completes at once raises no Completed event, so its args are
                // handed to the handler on the thread pool, as a completion would be.
                if (!s.ReceiveAsync(completeArgsReceive))
                    ThreadPool.QueueUserWorkItem(state => saea_Completed(s, (SocketAsyncEventArgs)state), completeArgsReceive);
            }
            catch (SocketException ex)
            {
                // Errors here are stored in SocketError instead of thrown, so ProcessError in
                // saea_Completed disconnects and raises Error. A failing OnReceive does the same
                // with Disconnecting, and no further receive is posted.
                e.SocketError = ex.SocketErrorCode;
            }
            catch
            {
                e.SocketError = SocketError.Disconnecting;
            }
        }

        /// <summary>
        /// Empty hook that is called with each received chunk of at most 1024 bytes, with no
        /// framing applied; subclasses parse it.
        /// </summary>
        virtual protected void OnReceive(byte[] receive)
        {

        }

        #endregion

        #region send

        /// <summary>
        /// Reconnects when needed, then throws if the socket is still not connected; returns false
        /// for empty data or when the gate isn't free within 5 seconds. True from a pending send
        /// only means the send was started; its outcome arrives through Sended or Error.
        /// </summary>
        virtual public bool SendEvent(byte[] to)
        {
            if (to == null || to.Length == 0)
                return false;

            this.Connect();

            if (!IsConnected)
                throw new Exception("Socket is not connected.");

                        
            if (!eventSync.WaitOne(5000))     //synchronization packet
                return false;


            lock (completeArgsSend)
            {
                completeArgsSend.SetBuffer(to, 0, to.Length);
            }

            if (client.SendAsync(completeArgsSend))
                return true;
            // A send that completes at once raises no Completed event, so it is finished here.
            ProcessSend(completeArgsSend);
            eventSync.Set();
            return completeArgsSend.SocketError == SocketError.Success;
        }
        #endregion

        #region Properties

        public Socket Client { get { return client; } }
        #endregion

                
        #region Settings

        public string Host { get; set; }

        public int Port { get; set; }

        public byte[] Terminator { get; set; }

        #endregion


        #region public properties

        /// <summary>
        /// Socket.Connected reflects the last operation rather than a live check, so a dropped peer
        /// may still read as connected until a send or receive fails.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (Client == null) return false;

                try
                {
                    return Client.Connected;
                }
                catch
                {
                    return false;
                }
            }
        }
        #endregion
        

    }

    /// <summary>
    /// Splits chunks straight from the socket into CRLF lines and holds no gate around a block.
    /// BEGIN opens a block in container, and a chunk whose last line starts with END closes it and
    /// raises GetContainer with all of its lines.
    /// </summary>
    public class AxiaNodeConnector : TCPConnectionBytes
    {
        List<string> container = new List<string>();


        public event GetContainerHandler GetContainer;
        public event GetContainerHandler GetOther;
        public event GetContainerHandler ToLog;

        protected override void OnReceive(byte[] receive)
        {
            var txt = Encoding.ASCII.GetString(receive);
            // A line cut across two 1024-byte chunks comes out as two lines.
            var arr = txt.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            if (ToLog != null)
                ToLog(arr);

            if (begining)
            {
                bool beend = arr.Last().StartsWith("END");
                if (beend)
                    begining = false;

                string[] end;
                lock (container)
                {
                    container.AddRange(arr);

                    if (!begining)
                        end = container.ToArray();
                    else
                        end = null;
                }
                // The copy is taken under the lock, so later chunks cannot change what listeners
                // receive.
                if (!begining)
                    getContainer(end);
            }
            else if (txt.StartsWith("BEGIN"))
            {
                begining = true;
                lock (container)
                {
                    container.Clear();
                    container.AddRange(arr);
                }

                if (arr.Last().StartsWith("END"))
                {
                    begining = false;
                    getContainer(arr);
                }
            }
            else
            {
                // The else below pairs with this DST test: chunks that start with DST go to
                // GetContainer, and all others go to GetOther.
                if (arr.Length > 0 && arr[0].StartsWith("DST"))
                getContainer(arr);
            else
                if (GetOther != null)
                    GetOther(arr);
            }
        }

        
        /// <summary>
        /// True from a BEGIN chunk until a chunk whose last line starts with END.
        /// </summary>
        private bool begining = false;
       

        private void getContainer(string[] resultItems)
        {
            if (GetContainer != null)
                GetContainer(resultItems);
        }
    }
   
}
