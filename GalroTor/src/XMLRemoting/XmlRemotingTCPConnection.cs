using System;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;

namespace GalroTor.XMLRemoting
{
    /// <summary>
    /// Класс TCP-клиента для удаленного взаимодействия с POI-предприятиями
    /// </summary>
    internal class XmlRemotingTCPConnection
    {
        /// <summary>
        /// Имя предприятия, с которым работает данное подключение
        /// </summary>
        private string hostNameRemote;
        /// <summary>
        /// Ссылка на объект WCFРемотинг
        /// </summary>
        private XmlRemotingHost Host;
        /// <summary>
        /// IP-адрес вервера
        /// </summary>
        private string serverHost;
        /// <summary>
        /// Порт сервера
        /// </summary>
        private int serverPort;

        /// <summary>
        /// Очередь отправляемых пакетов
        /// </summary>
        private Queue<XElement> packagesQueue = new Queue<XElement>();

        /// <summary>
        /// Буфер для ответов ASK для отправки асинхронных пакетов
        /// </summary>
        private SortedList<int, XElement> answerBuffer = new SortedList<int, XElement>();

        /// <summary>
        /// Сокет TCP-клиента
        /// </summary>
        public Socket Client;
        /// <summary>
        /// Рабочий буфер
        /// </summary>
        public byte[] Buffer;
        /// <summary>
        /// Лок на время соединения
        /// </summary>
        public AutoResetEvent lockConnect = new AutoResetEvent(true);

        /// <summary>
        /// Инициализация объекта-клиента
        /// </summary>
        /// <param name="host">Ссылка на объект WCFРемотинг</param>
        /// <param name="remote_host_name">Имя предприятия, с которым работает данное подключение</param>
        /// <param name="server_host">IP-адрес вервера</param>
        /// <param name="server_port">Порт сервера</param>
        public XmlRemotingTCPConnection(XmlRemotingHost host, string remote_host_name, string server_host, int server_port)
        {
            Host = host;
            if (host == null) throw new Exception("In constructor XmlRemotingTCPClient the 'host' parameter set is null");
            hostNameRemote = remote_host_name;
            serverHost = server_host;
            serverPort = server_port;
        }

        /// <summary>
        /// Соединиться с сервером
        /// </summary>
        /// <returns>Возвращает true, если соединение с сервером установлено</returns>
        public bool Connected()
        {
            lockConnect.WaitOne();
            try
            {
                if (serverHost == null || serverPort == 0) return false;
                if (IsConnected) return true;
                bool is_connect = false;
                TcpClient s = null;

                // Попытка соединения с сервером
                try
                {
                    s = new TcpClient(serverHost, serverPort);
                    GalroTor.Connection.KeepAliveControl.Set(s.Client, 5000, 1000);
                    is_connect = s.Connected;
                }
                catch
                {
                    is_connect = false;
                }

                // Не удалось подключиться к серверу - возвращает false
                if (!is_connect)
                {
                    Disconnect();
                    return false;
                }

                // Попытка обмена сообщением HOST для получения имени предприятия
                byte[] buf;
                XElement package;
                XElement typePackagesDOC;
                XElement HOSTPackage;
                try
                {
                    // A package left unfinished by the last connection is no part of this one.
                    Buffer = null;
                    buf = XmlRemotingHost.GetHOSTPackage(Host.HostName);

                    if (s.Client.Send(buf) == 0)
                    {
                        s.Close();
                        return false;
                    }

                    // The server's HOST reply is awaited (up to 5 s); the socket becomes Client only after it.
                    s.Client.Poll(5000000, SelectMode.SelectRead);
                    package = XmlRemotingHost.ReadPackage(s.Client, ref Buffer);
                    if (package == null)
                    {
                        s.Close();
                        return false;
                    }

                    typePackagesDOC = package.Elements("Type").FirstOrDefault();
                    HOSTPackage = package.Elements("HOST").FirstOrDefault();

                    if (typePackagesDOC == null || typePackagesDOC.Value != "HOST" || HOSTPackage == null)
                    {
                        s.Close();
                        return false;
                    }

                    hostNameRemote = HOSTPackage.Value;
                    Client = s.Client;
                }
                catch
                {
                    s.Close();
                    return false;
                }
            }
            finally
            {
                lockConnect.Set();
            }
            return true;
        }

        /// <summary>
        /// Отсоединиться от сервера
        /// </summary>
        public void Disconnect()
        {
            if (IsConnected)
            {
                Client.Close();
            }
            Client = null;
        }

        /// <summary>
        /// Добавление ответа от сервера для ASK-сообщения, в случае работы в асинхронном режиме
        /// </summary>
        /// <param name="package">Пакет-ответ</param>
        internal void RepEvent(XElement package)
        {
            if (package == null) return;
            XElement idx = package.Element("Id");
            if (idx == null) return;
            int id = 0;
            if (!int.TryParse(idx.Value, out id)) return;
            lock (answerBuffer)
            {
                if (answerBuffer.ContainsKey(id))
                {
                    answerBuffer[id] = package;
                    return;
                }
                answerBuffer.Add(id, package);
            }
        }

        /// <summary>
        /// Отправка события по сети
        /// </summary>
        /// <param name="package">Отправляемый пакет</param>
        /// <param name="result">Возвращает ответ сервера в случае отправки ASK-сообщения</param>
        /// <returns>Возвращает true, если не удалось переместить данные на сокет</returns>
        public bool SendEvent(XElement package, out XElement result)
        {
            result = null;
            if (package == null) return false;

            // Попытка подключения к серверу, если соединение отсутствует
            if (!IsConnected)
            {
                if (!Connected()) return false;
            }

            // Регистрируем пакет в очереди на отправку
            lock (packagesQueue)
            {
                packagesQueue.Enqueue(package);
            }

            // В случае ASK-сообщения ожидаем ответ от сервера
            XElement call_type = package.Element("Type");
            if (call_type.Value == "ASK")
            {
                XElement packageTypeId = package.Element("Id");
                if (packageTypeId == null) return false;
                int id = 0;
                if (!int.TryParse(packageTypeId.Value, out id)) return false;

                int timeout = 30; // ожидаем ответа от сервер в течении 30*100 мсек
                while (Client != null && Client.Connected)
                {
                    Thread.Sleep(100);
                    if (--timeout == 0)
                        return true;
                    if (answerBuffer.Count == 0)
                        continue;
                    lock (answerBuffer)
                    {
                        if (answerBuffer.ContainsKey(id))
                        {
                            result = answerBuffer[id];
                            answerBuffer.Remove(id);
                            break;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Получить следующий пакет для отправки
        /// </summary>
        /// <returns>Следующий пакет. Если пакетов к отправке нет - возвращается null</returns>
        internal XElement GetNextPackageToSending()
        {
            if (packagesQueue.Count == 0) return null;
            XElement result;
            lock (packagesQueue)
            {
                result = packagesQueue.Dequeue();
            }
            return result;
        }

        /// <summary>
        /// Имя предприятия-удаленного хоста
        /// </summary>
        public string HostNameRemote
        {
            get
            {
                return hostNameRemote;
            }
        }

        /// <summary>
        /// Есть ли соединение с сервером
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (Client == null) return false;
                return Client.Connected;
            }
        }

    }

}
