/*
 * Sends automation commands to a 3D playout device as single-line XML over one socket. Everything
 * the device returns is raised as lists of strings through OnOradExecutedResultList. Incoming text
 * is appended to a buffer that is split into complete <Reply>…</Reply> fragments, and an
 * incomplete tail is kept for the next receive. Socket errors arrive through the same event as a
 * one-element list.
 */
using System;
using System.Text;
using Solrovan.ManCamSystem.Driver.Objects;
using System.Collections.Generic;

namespace Solrovan.ManCamSystem.Objects.Driver
{
    public class Orad3dPlay
	{
		private SocketClient OradClient;
        public event ExecutedResultList OnOradExecutedResultList;

        /// <summary>
        /// Keeps reply text across receive callbacks, so a reply split over several packets is
        /// emitted only after its end tag arrives.
        /// </summary>
        private ReplyCollector ReplyCol = new ReplyCollector();

        public Orad3dPlay(string ipAddress, int port)
		{
			OradClient = new SocketClient(ipAddress, port);
			OradClient.OnErrorMessage += OnOrad3dPlayClientErrorMessage;
			OradClient.OnReceiveData += OnOrad3dPlayClientReceiveData;
		}

		public bool Connect()
		{
			return OradClient.Connect();
		}

		public void Disconnect()
		{
			OradClient.Disconnect();
		}

		public bool IsConnected()
		{
			return OradClient.IsConnected;
		}

		/// <summary>
		/// Argument values are XML-escaped; the device id and command name are inserted as given,
		/// so markup characters in them change the document structure.
		/// </summary>
		private string CreateXmlCommand(SimpleTitrationAction simpleAction)
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("<AutomationCommand version=\"1\" id=\"5\">");
			builder.AppendFormat("<Target><UID>{0}</UID></Target>", simpleAction.DeviceId);
			builder.Append("<Command>");
			builder.AppendFormat("<Name>{0}</Name>", OradCmd.ConvertCmd(simpleAction.Cmd));
			builder.Append("<Arguments>");

			foreach (var param in simpleAction.Params)
			{
				// Each parameter value becomes one Arg element, in the order Params enumerates
				// them.
				builder.AppendFormat("<Arg><Value>{0}</Value></Arg>", System.Security.SecurityElement.Escape(Convert.ToString(param.Value)));
			}

			builder.Append("</Arguments>");
			builder.Append("</Command>");
			builder.Append("</AutomationCommand>\r\n");

			return builder.ToString();
		}

		public bool SendData(SimpleTitrationAction simpleAction)
		{
			byte[] data = Encoding.UTF8.GetBytes(CreateXmlCommand(simpleAction));
			return OradClient.SendData(data);
		}

		private void OnOrad3dPlayClientErrorMessage(string msg)
		{
			var list = new List<string> {msg};
            if (OnOradExecutedResultList != null) { OnOradExecutedResultList(list); }
		}

		private void OnOrad3dPlayClientReceiveData(byte[] data)
		{
			var response = System.Text.Encoding.ASCII.GetString(data, 0, data.Length);
			ReplyCol.AddToCollection(response);
			var list = ReplyCol.CollectXmlList();
            // The event fires on every receive, even when no reply is complete yet and the list is
            // empty.
            if (OnOradExecutedResultList != null) { OnOradExecutedResultList(list); }
		}

		private class OradCmd
		{
			public const string CtrlPlay = "CtrlPlay";
			public const string CtrlStop = "CtrlStop";

			/// <summary>
			/// Matching is case-insensitive: "ON" maps to CtrlPlay and "off" to CtrlStop. Any other
			/// command passes through with its original casing.
			/// </summary>
			public static string ConvertCmd(string userCmd)
			{
				string cmd = userCmd.ToLower();

				if (cmd == "On".ToLower())
				{
					return CtrlPlay;
				}
				if (cmd == "Off".ToLower())
				{
					return CtrlStop;
				}
				return userCmd;
			}
		}

		private class ReplyCollector
		{
			private const string beginTag = "<Reply>";
			private const string endTag = "</Reply>";
			private string xmlReply = string.Empty;

			public void AddToCollection(string reply)
			{
				xmlReply += reply;
			}

			/// <summary>
			/// Example: for the buffer "&lt;Reply&gt;a&lt;/Reply&gt;\n&lt;Reply&gt;b", the first
			/// pass takes "&lt;Reply&gt;a&lt;/Reply&gt;" (end index 16) and sets offset to 17,
			/// stepping over the character after the end tag. The second pass finds no end tag and
			/// breaks. The buffer is then trimmed to "&lt;Reply&gt;b".
			/// </summary>
			public List<string> CollectXmlList()
			{
				var xmlList = new List<string>();
				try
				{
					int offset = 0;
					while (offset < xmlReply.Length)
					{
						int hdrBeg = xmlReply.IndexOf(beginTag, offset);
						if (hdrBeg > 0)
						{
							offset = hdrBeg;
						}

						int hdrEnd = xmlReply.IndexOf(endTag, offset);
						if (hdrEnd <= 0)
							break;

						hdrEnd += endTag.Length;

						string xmlPart = xmlReply.Substring(offset, hdrEnd - offset);
						xmlList.Add(xmlPart);
						offset = hdrEnd + 1;
					}

					if (offset < xmlReply.Length)
					{
						xmlReply = xmlReply.Remove(0, offset);
					}
					else
					{
						xmlReply = string.Empty;
					}
				}
				catch
				{
				}
				return xmlList;
			}
		}
	}
}
