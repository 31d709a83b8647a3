/*
 * A test panel with two buttons that talks to the ValueServer plugin through the event manager.
 * SetSite stores the site and opens the event connection, ConfigFinished subscribes to SET_VALUE
 * events from ValueServer, and Shutdown closes the connection. The buttons and EventEndPointName
 * therefore work only between SetSite and Shutdown. Each button first sends a SET_VALUE:<id> event
 * carrying a small node tree, then a request: GET_INFO with a Condition, or GET_VALUE for PLAYER1
 * after subscribing to its reply.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.ServiceModel;
using Solrovan.Events;
using NetHelpers.Localized;

namespace Solrovan.Plugins
{
    [Browsable(false)]
    [DependsFrom(typeof(ExternalPlugin))]
    public partial class ValueClientTest : UserControl,
        IBasePlugin, IWindowPlugin, IConfigMember, IWindow, IEventEndPoint
    {
        // Идентификатор в журнале событий
        const string log_sub_id = "ValueClientTest";
        /// <summary>
        /// Created in InitializeComponent, which also attaches their Click handlers.
        /// </summary>
        Button btnGetValue;
        /// <summary>
        /// Set by SetSite and cleared by Shutdown. Its UniqueId names this endpoint and is the
        /// Sender on every request, so replies come back here.
        /// </summary>
        IPluginSite PluginSite;
        Button btnGetInfo;

        // Подписка на сообщения от сервера
        IEventServerConnection EventSubscription; 

        public ValueClientTest() : base()
        {
            InitializeComponent();
        }

        // Задать параметры плагина
        public void SetSite(IPluginSite site)
        {
            // Сохраняем указатель на сайт
            PluginSite = site;

            // Подключаемся к серверу событий
            EventSubscription = EventManager.Connect(this, "PluginThread");
        }

        // Запрос окончания работы плагина
        public void Shutdown()
        {
            // Отключаемся от сервера событий
            EventSubscription.Disconnect();
            // After both references are dropped, any later use of them throws
            // NullReferenceException.
            EventSubscription = null;
            PluginSite = null;
        }

        // Конец передачи параметров из конфигурационного файла
        public void ConfigFinished()
        {
            // Подписка на получение данных
            EventSubscription.Subscribe("SET_VALUE", "ValueServer", null);
        }

        // Прием параметров из конфигурационного файла
        public bool ProcessConfig(string[] strings)
        {
            try
            {       
                // No configuration keys are read, and every line is accepted.
                return true;
            }
            catch
            {
                return false;
            }         
        }

        // Идентификатор получателя событий
        public string EventEndPointName
        {
            get { return PluginSite.UniqueId; }
        }
  
        // Запрос на передачу события
        public bool OnAcceptEvent(IEvent evt)
        {
            // Разрешаем передачу всех событий
            return true;
        }

        // Обработка события
        public IEvent OnEvent(IEvent incoming)
        {
            // Запрос на получение пакета
            if (incoming.Type.StartsWith("SET_VALUE"))
            {
                // Извлекаем требуемые данные
                string[] valueData = incoming.Type.Split(':');

                // Splitting on ':' must give exactly two parts. SET_VALUE:PLAYER1 gives the id
                // PLAYER1, while SET_VALUE alone or SET_VALUE:a:b returns null.
                if (valueData.Length != 2)
                    return null;
   
                string valueId = valueData[1];

                // The payload sits on the event object itself, so the event is cast to
                // IValueContainer and its top-level TEST value is read.
                IValueContainer container = (IValueContainer)incoming;

                object value = container.GetValue("TEST");
            }

            // No reply event is returned.
            return null;
        }   

        #region IWindow Members
        public bool CanDestroyWindow()
        {
            return true;
        }

        public bool CreateChildWnd(object parent_window)
        {
            try
            {
                // The handle is created before the control is reparented into the host window, and
                // any exception there is reported as false.
                CreateControl();
                Solrovan.Unisex.WindowRelator.SetParent(this, parent_window);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public void DestroyWindow()
        {
            Dispose();
        }

        public void SetWindowPosSize(int x, int y, int cx, int cy)
        {
            Location = new System.Drawing.Point(x, y);
            Size = new System.Drawing.Size(cx, cy);
            // Invalidate(true) repaints the child buttons as well after the move or resize.
            Invalidate(true);
        }
        #endregion

        private void btnGetInfo_Click(object sender, EventArgs e)
        {
            // The SET_VALUE event is fired before the GET_INFO request so that ValueServer has an
            // entry to report. The answer comes back as SET_INFO addressed to this Sender.
            IEvent updateValue = EventManager.CreateFentetorEvent();
            updateValue.Type = "SET_VALUE:172.22.0.2";
            updateValue.Receiver = "ValueServer";
            updateValue.Sender = PluginSite.UniqueId;

            // The resulting tree is NODE1 holding NODE11, NODE12 and NODE21, plus NODE2 at the top
            // level with no children, because node21 is created under node1.
            IValueContainer node1 = ((IValueContainer)updateValue).CreateNode("NODE1", null);
            IValueContainer node11 = node1.CreateNode("NODE11", null);
            IValueContainer node12 = node1.CreateNode("NODE12", null);
            IValueContainer node2 = ((IValueContainer)updateValue).CreateNode("NODE2", null); 
            IValueContainer node21 = node1.CreateNode("NODE21", null);

            // Only NODE1, NODE12 and NODE21 get a TEST value, so NODE11 and NODE2 stay empty.
            node1.SetValue("TEST", "HELLO_1!");
            node12.SetValue("TEST", "HELLO_12!");
            node21.SetValue("TEST", "HELLO_21!");

            EventManager.FireEvent(updateValue);

            IEvent getInfo = EventManager.CreateFentetorEvent();
            getInfo.Type = "GET_INFO";
            getInfo.Receiver = "ValueServer";

            ((IValueContainer)getInfo).SetValue("Condition", "NODE1\\TTNODE12");

            getInfo.Sender = PluginSite.UniqueId;

            EventManager.FireEvent(getInfo);
        }

        private void btnGetValue_Click(object sender, EventArgs e)
        {
            IEvent updateValue = EventManager.CreateFentetorEvent();
            updateValue.Type = "SET_VALUE:172.22.0.2";
            updateValue.Receiver = "ValueServer";
            updateValue.Sender = PluginSite.UniqueId;

            IValueContainer node1 = ((IValueContainer)updateValue).CreateNode("NODE1", null);
            IValueContainer node11 = node1.CreateNode("NODE11", null);
            IValueContainer node12 = node1.CreateNode("NODE12", null);
            IValueContainer node2 = ((IValueContainer)updateValue).CreateNode("NODE2", null); 
            IValueContainer node21 = node1.CreateNode("NODE21", null);

            node1.SetValue("TEST", "HELLO_1!");
            node12.SetValue("TEST", "HELLO_12!");
            node21.SetValue("TEST", "HELLO_21!");

            EventManager.FireEvent(updateValue);

            // ValueServer answers GET_VALUE:<id> with a SET_VALUE:<id> event: the stored one, or a
            // new empty one when none is stored. The subscription to that type is therefore placed
            // before the request is fired.
            EventSubscription.Subscribe("SET_VALUE:PLAYER1", "ValueServer", null);
 
            IEvent getValue = EventManager.CreateFentetorEvent();
            getValue.Type = "GET_VALUE:PLAYER1";
            getValue.Receiver = "ValueServer";

            getValue.Sender = PluginSite.UniqueId;
 
            EventManager.FireEvent(getValue);
        }
    }
}
