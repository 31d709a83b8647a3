/*
 * Defines the control messages and their wire format: a UTF-8 JSON header, one zero byte, then an
 * optional raw attachment. The JSON "msg" field names the type. Deserialize looks that name up in
 * a fixed table, or in a table the caller passes, and lets Json.NET fill the matching subclass. It
 * then copies the attachment from the bytes after the terminator. Every message takes its id from
 * one shared counter when it is constructed. tr_stat formats a device statistics record as text,
 * and MsgExtension splits button ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using TORBEVIA.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Intercom.ControlProtocol
{
  #region BASE MESSAGE
  /// <summary>
  /// OptIn means only members tagged JsonProperty enter the JSON; Attachment is untagged and
  /// travels as raw bytes after the header, with only its length in "att".
  /// </summary>
  [JsonObject(MemberSerialization.OptIn)]
  public class Msg
  {
    /// <summary>
    /// Maps the wire "msg" string to the class Deserialize creates; a name missing both here and
    /// from aux_msg_voc makes Deserialize throw ArgumentException.
    /// </summary>
    private static Dictionary<string, Type> _msgTypes = new Dictionary<string, Type>
      {
          {"ack", typeof(MsgAck)},
          {"attach", typeof(MsgAtt)},
          {"handshake", typeof(MsgHandshake)},
          {"init", typeof(MsgInit)},
          {"set_id", typeof(MsgSetId)},
          {"btn", typeof(MsgBtn)},
          {"screen", typeof(MsgScreen)},
          {"get_screen", typeof(MsgGetScreen)},
          {"led", typeof(MsgLed)},
          {"gpi", typeof(MsgGpi)},
          {"get_gpi", typeof(MsgGetGpi)},
          {"set_gpo", typeof(MsgSetGpo)},
          {"set_prop", typeof(MsgSetProp)},
          {"reset", typeof(MsgRestart)},
          {"get_stat", typeof(MsgGetStat)},
          {"stat", typeof(MsgStat)},
          {"update_device", typeof(MsgUpdateDevice)},
      };

    /// <summary>
    /// Interlocked.Increment returns the new value, so the first message gets id 2, and ids stay
    /// unique across threads until the counter wraps from Int32.MaxValue to Int32.MinValue.
    /// </summary>
    private static Int32 NextMsgId = 1;
    [JsonProperty("msg")]
    public readonly string MsgType;

    [JsonProperty("msg_id")]
    public readonly int MsgId;

    /// <summary>
    /// Declared attachment length in bytes; after Deserialize it holds the number of bytes that
    /// actually arrived, which can be fewer than declared.
    /// </summary>
    [JsonProperty("att")]
    public int AttachmentSize;
    public byte[] Attachment;


    /// <summary>
    /// Runs once, on first use of Msg, over every type in the table plus Msg itself; an exception
    /// thrown here becomes a TypeInitializationException and leaves Msg unusable.
    /// </summary>
    static Msg()
    {
      InitJsonSerialedTypes(_msgTypes.Values.Union(new[] { typeof(Msg) }));
    }


    /// <summary>
    /// Each type is round-tripped once, serialized to JSON and read back, before real traffic; a
    /// null sequence does nothing.
    /// </summary>
    public static void InitJsonSerialedTypes(IEnumerable<Type> types)
    {
      if (types == null)
        return;      

      foreach (var type in types)
      {
        // The instance is created without running any constructor or field initializer, so all its
        // fields are zero or null, and the shared id counter is not advanced.
        var data = FormatterServices.GetSafeUninitializedObject(type);
        string json = JsonConvert.SerializeObject(data);
        var jsonToParse = JObject.Parse(json);
        jsonToParse.ToObject(type);
      }
    }

    /// <summary>
    /// Every construction, including the parameterless ones Json.NET uses while deserializing,
    /// advances the shared id counter.
    /// </summary>
    public Msg(string msg_type)
    {
      MsgType = msg_type;
      MsgId = Interlocked.Increment(ref NextMsgId);
      AttachmentSize = 0;
      Attachment = null;
    }


    /// <summary>
    /// For a 20-byte JSON and a 5-byte attachment the buffer is 26 bytes: JSON at 0–19, the zero
    /// terminator at 20 and the attachment at 21–25. AttachmentSize is written into "att" exactly
    /// as set, with no check against Attachment.Length.
    /// </summary>
    public byte[] Serialize()
    {
      using (var dbg_l = new DbgLock(null, "Msg.Serialize"))
      {
        var json = JsonConvert.SerializeObject(this);
        var jsonbytes = Encoding.UTF8.GetBytes(json);

        // 1 - end byte after json
        var buff_size = jsonbytes.Length + 1;

        if (Attachment != null)
          buff_size += Attachment.Length;

        var buff = new byte[buff_size];

        // вставляем джисон
        jsonbytes.CopyTo(buff, 0);
        // конец джисона        
        buff[jsonbytes.Length] = 0;

        // вставляем бинарный аттачмент
        if (Attachment != null)
          Attachment.CopyTo(buff, jsonbytes.Length + 1);

        return buff;
      }
    }

    /// <summary>
    /// Reads the header up to the first zero byte, picks the class from "msg", then takes up to
    /// "att" bytes that follow the terminator. Malformed JSON throws from Json.NET, and a header
    /// with no "msg" key fails on the null token.
    /// </summary>
    public static Msg Deserialize(byte[] packet, int packet_length, Dictionary<string, Type> aux_msg_voc = null)
    {
      using (var dbg_l = new DbgLock(null, "Msg.Deserialize"))
      {
        // ищем 0 конец json'а
        var length = 0;

        // If no zero byte exists within packet_length, the whole packet is treated as JSON and no
        // attachment can follow.
        for (; (length < packet_length); length++)
        {
          if (packet[length] == 0)
            break;
        }

        // декодируем json и парсим его
        var str_json = Encoding.UTF8.GetString(packet, 0, length);
        var jobject = JObject.Parse(str_json);

        const string msg = "msg";

        var s_type = jobject[msg].ToString();

        Type t = null;

        // The built-in table is checked first, so an entry in aux_msg_voc cannot replace a
        // built-in name.
        if (!_msgTypes.TryGetValue(s_type, out t))
        {
          if (aux_msg_voc != null)
            aux_msg_voc.TryGetValue(s_type, out t);
        }

        if (t == null) throw new ArgumentException();

        // разбираем сообщение
        var message = (Msg)jobject.ToObject(t);

        // пытаемся вытащить int att
        const string att = "att";

        JToken vatt;
        if (jobject.TryGetValue(att, out vatt))
        {
          int attlength = vatt.ToObject<int>();
          // The buffer is allocated at the declared size, but AttachmentSize reports only the
          // bytes present. For example, with att 1000, packet_length 600 and a 99-byte JSON,
          // copying starts at 100 and moves 500 bytes. Attachment then holds 1000 bytes and
          // AttachmentSize is 500.
          if (attlength > 0)
          {
            message.Attachment = new byte[attlength];
            message.AttachmentSize = 0;

            // When length equals packet_length there was no terminator, so nothing is copied and
            // AttachmentSize stays 0 beside an allocated, all-zero array.
            if (length < packet_length)
            {
              var copyposition = length + 1;
              var reallength = (packet_length - copyposition);
              if (attlength > reallength)
                attlength = reallength;

              if (attlength > 0)
              {
                Buffer.BlockCopy(packet, copyposition, message.Attachment, 0, attlength);

                message.AttachmentSize = attlength;
              }
            }
          }
        }

        return message;
      }
    }

    public override string ToString()
    {
      // Subclasses append their own fields after this text, so their ToString output starts with
      // these base fields.
      var sb = StringBuilderCache.Acquire();

      sb.AppendFormat("MsgId: {0}, MsgType: {1}, AttachmentSize: {2}, ", MsgId, MsgType, AttachmentSize);
      if (Attachment == null)
        sb.Append("Attachment: null");
      else
        sb.AppendFormat("Attachment: allocated {0} bytes", Attachment.Length);

      return StringBuilderCache.GetStringAndRelease(sb);
    }

    /// <summary>
    /// MemberwiseClone keeps MsgId and every field. Without the flag, the clone shares the same
    /// Attachment array, so writing into it changes both messages.
    /// </summary>
    public Msg Clone(bool clone_attachment_flag)
    {
      var result = (Msg)MemberwiseClone();

      if (clone_attachment_flag && Attachment != null)
        result.Attachment = (byte[])Attachment.Clone();

      return result;
    }
  }

  /// <summary>
  /// One segment of a larger attachment. TotalSegments and a zero-based SegmentNumber place it in
  /// the sequence, and the segment's bytes are its own attachment.
  /// </summary>
  [JsonObject(MemberSerialization.OptIn)]
  public class MsgAtt : Msg
  {
    [JsonProperty("leader_id")]
    public readonly int LeaderId;

    [JsonProperty("seg_count")]
    public readonly int TotalSegments;

    [JsonProperty("seg_number")]
    public readonly int SegmentNumber;

    public MsgAtt()
      : base("attach")
    { }


    /// <summary>
    /// Keeps the given array rather than a copy; memory must not be null, since its Length sets
    /// AttachmentSize.
    /// </summary>
    public MsgAtt(int lead_id, byte[] memory, int tot_segs, int seg_no)
      : base("attach")
    {
      LeaderId = lead_id;
      TotalSegments = tot_segs;
      SegmentNumber = seg_no;
      AttachmentSize = memory.Length;
      Attachment = memory;
    }

    public override string ToString()
    {
      var sb = StringBuilderCache.Acquire();

      sb.Append(base.ToString());
      sb.AppendFormat(" LeaderId: {0}, SegmentNumber: {1}, TotalSegments: {2}",
                      LeaderId, SegmentNumber, TotalSegments);

      return StringBuilderCache.GetStringAndRelease(sb);
    }
  }

  /// <summary>
  /// Acknowledges the message whose MsgId is AckMsgId; the ack itself still takes a new id of its
  /// own.
  /// </summary>
  [JsonObject(MemberSerialization.OptIn)]
  public class MsgAck : Msg
  {
    [JsonProperty("ack_msg_id")]
    public readonly int AckMsgId;

    public MsgAck()
      : base("ack")
    { }

    public MsgAck(int ack_msg_id)
      : base("ack")
    {
      AckMsgId = ack_msg_id;
    }

    public override string ToString()
    {
      var sb = StringBuilderCache.Acquire();

      sb.Append(base.ToString());
      sb.AppendFormat(" AckMsgId: {0}", AckMsgId);

      return StringBuilderCache.GetStringAndRelease(sb);
    }
  }

  [JsonObject(MemberSerialization.OptIn)]
  public class MsgHandshake : Msg
  {
    [JsonProperty("unit_type")]
    public readonly String UnitType;

    [JsonProperty("unit_id")]
    public readonly string UnitId;

    [JsonProperty("workspace_id")]
    public readonly string WorkspaceId;

    /// <summary>
    /// The version fields and Port start at 1, and field initializers run in both constructors. A
    /// received handshake that lacks these keys therefore keeps 1.
    /// </summary>
    [JsonProperty("hardware")]
    public readonly int Hardware = 1;

    [JsonProperty("firmware")]
    public readonly int Firmware = 1;

    [JsonProperty("software")]
    public readonly int Software = 1;

    [JsonProperty("audio_protocol")]
    public readonly int AudioProtocol = 1;

    [JsonProperty("control_protocol")]
    public readonly int ControlProtocol = 1;

    [JsonProperty("port")]
    public readonly int Port = 1;


    public MsgHandshake()
      : base("handshake")
    { }


    /// <summary>
    /// The only constructor that sets the unit, workspace and port; the version fields keep their
    /// initial 1.
    /// </summary>
    public MsgHandshake(String unit_type, String unit_id, string workspace_id, int port)
      : base("handshake")
    {
      UnitType = unit_type;
      UnitId = unit_id;
      WorkspaceId = workspace_id;
      Port = port;
    }

    public override string ToString()
    {
      var sb = StringBuilderCache.Acquire();

      sb.Append(base.ToString());
      sb.AppendFormat(" UnitType: {0}; UnitId: {1}; WorkspaceId: {2}; Hardware: {3}; Firmware: {4}; Software: {5}; AudioProtocol: {6}; ControlProtocol: {7}; Port: {8}",
          UnitType, UnitId, WorkspaceId, Hardware, Firmware, Software, AudioProtocol, ControlProtocol, Port);

      return StringBuilderCache.GetStringAndRelease(sb);
    }
  }

  [JsonObject(MemberSerialization.OptIn)]
  public class MsgSetId : Msg
  {
    [JsonProperty("unit_id")]
    public readonly string UnitId;

    [JsonProperty("workspace_id")]
    public readonly string WorkspaceId;


    public MsgSetId()
      : base("set_id")
    { }


    public MsgSetId(String unit_id, string workspace_id)
      : base("set_id")
    {
      UnitId = unit_id;
      WorkspaceId = workspace_id;
    }

    public override string ToString()
    {
      var sb = StringBuilderCache.Acquire();

      sb.Append(base.ToString());
      sb.AppendFormat(" UnitId: {0}; WorkspaceId: {1}", UnitId, WorkspaceId);

      return StringBuilderCache.GetStringAndRelease(sb);
    }
  }

  [JsonObject(MemberSerialization.OptIn)]
  public class MsgInit : Msg
  {

    /// <summary>
    /// The JSON key is spelled rtp_queue_lenght, and renaming the attribute would change what goes
    /// on the wire.
    /// </summary>
    [JsonProperty("rtp_queue_lenght")]
    public readonly int RtpQueueLenght;


    [JsonProperty("packet_timeout")]
    public readonly int PacketTimeout;

    [JsonProperty("ssid")]
    public readonly int Ssid;

    [JsonProperty("ip_s1a")]
    public readonly string IpS1A;

    /// <summary>
    /// The three extra addresses start as empty strings, so they serialize as "" rather than null
    /// when the single-address constructor is used.
    /// </summary>
    [JsonProperty("ip_s1b")]
    public readonly string IpS1B = "";

    [JsonProperty("ip_s2a")]
    public readonly string IpS2A = "";

    [JsonProperty("ip_s2b")]
    public readonly string IpS2B = "";

    [JsonProperty("msg_timeout")]
    public readonly int MsgTimeout;

    [JsonProperty("msg_retry")]
    public readonly int MsgRetry;

    [JsonProperty("unit_id")]
    public readonly string UnitId;


    public MsgInit()
      : base("init")
    { }


    /// <summary>
    /// A null or empty unit_id leaves UnitId null, which Json.NET still writes as a "unit_id" key
    /// with a null value under its default settings.
    /// </summary>
    public MsgInit(int ssid, string ip_sia, int timeout, int retry, int rtp_queue_lenght, int packet_timeout, string unit_id = null)
      : base("init")
    {
      MsgTimeout = timeout;
      MsgRetry = retry;
      IpS1A = ip_sia;
      Ssid = ssid;

      RtpQueueLenght = rtp_queue_lenght;
      PacketTimeout = packet_timeout;

      if (!string.IsNullOrEmpty(unit_id))
        UnitId = unit_id;
    }

    /// <summary>
    /// Runs the single-address constructor first, then overwrites the three extra addresses, which
    /// may therefore end up null if null is passed.
    /// </summary>
    public MsgInit(int ssid, string ip_s1_a, string ip_s1_b, string ip_s2_a, string ip_s2_b, int timeout, int retry, int rtp_queue_length,
      int packet_timeout, string unit_id = null)
      : this(ssid, ip_s1_a, timeout, retry, rtp_queue_length, packet_timeout, unit_id)
    {
      IpS1B = ip_s1_b;
      IpS2A = ip_s2_a;
      IpS2B = ip_s2_b;
    }

    /// <summary>
    /// The text covers the addresses and message settings, but not RtpQueueLenght, PacketTimeout or
    /// UnitId.
    /// </summary>
    public override string ToString()
    {
      var sb = StringBuilderCache.Acquire();

      sb.Append(base.ToString());
      sb.AppendFormat(" Ssid: {0}; IpS1A: {1}; IpS1B: {2}; IpS2A: {3}; IpS2B: {4}; MsgTimeout: {5}; MsgRetry: {6};", Ssid, IpS1A, IpS1B, IpS2A, IpS2B,
        MsgTimeout, MsgRetry);

      return StringBuilderCache.GetStringAndRelease(sb);
    }
  }

  /// <summary>
  /// Action is one of the three constants below. MsgExtension.TryParseMsgBtn reads BtnId as three
  /// underscore-separated parts.
  /// </summary>
  [JsonObject(MemberSerialization.OptIn)]
  public class MsgBtn : Msg
  {
    public const string ActionClick = "click";
    public const string ActionPress = "press";
    public const string ActionRelease = "release";

    [JsonProperty("btn_id")]
    public readonly string BtnId;

    [JsonProperty("action")]
    public readonly string Action;

    public MsgBtn()
      : base("btn")
    {
    }

    public MsgBtn(string btn_id, string action)
      : base("btn")
    {
      BtnId = btn_id;
      Action = action;
    }

    public override string ToString()
    {
      var sb = StringBuilderCache.Acquire();

      sb.Append(base.ToString());
      sb.AppendFormat(" BtnId: {0}; Action: {1}", BtnId, Action);

      return StringBuilderCache.GetStringAndRelease(sb);
    }
  }

  [JsonObject(MemberSerialization.OptIn)]
  public class MsgGetScreen : Msg
  {
    [JsonProperty("screen_id")]
    public readonly string ScreenId;

    public MsgGetScreen()
      : base("get_screen")
    { }

    public MsgGetScreen(string screen_id)
      : base("get_screen")
    {
      ScreenId = screen_id;
    }

    public override string ToString()
    {
      var sb = StringBuilderCache.Acquire();

      sb.Append(base.ToString());
      sb.AppendFormat(" ScreenId: {0};", ScreenId);

      return StringBuilderCache.GetStringAndRelease(sb);
    }
  }

  [JsonObject(MemberSerialization.OptIn)]
  public class MsgScreen : Msg
  {
    public const string ScrListMenu = "scr_list_menu";

    [JsonProperty("screen_id")]
    public readonly string ScreenId;

    [JsonProperty("x")]
    public readonly int X;

    [JsonProperty("y")]
    public readonly int Y;

    [JsonProperty("w")]
    public readonly int Width;

    [JsonProperty("h")]
    public readonly int Height;

    public MsgScreen()
      : base("screen")
    { }

    /// <summary>
    /// The screen bytes become the attachment without a copy; screen must not be null, since its
    /// Length sets AttachmentSize.
    /// </summary>
    public MsgScreen(string screen_id, int x, int y, int w, int h, byte[] screen)
      : base("screen")
    {
      ScreenId = screen_id;
      X = x;
      Y = y;
      Width = w;
      Height = h;

      AttachmentSize = screen.Length;
      Attachment = screen;
    }

    public override string ToString()
    {
      var sb = StringBuilderCache.Acquire();

      sb.Append(base.ToString());
      sb.AppendFormat(" ScreenId: {0}; X: {1}; Y: {2}; Width: {3}; Height: {4}; AttachmentSize: {5}", ScreenId, X, Y, Width, Height, AttachmentSize);

      return StringBuilderCache.GetStringAndRelease(sb);
    }
  }

  [JsonObject(MemberSerialization.OptIn)]
  public class MsgGpi : Msg
  {
    [JsonProperty("gpi")]
    public readonly int Gpi;

    public MsgGpi()
      : base("gpi")
    { }

    public MsgGpi(int gpi)
      : base("gpi")
    {
      Gpi = gpi;
    }
  }

  [JsonObject(MemberSerialization.OptIn)]
  public class MsgGetGpi : Msg
  {
    public MsgGetGpi()
      : base("get_gpi")
    { }
  }

  [JsonObject(MemberSerialization.OptIn)]
  public class MsgSetGpo : Msg
  {
    [JsonProperty("gpo")]
    public readonly int Gpo;

    public MsgSetGpo()
      : base("set_gpo")
    { }

    public MsgSetGpo(int gpo)
      : base("set_gpo")
    {
      Gpo = gpo;
    }
  }

  [JsonObject(MemberSerialization.OptIn)]
  public class MsgLed : Msg
  {
    public const string Led1 = "led_1";
    public const string Led2 = "led_2";
    public const string Led3 = "led_3";

    [JsonProperty("led_id")]
    public readonly string LedId;

    [JsonProperty("color")]
    public readonly int Color;

    public MsgLed()
      : base("led")
    { }

    public MsgLed(string led_id, int color)
      : base("led")
    {
      LedId = led_id;
      Color = color;
    }

    /// <summary>
    /// The colours pack red in the low byte, green in the next and blue in the third, so yellow is
    /// red plus green: 0xff + 0xff00 = 0xffff.
    /// </summary>
    public static class LedColors
    {
      public const int Empty  = 0;
      public const int Red    = 0xff;
      public const int Green  = 0xff00;
      public const int Blue   = 0xff0000;
      public const int Yellow = 0xffff;
    }
  }

  [JsonObject(MemberSerialization.OptIn)]
  public class MsgSetProp : Msg
  {
    public const string OUTPUT_GAIN_PROPERTY_KEY = "output_gain";
    public const string INPUT_GAIN_PROPERTY_KEY = "input_gain";

    public const string DEVICE_MODE_PROPERTY_KEY = "device_mode";
    public const string OUT_MODE_PROPERTY_KEY = "input_select";
    public const string NOMINAL_LEVEL_PROPERTY_KEY = "nom_level";

    [JsonProperty("prop")]
    public readonly string Prop;

    [JsonProperty("type")]
    public readonly string TypeVal;

    [JsonProperty("value")]
    public readonly string Value;

    public MsgSetProp()
      : base("set_prop")
    { }


    /// <summary>
    /// Sends value.ToString() as text and the runtime type's short name as "type", so an int 5
    /// becomes value "5" with type "Int32"; value must not be null.
    /// </summary>
    public MsgSetProp(string key, object value)
      : this(key, value.ToString(), value.GetType().Name)
    { }

    public MsgSetProp(string key, string value, string type)
      : base("set_prop")
    {
      Prop = key;
      TypeVal = type;
      Value = value;
    }
  }

  [JsonObject(MemberSerialization.OptIn)]
  public class MsgRestart : Msg
  {
    public MsgRestart()
      : base("reset")
    { }
  }

  [JsonObject(MemberSerialization.OptIn)]
  public class MsgGetStat : Msg
  {
    public MsgGetStat()
      : base("get_stat")
    { }
  }

  [JsonObject(MemberSerialization.OptIn)]
  public class MsgStat : Msg
  {
    public MsgStat()
      : base("stat")
    { }
  }

  /// <summary>
  /// Field order and sizes lay out a statistics record. MarshalAs makes uart_int_rpt two inline
  /// elements when the struct is marshalled, and every field keeps its default except where
  /// CreateEmulStat sets it.
  /// </summary>
  public struct tr_stat
  {
    private uint overall_run_time;
    private uint last_reset_run_time;
    private int uart_oe;
    private int uart_pe;
    private int uart_fe;
    private int uart_bi;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.LPStr)]
    private int[] uart_int_rpt;
    private int uart_int_zero_len;
    private int uart_int_neg_len;

    private int rtp_drop;
    private int rtp_out_queue;
    private int rtp_reorder;
    private int rtp_repeat;
    private int rtp_read_empty;
    private int rtp_read_busy;

    private ushort wd_reset_count;
    private ushort user_reset_count;
    private ushort server_reset_count;

    private byte wd_task_failed;
    private byte wd_reset_source;

    private byte wd_last_reset_source;
    private byte wd_last_task_failed;
    private byte wd_last_os_error;
    private byte wd_last_ext_error;

    /// <summary>
    /// Builds sample data from the clock: the current hour and minute as the two run times and two
    /// repeat counters of 1. Every other counter is zero.
    /// </summary>
    public static tr_stat CreateEmulStat()
    {
      return new tr_stat
        {
          overall_run_time = (uint) DateTime.Now.Hour,
          last_reset_run_time = (uint) DateTime.Now.Minute,
          uart_int_rpt = new int[] { 1, 1 },
        };
    }

    /// <summary>
    /// A short Russian-language summary with only the run times and the three reset counters.
    /// </summary>
    public string ToUserString()
    {
      var sb = StringBuilderCache.Acquire();

      sb.AppendFormat("Общее время работы с момента включения питания (секунды): {0};\r\n", overall_run_time);
      sb.AppendFormat("Время работы с момента последней перезагрузки (секунды): {0};\r\n", last_reset_run_time);
      sb.AppendFormat("Число срабатываний WatchDog: {0};\r\n", wd_reset_count);
      sb.AppendFormat("Число перезапусков с лицевой панели: {0};\r\n", user_reset_count);
      sb.AppendFormat("Число перезапусков по команде от сервера: {0};\r\n", server_reset_count);

      return StringBuilderCache.GetStringAndRelease(sb);
    }

    /// <summary>
    /// Full Russian-language dump grouped into UART, RTP buffer and watchdog sections. The
    /// nested-counter line appears only when uart_int_rpt is not null, which holds for values from
    /// CreateEmulStat or marshalling and not for default(tr_stat).
    /// </summary>
    public override string ToString()
    {
      var sb = StringBuilderCache.Acquire();

      sb.AppendFormat("Общее время работы с момента включения питания (секунды): {0};\r\n", overall_run_time);
      sb.AppendFormat("Время работы с момента последней перезагрузки (секунды): {0};\r\n", last_reset_run_time);

      sb.AppendLine("Отладочная информация о работе UART");
      sb.AppendFormat("Overrun error: {0};\r\n", uart_oe);
      sb.AppendFormat("Parity error: {0};\r\n", uart_pe);
      sb.AppendFormat("Frame error: {0};\r\n", uart_fe);
      sb.AppendFormat("Break interrupt: {0};\r\n", uart_bi);
      if (uart_int_rpt != null)
      {
        sb.Append("Nested interrupt counters: ");
        foreach (var rpt in uart_int_rpt)
        {
          sb.AppendFormat("{0};", rpt);
        }
        sb.AppendFormat("{0};\r\n", uart_bi);
        sb.Append(";\r\n");
      }
      sb.AppendFormat("Interrupt with non-zero buffer & zero tx_len: {0};\r\n", uart_int_zero_len);
      sb.AppendFormat("Interrupt with negative tx_len: {0};\r\n", uart_int_neg_len);

      sb.AppendLine("RTP BUFFER");
      sb.AppendFormat("Число сброшенных (неактуальных) пакетов: {0};\r\n", rtp_drop);
      sb.AppendFormat("Число пакетов с номером вне очереди: {0};\r\n", rtp_out_queue);
      sb.AppendFormat("Число вынужденных перестановок пакетов в очереди: {0};\r\n", rtp_reorder);
      sb.AppendFormat("Число повторяющихся пакетов: {0};\r\n", rtp_repeat);
      sb.AppendFormat("Число обращений к пустому буферу: {0};\r\n", rtp_read_empty);
      sb.AppendFormat("Число обращений к не готовому буферу (полупустому): {0};\r\n", rtp_read_busy);

      sb.AppendLine("WATCHDOG & RESETS");
      sb.AppendFormat("Число срабатываний WatchDog: {0};\r\n", wd_reset_count);
      sb.AppendFormat("Число перезапусков с лицевой панели: {0};\r\n", user_reset_count);
      sb.AppendFormat("Число перезапусков по команде от сервера: {0};\r\n", server_reset_count);
      sb.AppendFormat("ID процесса, вызвавшего срабатывание WatchDog (обнуляется после перезагрузки): {0};\r\n", wd_task_failed);
      sb.AppendFormat("ID источника запроса на перезагрузку (обнуляется после перезагрузки): {0};\r\n", wd_reset_source);
      sb.AppendFormat("ID источника, вызвавшего последнюю перезагрузку: {0};\r\n", wd_last_reset_source);
      sb.AppendFormat("ID процесса, вызвавшего последнюю перезагрузку по WatchDog: {0};\r\n", wd_last_task_failed);
      sb.AppendFormat("ID ошибки ОС, вызвавшей последнюю перезагрузку по WatchDog: {0};\r\n", wd_last_os_error);
      sb.AppendFormat("ID необработанного исключения, вызвавшего последнюю перезагрузку по WatchDog: {0};\r\n", wd_last_ext_error);

      return StringBuilderCache.GetStringAndRelease(sb);
    }
  }
  #region UPDATE MESSAGES

  /// <summary>
  /// Unlike the other messages, it has no parameterless constructor and no JsonObject attribute of
  /// its own.
  /// </summary>
  public class MsgUpdateDevice : Msg
  {
    [JsonProperty("update_type")]
    public readonly String UpdateType;


    public MsgUpdateDevice(String update_type)
      : base("update_device")
    {
      UpdateType = update_type;
    }
  }

  #endregion
  #endregion

  public static class MsgExtension
  {
    const char UNDERLINE = '_';

    /// <summary>
    /// Behaves exactly like int.TryParse, so n_btn is 0 whenever it returns false.
    /// </summary>
    public static bool TryParseBtnNumber(string str_btn, out int n_btn)
    {
      if (!int.TryParse(str_btn, out n_btn))
        return false;

      return true;
    }

    /// <summary>
    /// BtnId must split into exactly three parts, so "btn_3_up" gives n_btn "3" and direction "up".
    /// Any other count returns false with both outputs empty, and the first part is never checked.
    /// </summary>
    public static bool TryParseMsgBtn(this MsgBtn btn, out string n_btn, out string direction)
    {
      n_btn = string.Empty;
      direction = string.Empty;

      //Формат btn_X_direction
      var split_result = btn.BtnId.Split(UNDERLINE);

      if (split_result.Length != 3)
        return false;

      n_btn = split_result[1];
      direction = split_result[2];

      return true;
    }
  }
}
