using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using GalroTor.XMLRemoting;

namespace GalroTor
{
	public class Func
	{
		private static string plugin_host_address = "LinkServerPlug-Plugin";
		private static XmlRemotingHost clientHost = null;

		private static string _server_host_name = null;
		private static string _client_host_name = null;
		private static string _host = null;
		private static int _port = 0;
		private static CallbackEvent _callback_event_method = null;

		private static string _logFileName = @".\GalroTor.log";

		public delegate void CallbackEvent([MarshalAs(UnmanagedType.BStr)] string result);

		public static int TestMethod(int a, int b)
		{
			if (a > b)
				return a;
			
			return b;
		}

		public static string TestGetString(string value)
		{
			return value + " (TestGetString method)";
		}

		private static void AppendToLog(string message)
		{
			FileStream fStream = null;

			try
			{
				if (!File.Exists(_logFileName))
				{
					fStream = new FileStream(_logFileName, FileMode.CreateNew, FileAccess.Write, FileShare.Read);
				}
				else
				{
					fStream = new FileStream(_logFileName, FileMode.Append, FileAccess.Write, FileShare.Read); ;
				}

				using (StreamWriter writeStream = new StreamWriter(fStream))
				{
					writeStream.WriteLine(string.Format("{0} @ {1}", DateTime.Now, message));
				}
			}
			catch { }
			finally
			{
				if (fStream != null)
				{
					fStream.Dispose();
				}
			}
		}

		private static void initialize(string client_host_name)
		{
			_client_host_name = client_host_name;

			if (clientHost == null)
			{
				clientHost = new XmlRemotingHost(_client_host_name);
				clientHost.EventReceived += new XmlRemotingHost.HostEventHandler(clientHost_EventReceived);
			}

			if (!clientHost.IsConnected)
			{
				clientHost.Start(false);
				
				if (_server_host_name != null && _host != null && _port != 0)
				{
					clientHost.AppendConnectionToHost(_server_host_name, _host, _port);
				}
			}
			AppendToLog(string.Format("[initialize] Client host \"{0}\" connect.", client_host_name));
		}

		private static XElement GetValue(XElement xEventData, string value_name)
		{
			if (xEventData == null)
				return null;

			XElement xElement = xEventData.Element("ARGS");
			if (xElement == null)
				return null;

			XElement xElementValue = xElement.Element(value_name);

			return xElementValue;
		}

		private static void clientHost_EventReceived(XElement xmlevent, out bool remove)
		{
			remove = false;

			AppendToLog(string.Format("[EventReceived] {0}", xmlevent.ToString()));

			XElement xCmd = xmlevent.Element("Cmd");
			XElement xType = xmlevent.Element("Type");
			XElement xSrc = xmlevent.Element("Src");
			if (xCmd == null || xSrc == null || xType == null)
				return;

			XElement xReceiveElements = null;
			if (_callback_event_method != null)
			{
				switch (xCmd.Value)
				{
					case "IDS":
						xReceiveElements = GetValue(xmlevent, "NEWDBIDS");
						break;
					case "OPEN":
						xReceiveElements = GetValue(xmlevent, "ELEMENTS");
						break;
				}
				if (xReceiveElements == null)
					return;

				string xXMLFromElements = GetXML(Convert.ToString(xReceiveElements.ToString()));

				_callback_event_method(xXMLFromElements);
			}
			else
			{
				AppendToLog("[EventReceived] WARNING! Callback method is not set.");
			}
		}

		private static string GetXML(string data)
		{
			StringBuilder oSb = new StringBuilder(data);
			oSb.Replace("&lt;", "<");
			oSb.Replace("&gt;", ">");
			oSb.Replace("&quote;", "\"");
			oSb.Replace("&amp;", "&");

			return oSb.ToString();
		}

		private static XmlRemotingHost sendEvent(string command, string dst, string root_elements, bool wait_ask, out XElement result, out bool error)
		{
			error = true;
			result = null;

			if (_server_host_name == null)
			{
				return null;
			}

			initialize(_client_host_name);

			if (root_elements != null)
			{
				root_elements = GetXML(root_elements);

				StringBuilder sb = new StringBuilder(root_elements);
				sb.Replace("<ELEMENTS>", string.Empty);
				sb.Replace("<ELEMENTS/>", string.Empty);
				sb.Replace("<ELEMENTS />", string.Empty);
				sb.Replace("</ELEMENTS>", string.Empty);
				sb.Replace("&", "&amp;");
				sb.Replace("<", "&lt;");
				sb.Replace(">", "&gt;");
				sb.Replace("\"", "&quote;");
				root_elements = sb.ToString();
			}

			XElement xMsg = null;
			if (wait_ask)
			{
				xMsg = new XElement("root",
					new XElement("Id", new XAttribute("dt", "i4"), 1),
						new XElement("Type", "ASK"),
						new XElement("Cmd", command),
						new XElement("Dst", dst),
						new XElement("Src", _client_host_name),
						new XElement("ARGS",
							new XElement("ELEMENTS", root_elements != null ? root_elements : string.Empty)
						)
					);
			}
			else
			{
				xMsg = new XElement("root",
					new XElement("Type", "EVT"),
						new XElement("Cmd", command),
						new XElement("Dst", dst),
						new XElement("Src", _client_host_name),
						new XElement("ARGS",
							new XElement("ELEMENTS", root_elements != null ? root_elements : string.Empty)
						)
					);
			}

			error = !clientHost.SendEventToHost(_server_host_name, xMsg, out result);
			if (!error)
			{
				AppendToLog(string.Format("[sendEvent] Event sended CMD: {0}, DST: {1}, MSG: {2} ", command, dst, xMsg.ToString()));
			}
			else
			{
				AppendToLog(string.Format("WARNING! Event not sended CMD: {0}, DST: {1}, MSG: {2} ", command, dst, xMsg.ToString()));
			}

			if (!clientHost.IsConnected)
			{
				error = true;
				return null;
			}

			return clientHost;
		}

		public static void Initialize(string server_host_name, string client_host_name, string host, int port, CallbackEvent callback_event_method)
		{
			_server_host_name = server_host_name;
			_host = host;
			_port = port;
			_callback_event_method = callback_event_method;

			AppendToLog(string.Format("[Initialize] server: {0}, client: {1}, host: {2}:{3}, callback method: {4}", server_host_name, client_host_name, host, port, callback_event_method != null));

			initialize(client_host_name);
		}

		public static void Deinitialize()
		{
			AppendToLog("[Deinitialize]");

			if (clientHost != null && clientHost.IsConnected)
			{
				clientHost.Stop();
			}
		}

		public static void SendEvent(string command, string root_elements)
		{
			SendEvent(command, root_elements, false);
		}

		public static bool SendEvent(string command, string root_elements, bool wait_ask)
		{
			XElement xe = null;
			bool error = false;

			SendEvent(command, root_elements, wait_ask, out xe, out error);

			if (wait_ask)
			{
				if (xe == null)
					return false;

				XElement xType = xe.Element("Type");
				if (xType == null)
					return false;

				return !string.IsNullOrEmpty(xType.Value);
			}
			else
			{
				return !error;
			}
		}

		public static void SendEvent(string command, string root_elements, bool wait_ask, out XElement result, out bool error)
		{
			sendEvent(command, plugin_host_address, root_elements, wait_ask, out result, out error);
		}

		public static string SendEventWaitAnswer(string command, int wait_time)
		{
			XElement result = null;
			bool error = false;
			
			XmlRemotingHost clientHost = sendEvent(command, plugin_host_address, null, false, out result, out error);

			if (clientHost == null)
				return null;

			if (error)
				return null;

			frmProcessing frm = new frmProcessing(clientHost, "");
			if (frm.ShowDialog() == DialogResult.Cancel)
				return null;

			XElement xElementValue = GetValue(frm.Result, "ELEMENTS");
			if (xElementValue == null)
				return null;

			StringBuilder oSb = new StringBuilder(Convert.ToString(xElementValue.ToString()));
			oSb.Replace("&lt;", "<");
			oSb.Replace("&gt;", ">");
			oSb.Replace("&quote;", "\"");
			oSb.Replace("&amp;", "&");

			return oSb.ToString();
		}

		public static bool SaveInSolrovan(string value)
		{
			if (value == null)
				return false;

			XElement result = null;
			bool error = false;

			XmlRemotingHost clientHost = sendEvent("SAVE", plugin_host_address, value, true, out result, out error);

			if (error)
				return false;

			if (result == null)
				return true;

			XElement xType = result.Element("Type");
			if (xType == null)
				return false;

			return !string.IsNullOrEmpty(xType.Value);
		}
	}
}
