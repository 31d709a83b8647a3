/*
 * Controls a playout server through XML-RPC. Each remote operation builds an XmlRpcValue argument
 * list, either positional or a struct, and calls execute with a remote method name and the
 * constant -1.0. Channel actions go through execute_action and graphics operations through
 * graphics_action, each with the action name among the arguments. GetRunning and
 * GetPlayListItemsPos read the raw reply with getXml after a successful call. They hand it to
 * SkylarkXmlReader, which walks XML-RPC member elements to pull out ids and titles.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using XmlRpcApi;

namespace Solrovan.ManCamSystem.Objects.Driver
{
    public class SkylarkClient
	{
		private XmlRpcClient rpcClient;
		private int port;

		public int Port
		{
			get { return port; }
		}
		private string pathToRssFile = string.Empty;

        public SkylarkClient(string ip, int port)
        {
			this.port = port;
            rpcClient = new XmlRpcClient(ip, port);
        }

		public void SetRssFilePath(string path)
		{
			pathToRssFile = path;
		}

        public void Close()
        {
			rpcClient.close();
        }

        public bool Shutdown()
        {
			XmlRpcValue prms = new XmlRpcValue();
			return rpcClient.execute("shut_down", -1.0, prms);
        }

        public bool Reset()
        {
			XmlRpcValue prms = new XmlRpcValue();
			return rpcClient.execute("reset", -1.0, prms);
        }

        public bool Start()
        {
			XmlRpcValue prms = new XmlRpcValue();
			return rpcClient.execute("start", -1.0, prms);
        }

        public bool Pause()
        {
			XmlRpcValue prms = new XmlRpcValue();
			return rpcClient.execute("pause", -1.0, prms);
        }

        public bool Unpause()
        {
			XmlRpcValue prms = new XmlRpcValue();
			return rpcClient.execute("unpause", -1.0, prms);
        }

        /// <summary>
        /// The arguments are positional: channel name, the action label "Play clip", the literal
        /// string "1", then the clip name.
        /// </summary>
        public bool PlayClip(string channelName, string clipName)
        {
			XmlRpcValue prms = new XmlRpcValue();
			prms.SetSize(4);
			prms.AddValue(0, new XmlRpcValue(channelName));
			prms.AddValue(1, new XmlRpcValue("Play clip"));
			prms.AddValue(2, new XmlRpcValue("1"));
			prms.AddValue(3, new XmlRpcValue(clipName));

			return rpcClient.execute("execute_action", -1.0, prms);
        }

        /// <summary>
        /// AppendItem, StartRecord and StopRecord share one two-argument layout: channel name, then
        /// action label.
        /// </summary>
        public bool AppendItem(string channelName)
        {
			XmlRpcValue prms = new XmlRpcValue();
			prms.SetSize(2);
			prms.AddValue(0, new XmlRpcValue(channelName));
			prms.AddValue(1, new XmlRpcValue("Append item"));

			return rpcClient.execute("execute_action", -1.0, prms);
        }

        public bool StartRecord(string channelName)
        {
			XmlRpcValue prms = new XmlRpcValue();
			prms.SetSize(2);
			prms.AddValue(0, new XmlRpcValue(channelName));
			prms.AddValue(1, new XmlRpcValue("Start"));

			return rpcClient.execute("execute_action", -1.0, prms);
        }

        public bool StopRecord(string channelName)
        {
			XmlRpcValue prms = new XmlRpcValue();
			prms.SetSize(2);
			prms.AddValue(0, new XmlRpcValue(channelName));
			prms.AddValue(1, new XmlRpcValue("Stop"));

			return rpcClient.execute("execute_action", -1.0, prms);
        }

        public bool StartList()
        {
			XmlRpcValue prms = new XmlRpcValue();
			return rpcClient.execute("start_list", -1.0, prms);
        }

        public bool StopList()
        {
			XmlRpcValue prms = new XmlRpcValue();
			return rpcClient.execute("stop_list", -1.0, prms);
        }

        public bool Skip()
        {
			XmlRpcValue prms = new XmlRpcValue();
			return rpcClient.execute("skip", -1.0, prms);
        }

        public bool Jump(int pos)
        {
			XmlRpcValue prms = new XmlRpcValue();
			prms.SetSize(1);
			prms.AddValue(0, pos);
			return rpcClient.execute("jump", -1.0, prms);
        }

        public int GetRunning()
        {
			XmlRpcValue prms = new XmlRpcValue();

			// Returns -1 when the call fails. Otherwise it returns the first id found in the
			// reply, or -1 if there is none.
			if (!rpcClient.execute("get_running", -1.0, prms))
				return -1;

			var xmlReader = new SkylarkXmlReader(rpcClient.getXml());
			return xmlReader.GetRunningItemPos();
        }

		public List<KeyValuePair<int, string>> GetPlayListItemsPos()
        {
			XmlRpcValue prms = new XmlRpcValue();

			// A failed call yields an empty list rather than null, so callers can enumerate the
			// result directly.
			if (!rpcClient.execute("get_list", -1.0, prms))
				return new List<KeyValuePair<int, string>>();
			
			var xmlReader = new SkylarkXmlReader(rpcClient.getXml());
			// Only the top-level member named "static" is read.
			return xmlReader.GetPlayListItemsPos("static");
        }

        public bool AddItem(int position, string itemName)
        {
			XmlRpcValue prms = new XmlRpcValue();
			prms.SetSize(2);
			prms.AddValue(0, position);

			XmlRpcValue itemMem = new XmlRpcValue();
			// The uri carries the item name. The remaining fields are constants that are the same
			// for every added item.
			itemMem.AddParam("uri", itemName);
			itemMem.AddParam("start_type", 1);
			itemMem.AddParam("in_point", 0);
			itemMem.AddParam("out_point", 0);
			itemMem.AddParam("duration", 0);
			itemMem.AddParam("tape_type", 16);
			
			prms.AddValue(1, itemMem);
			
			return rpcClient.execute("add_item", -1.0, prms);
        }

        public bool DeleteItem(int position)
        {
			XmlRpcValue prms = new XmlRpcValue();
			prms.SetSize(1);
			prms.AddValue(0, position);
			return rpcClient.execute("del_item", -1.0, prms);
        }

        public bool IsRunning()
        {
			XmlRpcValue prms = new XmlRpcValue();

			if (!rpcClient.execute("is_list_running", -1.0, prms))
				return false;

            XmlRpcValue result = rpcClient.getResult();
			// Returns true only when the call succeeded and the result reads as integer 1. A null
			// result or any other value gives false.
			return result != null && result.GetResultAsInt() == 1;
        }

        public bool PlaySetClip(string clipName)
        {
			XmlRpcValue prms = new XmlRpcValue();
			prms.SetSize(1);
			prms.AddValue(0, new XmlRpcValue(clipName));
			
			return rpcClient.execute("play_set_clip", -1.0, prms);
        }

		/// <summary>
		/// Sets the "cut" transition with the given duration and no delay argument.
		/// </summary>
		public bool ObjectSetTransition(int duration)
		{
			XmlRpcValue prms = new XmlRpcValue();
			prms.SetSize(3);
			prms.AddValue(0, new XmlRpcValue("object_set_transition"));
			prms.AddValue(1, new XmlRpcValue("cut"));
			prms.AddValue(2, new XmlRpcValue(duration));

			return rpcClient.execute("graphics_action", -1.0, prms);
		}

		/// <summary>
		/// The graphics_action arguments are action name, delay, the transition name "cut", then
		/// transition duration. ObjectHide and ObjectToggle use the same layout.
		/// </summary>
		public bool ObjectShow(int delay, int transitionDuration)
		{
			XmlRpcValue prms = new XmlRpcValue();
			prms.SetSize(4);
			prms.AddValue(0, new XmlRpcValue("object_show"));
			prms.AddValue(1, new XmlRpcValue(delay));
			prms.AddValue(2, new XmlRpcValue("cut"));
			prms.AddValue(3, new XmlRpcValue(transitionDuration));

			return rpcClient.execute("graphics_action", -1.0, prms);
		}

		public bool ObjectHide(int delay, int transitionDuration)
		{
			XmlRpcValue prms = new XmlRpcValue();
			prms.SetSize(4);
			prms.AddValue(0, new XmlRpcValue("object_hide"));
			prms.AddValue(1, new XmlRpcValue(delay));
			prms.AddValue(2, new XmlRpcValue("cut"));
			prms.AddValue(3, new XmlRpcValue(transitionDuration));

			return rpcClient.execute("graphics_action", -1.0, prms);
		}

        public bool AppendText(string feedName, string text)
        {
			XmlRpcValue prms = new XmlRpcValue();
			prms.SetSize(5);
			// The last two flags are sent as the strings "false" and "true", not as booleans.
			prms.AddValue(0, new XmlRpcValue("txt_append"));
			prms.AddValue(1, new XmlRpcValue(feedName));
			prms.AddValue(2, new XmlRpcValue(text));
			prms.AddValue(3, new XmlRpcValue("false"));
			prms.AddValue(4, new XmlRpcValue("true"));

			rpcClient.execute("graphics_action", -1.0, prms);
			rpcClient.getXml();

			return true;
        }

        public bool BreakText()
        {
			XmlRpcValue prms = new XmlRpcValue();
			prms.SetSize(1);
			prms.AddValue(0, new XmlRpcValue("txt_break"));

			return rpcClient.execute("graphics_action", -1.0, prms);
        }

        public bool ObjectToggle(int delay, int transitionDuration)
        {
			XmlRpcValue prms = new XmlRpcValue();
			prms.SetSize(4);
			prms.AddValue(0, new XmlRpcValue("object_toggle"));
			prms.AddValue(1, new XmlRpcValue(delay));
			prms.AddValue(2, new XmlRpcValue("cut"));
			prms.AddValue(3, new XmlRpcValue(transitionDuration));

			return rpcClient.execute("graphics_action", -1.0, prms);
        }

        public bool ObjectRaise()
        {
			XmlRpcValue prms = new XmlRpcValue();
			prms.SetSize(1);
			prms.AddValue(0, new XmlRpcValue("object_raise"));

			return rpcClient.execute("graphics_action", -1.0, prms);
        }

        private class SkylarkXmlReader
        {
			/// <summary>
			/// A null XmlResolver stops the load from resolving external resources referenced in
			/// the reply.
			/// </summary>
			XmlDocument xmlDoc = new XmlDocument { XmlResolver = null };
            public SkylarkXmlReader(string xml)
            {
                // A parse failure is swallowed and leaves the document empty, so later queries
                // find no nodes. GetRunningItemPos then returns -1 and GetPlayListItemsPos an
                // empty list.
                try{xmlDoc.LoadXml(xml);}
                catch {}
            }

            public int GetRunningItemPos()
            {
				// //member selects member elements at any depth, and each one is searched again
				// together with its nested members.
				return GetActiveItemPos(xmlDoc.SelectNodes("//member"));
            }

			/// <summary>
			/// Searches depth-first. A member named id returns its i4 value. Any other member has
			/// its direct member children searched recursively. An id with empty i4 text is
			/// skipped, and -1 means nothing was found in this subtree.
			/// </summary>
			private int GetActiveItemPos(XmlNodeList membersList)
			{
				foreach (XmlNode member in membersList)
				{
					var nameNode = member.SelectSingleNode("name");
					if (nameNode.InnerText == "id")
					{
						var valueNode = member.SelectSingleNode("value/i4");
						if (string.IsNullOrEmpty(valueNode.InnerText))
							continue;
						int id = System.Convert.ToInt32(valueNode.InnerText);
						return id;
					}

					int pos = GetActiveItemPos(member.SelectNodes("member"));
					if (pos > -1)
					{
						return pos;
					}
				}
				return -1;
			}

			public List<KeyValuePair<int, string>> GetPlayListItemsPos(string itemName)
			{
				var result = new List<KeyValuePair<int, string>>();
				// The path is relative to the document node, so it matches only when the root
				// element is <value> holding a struct.
				var membersList = xmlDoc.SelectNodes("value/struct/member");
				if (membersList == null)
					return result;

				foreach (XmlNode member in membersList)
				{
					var nameNode = member.SelectSingleNode("name");
					// A member without a name ends the whole scan and returns what has been
					// gathered so far.
					if (nameNode == null)
						return result;
					if (nameNode.InnerText != itemName)
					{
						continue;
					}
					result.AddRange(GetPlayListItemsPos(member));
				}
				return result;
			}

			/// <summary>
			/// Walks every child of begNode. A member named id or cur_id yields one (id, title)
			/// pair, with the title taken from a sibling inf member. Every other child is descended
			/// into, whether or not it is a member. Example: a struct holding id = 3 and an inf
			/// whose title is "Intro" yields (3, "Intro"). If the struct held both id and cur_id,
			/// it would yield two pairs with the same title.
			/// </summary>
			private List<KeyValuePair<int, string>> GetPlayListItemsPos(XmlNode begNode)
			{
				var result = new List<KeyValuePair<int, string>>();
				if (begNode == null)
					return result;

				foreach (XmlNode member in begNode.ChildNodes)
				{
					if (member.Name == "member")
					{
						var nameNode = member.SelectSingleNode("name");
						if (nameNode == null) 
							continue;
						if (nameNode.InnerText == "id" || nameNode.InnerText == "cur_id")
						{
							var valueNode = member.SelectSingleNode("value/i4");
							// An item whose i4 text is empty produces no pair and is not descended
							// into.
							if (string.IsNullOrEmpty(valueNode.InnerText))
								continue;
							int id = System.Convert.ToInt32(valueNode.InnerText);

							string title = GetMemberTitle(begNode.ChildNodes);

							result.Add(new KeyValuePair<int, string>(id, title));
							continue;
						}
					}

					result.AddRange(GetPlayListItemsPos(member));
				}
				return result;
			}

			/// <summary>
			/// Returns the value text of the first title member found inside an inf member's
			/// struct, or an empty string when there is none.
			/// </summary>
			private string GetMemberTitle(XmlNodeList nodeList)
			{
				foreach (XmlNode member in nodeList)
				{
					if (member.Name != "member")
						continue;

					var nameNode = member.SelectSingleNode("name");
					if (nameNode == null)
						continue;

					if (nameNode.InnerText == "inf")
					{
						var titleList = member.SelectNodes("value/struct/member");
						foreach (XmlNode infMember in titleList)
						{
							var infNameNode = infMember.SelectSingleNode("name");
							if (infNameNode == null)
								continue;

							if (infNameNode.InnerText == "title")
							{
								var titleNode = infMember.SelectSingleNode("value");
								if (titleNode != null)
								{
									return titleNode.InnerText;
								}
							}
						}
					}
				}
				return string.Empty;
			}
        }
    }
}
