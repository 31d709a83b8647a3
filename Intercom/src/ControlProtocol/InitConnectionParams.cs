/*
 * Holds a connection's message timeout, retry and segment-size settings, which a property editor
 * can change and which serialize as a data contract. Two small value types used while sending sit
 * beside it. ConectionStatistic is a set of traffic counters. OutgoingMsg pairs a whole message
 * with the piece of it now in flight, so the sender can tell when the last piece has gone.
 */
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using CommonAttributes.PropertyEditor;
using TORBEVIA.Core;
using Intercom.Common.Properties;
using UDPHelper;



namespace Intercom.ControlProtocol
{
  [DataContract(Namespace = "http://vendor.example")]
  [Tab("ClientParam", typeof (PropertyResources), Order = 1)]
  [GroupForTab("InitConnectionParams", typeof (PropertyResources), "ClientParam")]
  public class InitConnectionParams
  {
    public const string CONNECTION_KEY = "InitConnectionParams";
    [DataMember] public long MsgTimeout = 100;
    [DataMember] public int MsgRetries = 5;
    [DataMember] public int MsgSegmentSize = 1300;



    /// <summary>
    /// Each property reads and writes its public field directly, with no range check, so the editor
    /// and the serialized data share one value.
    /// </summary>
    [PropertyItem("MsgTimeout", typeof (PropertyResources))]
    [GroupForItem("InitConnectionParams")]
    public long MsgTimeoutProp
    {
      get { return MsgTimeout; }
      set { MsgTimeout = value; }
    }

    [PropertyItem("MsgRetries", typeof (PropertyResources))]
    [GroupForItem("InitConnectionParams")]
    public int MsgRetriesProp
    {
      get { return MsgRetries; }
      set { MsgRetries = value; }
    }


    [PropertyItem("MsgSegmentSize", typeof (PropertyResources))]
    [GroupForItem("InitConnectionParams")]
    public int MsgSegmentSizeProp
    {
      get { return MsgSegmentSize; }
      set { MsgSegmentSize = value; }
    }

  }

  #region ENUMS AND STRUCTS

  public struct ConectionStatistic
  {
    public long MsgSent;
    public long MsgReceived;
    public long RepeatMsgSent;
    public long RepeatAckSent;
    public long DupMsgReceived;
    public long DupAckReceived;
    public long MaxAckMs;


    public override string ToString()
    {
      return string.Format(
        "MsgSent={0}, MsgReceived={1}, RepeatMsgSent={2}, RepeatAckSent={3}, DupMsgReceived={4}, DupAckReceived={5}, MaxAckMs={6}",
        MsgSent, MsgReceived, RepeatMsgSent, RepeatAckSent, DupMsgReceived, DupAckReceived, MaxAckMs);
    }
  }

  #endregion

  /// <summary>
  /// IsLastInSequence reads MsgPart either as the very object held in MsgComplete or as a MsgAtt
  /// segment of it.
  /// </summary>
  struct OutgoingMsg
  {
    public Msg MsgComplete;
    public Msg MsgPart;


    public OutgoingMsg(Msg msg_complete, Msg msg_part)
    {
      MsgComplete = msg_complete;
      MsgPart = msg_part;
    }

    public bool IsValid()
    {
      return (MsgPart != null) && (MsgComplete != null);
    }

    public void Clear()
    {
      MsgComplete = null;
      MsgPart = null;
    }

    /// <summary>
    /// Requires IsValid. A message sent whole is last if it declares no attachment or already
    /// carries its bytes. A segment is last when its zero-based SegmentNumber reaches TotalSegments
    /// - 1, so with 4 segments it is segment 3.
    /// </summary>
    public bool IsLastInSequence()
    {
      if (ReferenceEquals(MsgComplete, MsgPart))
      {
        if (MsgComplete.AttachmentSize == 0)
          return true;

        if (MsgComplete.Attachment != null)
          return true;
      }
      else
      {
        var attach_part = (MsgPart as MsgAtt);
        if ((attach_part.SegmentNumber == (attach_part.TotalSegments - 1)))
          return true;
      }

      return false;
    }
  }
}
