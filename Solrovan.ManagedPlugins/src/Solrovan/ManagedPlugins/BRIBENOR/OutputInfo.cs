/*
 * Reads one output node of a commutation event into a flat record and picks its display colors.
 * OutInfoStruct reads each field by key and fills gaps: the display name falls back to the id, the
 * source name to "OFF" or "RTPN:n", and the source user name to the source name. IndicatorChInfo
 * wraps that record. Its colors are shared statics that the dispatcher's configuration may
 * overwrite, and abnormal state wins over reserve, which wins over normal.
 */
using System;

using D3API.Common;

namespace Solrovan.ManagedPlugins.BRIBENOR
{
	public struct OutInfoStruct
	{
		public string Id;//comm name 
		public string Name;
		public string SrcName;
		public string SrcUserName;
		public uint SrcRtpn;
		public string Mtr;
		public bool Reserve;
		public string ModeCommutation;
		public string ModeReserve;
		public string NodeIp;
		public uint NodeOut;
		public string Abnormal;

		public OutInfoStruct(IValueContainer node)
		{
			Id = Convert.ToString(node.GetValue("Name"));

			Name = Convert.ToString(node.GetValue("UserName"));
			if (string.IsNullOrEmpty(Name))
				Name = Id;

			SrcName = Convert.ToString(node.GetValue("SrcName"));
			SrcUserName = Convert.ToString(node.GetValue("SrcUserName"));

			// A missing key parses as "0", but uint.Parse throws on non-numeric or negative text.
			// Example: SrcRtpn 5 with no SrcName gives "RTPN:5".
			SrcRtpn = uint.Parse((node.GetValue("SrcRtpn") ?? "0").ToString());
			if (string.IsNullOrEmpty(SrcName))
			{
				if (SrcRtpn == 0)
					SrcName = "OFF";
				else
					SrcName = "RTPN:" + SrcRtpn.ToString();
			}

			if (string.IsNullOrEmpty(SrcUserName))
				SrcUserName = SrcName;

			// Only the exact text "RES" marks the output as reserve.
			Reserve = Convert.ToString(node.GetValue("Reserve")) == "RES";
			Mtr = Convert.ToString(node.GetValue("mtr_id") ?? "");
			ModeCommutation = Convert.ToString(node.GetValue("SwitchMode") ?? "PRG");
			ModeReserve = Convert.ToString(node.GetValue("ReserveMode") ?? "PRG");
			NodeIp = Convert.ToString(node.GetValue("NodeIp") ?? "1.1.1.1");
			NodeOut = uint.Parse((node.GetValue("NodeOut") ?? "0").ToString());
			Abnormal = Convert.ToString(node.GetValue("Abnormal") ?? "");

			//preprocessing of abnormal state. it is never empty. it's normal if it's all spaces!!!
			Abnormal = Abnormal.Replace('\n', ' ');//rimside newline char
			Abnormal = Abnormal.Replace('\r', ' ');//rimside return char
			Abnormal = Abnormal.Trim();
		}

		public bool IsAbnormal { get { return !string.IsNullOrEmpty(Abnormal); } }
	}

	public class IndicatorChInfo
	{
		public OutInfoStruct State;

		//some colors
		public static string NormalBk = "null";
		public static string ReserveBk = "0xFF0000";
		public static string AbnormalBk = "0xFF0000";
		public static string NormalText = "0xFFFFFF";
		public static string ReserveText = "0x0";
		public static string AbnormalText = "0xFFFFFF";

		public IndicatorChInfo(IValueContainer node)
		{
			State = new OutInfoStruct(node);
		}

		/// <summary>
		/// Abnormal is checked first, so an abnormal reserve output gets AbnormalBk.
		/// </summary>
		public string GetChannelBkColor()
		{
			if (State.IsAbnormal)
				return AbnormalBk;
			if (State.Reserve)
				return ReserveBk;
			return NormalBk;
		}

		public string GetChannelTextColor()
		{
			if (State.IsAbnormal)
				return AbnormalText;
			if (State.Reserve)
				return ReserveText;
			return NormalText;
		}
	}
}
