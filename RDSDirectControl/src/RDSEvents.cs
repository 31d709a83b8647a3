/*
 * Builds and fires outgoing RDS control events through the Solrovan EventManager, with one nested
 * static class per event type. Each Send creates an event, sets Sender and Type, stores any
 * arguments under fixed string keys through IValueContainer, and then fires it. Only RDSPing sets
 * a Receiver; the other Send methods leave it unset. DirectOwnerInfo and RDSPong have no Send
 * method and only expose their type and key constants.
 */
using System;

using Solrovan;
using Solrovan.Events;

namespace RDSDirectControl
{
	internal static class RDSEvents
	{

		public static class RDSPing
		{
			/// <summary>
			/// Only this event sets Receiver, which addresses the ping to dest.
			/// </summary>
			private const string Type = "RDS_HOST_PING";

			public static void Send(string sender, string dest)
			{
				IEvent send = EventManager.CreateFentetorEvent();
				send.Sender = sender;
				send.Receiver = dest;
				send.Type = Type;

				EventManager.FireEvent(send);
			}
		}


		public static class PS
		{
			private const string Type = "RDS_STR";

			private const string ArgTxt = "TXT";
			/// <summary>
			/// PS carries its duration under LEN, while RT uses DUR, so the duration key is not
			/// shared between the two types.
			/// </summary>
			private const string ArgDur = "LEN";
			private const string ArgCount = "COUNT";

			public static void Send(string sender, string text, int duration, int count)
			{
				IEvent send = EventManager.CreateFentetorEvent();
				send.Sender = sender;
				send.Type = Type;

				((IValueContainer)send).SetValue(ArgTxt, text);
				((IValueContainer)send).SetValue(ArgDur, duration);
				((IValueContainer)send).SetValue(ArgCount, count);

				EventManager.FireEvent(send);
			}
		}


		public static class RT
		{
			private const string Type = "RDS_RT";

			private const string ArgTxt = "TXT";
			private const string ArgDur = "DUR";

			public static void Send(string sender, string text, int duration)
			{
				IEvent send = EventManager.CreateFentetorEvent();
				send.Sender = sender;
				send.Type = Type;

				((IValueContainer)send).SetValue(ArgTxt, text);
				((IValueContainer)send).SetValue(ArgDur, duration);

				EventManager.FireEvent(send);
			}
		}


		public static class ClearAll
		{
			private const string Type = "RDS_CLEAR_ALL";

			public static void Send(string sender)
			{
				IEvent send = EventManager.CreateFentetorEvent();
				send.Sender = sender;
				send.Type = Type;

				EventManager.FireEvent(send);
			}
		}


		public static class ClearPS
		{
			private const string Type = "RDS_CLEAR_PS";

			public static void Send(string sender)
			{
				IEvent send = EventManager.CreateFentetorEvent();
				send.Sender = sender;
				send.Type = Type;

				EventManager.FireEvent(send);
			}
		}


		public static class ClearRT
		{
			private const string Type = "RDS_CLEAR_RT";

			public static void Send(string sender)
			{
				IEvent send = EventManager.CreateFentetorEvent();
				send.Sender = sender;
				send.Type = Type;

				EventManager.FireEvent(send);
			}
		}


		public static class SetDirectOwner
		{
			private const string Type = "RDS_SET_DIRECTOWNER";

			private const string ArgHost = "HOST_NAME";
			private const string ArgSender = "SENDER_NAME";

			/// <summary>
			/// owner_sender serves both as the event's sender and as the SENDER_NAME argument.
			/// </summary>
			public static void Send(string owner_host, string owner_sender)
			{
				IEvent send = EventManager.CreateFentetorEvent();
				send.Sender = owner_sender;
				send.Type = Type;

				((IValueContainer)send).SetValue(ArgHost, owner_host);
				((IValueContainer)send).SetValue(ArgSender, owner_sender);

				EventManager.FireEvent(send);
			}

			/// <summary>
			/// Reuses the set type with both arguments emptied, and takes the event sender as its
			/// own parameter.
			/// </summary>
			public static void SendReset(string sender)
			{
				IEvent send = EventManager.CreateFentetorEvent();
				send.Sender = sender;
				send.Type = Type;

				((IValueContainer)send).SetValue(ArgHost, "");
				((IValueContainer)send).SetValue(ArgSender, "");

				EventManager.FireEvent(send);
			}
		}


		public static class GetDirectOwner
		{
			private const string Type = "RDS_GET_DIRECTOWNER";

			public static void Send(string sender)
			{
				IEvent send = EventManager.CreateFentetorEvent();
				send.Sender = sender;
				send.Type = Type;

				EventManager.FireEvent(send);
			}
		}


		public static class DirectOwnerInfo
		{
			/// <summary>
			/// Constants only, with no Send method: they give the type and keys of owner-info
			/// events.
			/// </summary>
			public const string Type = "RDS_INFO_DIRECTOWNER";

			public const string ArgHost = "HOST_NAME";
			public const string ArgSender = "SENDER_NAME";
		}

		public static class RDSPong
		{
			/// <summary>
			/// Like DirectOwnerInfo, these are constants only; its HOST_NAME key matches the one
			/// used by HostEvents and SetDirectOwner.
			/// </summary>
			public const string Type = "RDS_HOST_PONG";

			public const string ArgHost = "HOST_NAME";
		}
	}
}
