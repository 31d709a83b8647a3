// Stand-in for the router matrix server: the program that drives the audio routing matrix and
// answers 024's matrix protocol on the event bus ("matrix_request" in, "matrix_reply" and
// "matrix_notify" out, as 001's MatrixProtocolEvents names them). It is no device: it keeps the
// crosspoints and pin states, the items the panels store on it (presets, macros, templates,
// schedule modifiers, values, prelisten routes, the matrix configuration), builds and runs the
// switching schedule, and sends meter levels of the signals set on its pins.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using D3API.Common.ValueContainer;
using MatrixTypes;
using Solrovan;
using Solrovan.Events;

namespace MatrixServer
{
    /// <summary>
    /// An input or output of the matrix.
    /// </summary>
    public class Pin
    {
        public string Id;
        public string UserName;
        public InputType Type;
        public PinCaps Caps;
        public MatrixPinState State;
    }

    public class RouterMatrix : IEventEndPoint, IDisposable
    {
        /// <summary>Level of a pin without a signal (dBFS).</summary>
        public const double Silence = -100;

        static readonly DateTime FileTimeStart = new DateTime(1601, 1, 1);

        readonly object _lock = new object();
        readonly string _name;
        List<Pin> _pins;
        /// <summary>The inputs (and gains) connected to each output.</summary>
        readonly Dictionary<string, Dictionary<string, double>> _crosspoints = new Dictionary<string, Dictionary<string, double>>();
        /// <summary>The stored items of each kind ("preset", "macro", ...) by id, in the order stored.</summary>
        readonly Dictionary<string, Dictionary<string, IValueContainer>> _items = new Dictionary<string, Dictionary<string, IValueContainer>>();
        readonly Dictionary<string, double> _signals = new Dictionary<string, double>();
        readonly Dictionary<string, List<string>> _meterSubscribers = new Dictionary<string, List<string>>();
        readonly Dictionary<string, int> _executed = new Dictionary<string, int>();
        IValueContainer _settings;
        DateTime _scheduleFrom = DateTime.Today, _scheduleTo = DateTime.Today.AddDays(1);
        DateTime _lastRun = DateTime.Now;
        IEventServerConnection _connection;
        Timer _timer;

        public RouterMatrix(string name, IEnumerable<Pin> pins)
        {
            _name = name;
            _pins = pins.ToList();
            Working = true;
        }

        /// <summary>
        /// The matrix of a settings file: MATRIX NAME="...", with INPUT and OUTPUT elements (ID, NAME,
        /// CUE="true" for a prelisten output).
        /// </summary>
        public static RouterMatrix Load(string file)
        {
            XElement root = XElement.Load(file);
            var pins = root.Elements().Where(e => e.Name == "INPUT" || e.Name == "OUTPUT").Select(e => new Pin
            {
                Id = (string)e.Attribute("ID"),
                UserName = (string)e.Attribute("NAME") ?? (string)e.Attribute("ID"),
                Type = e.Name == "INPUT" ? InputType.Input : InputType.Output,
                Caps = PinCaps.capsHasLevelIndicator | PinCaps.capsHasAudioDetector
                       | ((bool?)e.Attribute("CUE") == true ? PinCaps.capsUsedAsCuePin : 0)
            });
            return new RouterMatrix((string)root.Attribute("NAME") ?? "RouterMatrix", pins);
        }

        /// <summary>Whether the matrix reports that it works (get_status, the config's Status).</summary>
        public bool Working { get; set; }

        public string EventEndPointName { get { return _name; } }

        /// <summary>
        /// Connects to the event bus; the meter levels and the schedule are worked on each 200 ms.
        /// </summary>
        public void Start()
        {
            _connection = EventManager.Connect(this, "MatrixServer_" + _name);
            _connection.Subscribe(MatrixProtocolEvents.MatrixRequestEvent, _name, null);
            _timer = new Timer(OnTimer, null, 200, 200);
        }

        public void Dispose()
        {
            if (_timer != null) _timer.Dispose();
            if (_connection != null)
            {
                _connection.UnSubscribe();
                _connection.Disconnect();
            }
            _timer = null;
            _connection = null;
        }

        /// <summary>The ids of the inputs connected to the output.</summary>
        public List<string> InputsOf(string output_id)
        {
            lock (_lock)
            {
                Dictionary<string, double> inputs;
                return _crosspoints.TryGetValue(output_id, out inputs) ? inputs.Keys.ToList() : new List<string>();
            }
        }

        public List<Pin> Pins
        {
            get { lock (_lock) return _pins.ToList(); }
        }

        /// <summary>The level of the signal that reaches an input (dBFS).</summary>
        public void SetSignal(string pin_id, double db)
        {
            lock (_lock) _signals[pin_id] = db;
        }

        /// <summary>
        /// The level of a pin: the signal of an input; on an output, the loudest input connected to
        /// it (with its gain), silence when it is muted or has none.
        /// </summary>
        public double LevelOf(string pin_id)
        {
            lock (_lock)
            {
                Pin pin = _pins.FirstOrDefault(p => p.Id == pin_id);
                if (pin == null || (pin.State & MatrixPinState.PinMuted) != 0)
                    return Silence;
                double signal;
                if (pin.Type == InputType.Input)
                    return _signals.TryGetValue(pin_id, out signal) ? signal : Silence;
                Dictionary<string, double> inputs;
                if (!_crosspoints.TryGetValue(pin_id, out inputs) || inputs.Count == 0)
                    return Silence;
                return inputs.Max(i => (_signals.TryGetValue(i.Key, out signal) ? signal : Silence) + i.Value);
            }
        }

        public bool OnAcceptEvent(IEvent evt) { return true; }

        public IEvent OnEvent(IEvent evt)
        {
            if (evt.Type != MatrixProtocolEvents.MatrixRequestEvent)
                return null;
            var notices = new List<IEvent>();
            IEvent reply;
            lock (_lock)
            {
                reply = NewEvent(MatrixProtocolEvents.MatrixReplyEvent, evt);
                reply.Receiver = evt.Sender;
                reply.SetValue(MatrixProtocolValue.RequestId, evt.GetValue(MatrixProtocolValue.RequestId));
                reply.SetValue("res", "ok");
                try
                {
                    Handle(evt, reply, notices);
                }
                catch (Exception ex)
                {
                    reply.SetValue("res", "error");
                    reply.SetValue("error", ex.Message);
                    reply.SetValue("error_id", 2);
                    notices.Clear();
                }
            }
            EventManager.FireEvent(reply);
            foreach (IEvent notice in notices)
                EventManager.FireEvent(notice);
            return null;
        }

        /// <summary>A request the matrix refuses (as any request it fails on); the reply carries its text.</summary>
        class MatrixException : Exception
        {
            public MatrixException(string message) : base(message) { }
        }

        #region Requests

        void Handle(IEvent request, IEvent reply, List<IEvent> notices)
        {
            string cmd = Convert.ToString(request.GetValue(MatrixProtocolValue.CommandId));
            switch (cmd)
            {
                case "get_status":
                    reply.SetValue("Status", Working ? 1 : 0);
                    break;
                case "get_config":
                    WriteConfig(reply);
                    break;
                case "set_connect":
                    foreach (IValueContainer args in Nodes(request, "mix_args"))
                        Connect(Str(args, "InputPinId"), Str(args, "OutputPinId"), (MixAction)VCLoader.Load(args, "Action", (int)MixAction.SetConn), VCLoader.Load(args, "CurrentGainLevel", 0.0));
                    notices.Add(MatrixChanged());
                    break;
                case "set_pin_state":
                    foreach (IValueContainer args in Nodes(request, "state_args"))
                        SetPinState(FindPin(Str(args, "Id")), (StateActionBits)VCLoader.Load(args, "ActionMask", 0));
                    notices.Add(MatrixChanged());
                    break;

                case "create_preset":
                case "update_preset":
                case "create_macro":
                case "update_macro":
                case "create_template":
                case "update_template":
                case "set_value":
                    notices.Add(DataChanged(Store(request, Kind(cmd)), null));
                    if (cmd.EndsWith("template"))
                        notices.Add(ScheduleChanged());
                    break;
                case "remove_presets":
                case "remove_macros":
                case "remove_templates":
                case "remove_value":
                    RemoveItems(request, Kind(cmd), notices);
                    break;
                case "get_presets_list":
                case "get_macros_list":
                case "get_templates":
                    foreach (IValueContainer item in Items(Kind(cmd)).Values)
                        Copy(item, reply.CreateNode(Kind(cmd), ""));
                    break;
                case "list_values":
                    string location = Str(request, "Id") + "\\";
                    foreach (KeyValuePair<string, IValueContainer> value in Items("value").Where(v => v.Key.StartsWith(location)))
                        Copy(value.Value, reply.CreateNode("value", ""));
                    break;
                case "exec_preset":
                    foreach (IValueContainer preset in Nodes(request, "preset"))
                        ExecutePreset(Str(preset, "Id"));
                    notices.Add(MatrixChanged());
                    break;
                case "exec_macro":
                    foreach (IValueContainer macro in Nodes(request, "macro"))
                        ExecuteMacro(Str(macro, "Id"));
                    notices.Add(MatrixChanged());
                    break;

                case "create_schedule_modifier":
                case "update_schedule_modifier":
                    Store(request, "schedule_modifier");
                    notices.Add(ScheduleChanged());
                    break;
                case "remove_schedule_modifier":
                    foreach (IValueContainer modifier in Nodes(request, "schedule_modifier"))
                        Items("schedule_modifier").Remove(Str(modifier, "Id"));
                    notices.Add(ScheduleChanged());
                    break;
                case "get_schedule":
                    IValueContainer interval = request.FindNode("schedule_interval");
                    _scheduleFrom = FromFileTime(VCLoader.Load(interval, "StartTime", 0L));
                    _scheduleTo = FromFileTime(VCLoader.Load(interval, "EndTime", 0L));
                    WriteSchedule(reply);
                    break;

                case "get_pfl":
                    notices.Add(PflChanged());
                    break;
                case "set_pfl":
                    foreach (IValueContainer pfl in Nodes(request, "pfl"))
                        SetPfl(Str(pfl, "SrcPinId"), Str(pfl, "DstPinId"));
                    notices.Add(PflChanged());
                    notices.Add(MatrixChanged());
                    break;

                case "get_settings":
                    if (_settings != null)
                        Copy(_settings, reply);
                    break;
                case "set_settings":
                    _settings = EventManager.CreateFentetorEvent();
                    foreach (IValueContainer node in request)
                        Copy(node, _settings.CreateNode(node.ContainerName, ""));
                    ConfigurePins();
                    IEvent settings = NewEvent(MatrixProtocolEvents.MatrixNotifyEvent, "matrix_data_changed");
                    Copy(_settings, settings);
                    settings.CreateNode("get_settings", "");
                    notices.Add(settings);
                    notices.Add(MatrixChanged());
                    break;

                case "subscribe_meters":
                    _meterSubscribers[request.Sender] = Nodes(request, "pin").Select(p => Str(p, "Id")).ToList();
                    break;

                default:
                    throw new MatrixException("Unknown command " + cmd);
            }
        }

        static string Kind(string cmd)
        {
            if (cmd.Contains("preset")) return "preset";
            if (cmd.Contains("macro")) return "macro";
            if (cmd.Contains("template")) return "template";
            return "value";
        }

        /// <summary>
        /// Removes the items named in the request; removing presets takes them out of the macros
        /// too (exclude_from_macros).
        /// </summary>
        void RemoveItems(IEvent request, string kind, List<IEvent> notices)
        {
            List<string> removed = Nodes(request, kind).Select(n => Str(n, "Id")).Where(id => Items(kind).Remove(id)).ToList();
            notices.Add(DataChanged(new List<IValueContainer>(), removed.Select(id => new KeyValuePair<string, string>(kind, id))));
            if (kind == "preset" && VCLoader.Load(request, "exclude_from_macros", 0) == 1)
            {
                var changed = new List<IValueContainer>();
                foreach (KeyValuePair<string, IValueContainer> macro in Items("macro").ToList())
                {
                    List<IValueContainer> kept = Nodes(macro.Value, "preset").Where(p => !removed.Contains(Str(p, "Id"))).ToList();
                    if (kept.Count == Nodes(macro.Value, "preset").Count())
                        continue;
                    IValueContainer copy = NewNode("macro");
                    foreach (string key in new[] { "Id", "UserName" })
                        copy.SetValue(key, macro.Value.GetValue(key));
                    foreach (IValueContainer preset in kept)
                        Copy(preset, copy.CreateNode("preset", ""));
                    Items("macro")[macro.Key] = copy;
                    changed.Add(copy);
                }
                if (changed.Count > 0)
                    notices.Add(DataChanged(changed, null));
            }
            if (kind == "template")
                notices.Add(ScheduleChanged());
        }

        #endregion

        #region Crosspoints and pins

        Pin FindPin(string id)
        {
            Pin pin = _pins.FirstOrDefault(p => p.Id == id);
            if (pin == null)
                throw new MatrixException("Unknown pin " + id);
            return pin;
        }

        /// <summary>
        /// Connects, adds, disconnects or changes the gain of an input on an output. A protected
        /// output is not changed.
        /// </summary>
        void Connect(string input_id, string output_id, MixAction action, double gain)
        {
            Pin output = FindPin(output_id);
            if (output.Type != InputType.Output)
                throw new MatrixException(output_id + " is no output");
            if ((output.State & MatrixPinState.PinProtected) != 0)
                throw new MatrixException(output_id + " is protected");
            if (!string.IsNullOrEmpty(input_id) && FindPin(input_id).Type != InputType.Input)
                throw new MatrixException(input_id + " is no input");

            Dictionary<string, double> inputs;
            if (!_crosspoints.TryGetValue(output_id, out inputs))
                _crosspoints[output_id] = inputs = new Dictionary<string, double>();
            switch (action)
            {
                case MixAction.RepConn:
                case MixAction.SetConn:
                    inputs.Clear();
                    if (!string.IsNullOrEmpty(input_id)) inputs[input_id] = gain;
                    break;
                case MixAction.AddConn:
                    if ((output.Caps & PinCaps.capsSingleConnOnly) != 0) inputs.Clear();
                    if (!string.IsNullOrEmpty(input_id)) inputs[input_id] = gain;
                    break;
                case MixAction.DelConn:
                    if (string.IsNullOrEmpty(input_id)) inputs.Clear();
                    else inputs.Remove(input_id);
                    break;
                case MixAction.ChgGain:
                    if (inputs.ContainsKey(input_id)) inputs[input_id] = gain;
                    break;
            }
        }

        void SetPinState(Pin pin, StateActionBits bits)
        {
            if ((bits & StateActionBits.actProtectOn) != 0) pin.State |= MatrixPinState.PinProtected;
            if ((bits & StateActionBits.actProtectOff) != 0) pin.State &= ~MatrixPinState.PinProtected;
            if ((bits & StateActionBits.actMuteOn) != 0) pin.State |= MatrixPinState.PinMuted;
            if ((bits & StateActionBits.actMuteOff) != 0) pin.State &= ~MatrixPinState.PinMuted;
            if ((bits & StateActionBits.actMetrOn) != 0) pin.State |= MatrixPinState.MeteringActive;
            if ((bits & StateActionBits.actMetrOff) != 0) pin.State &= ~MatrixPinState.MeteringActive;
        }

        /// <summary>
        /// Routes the source to the prelisten output; an empty source frees it.
        /// </summary>
        void SetPfl(string src_id, string dst_id)
        {
            Connect(src_id, dst_id, string.IsNullOrEmpty(src_id) ? MixAction.DelConn : MixAction.SetConn, 0);
            IValueContainer pfl = NewNode("pfl");
            pfl.SetValue("Id", dst_id);
            pfl.SetValue("SrcPinId", src_id ?? "");
            pfl.SetValue("DstPinId", dst_id);
            Items("pfl")[dst_id] = pfl;
        }

        void ExecutePreset(string id)
        {
            IValueContainer preset;
            if (!Items("preset").TryGetValue(id, out preset))
                throw new MatrixException("Unknown preset " + id);
            foreach (IValueContainer args in Nodes(preset, "mix_args"))
                Connect(Str(args, "InputPinId"), Str(args, "OutputPinId"), (MixAction)VCLoader.Load(args, "Action", (int)MixAction.SetConn), VCLoader.Load(args, "CurrentGainLevel", 0.0));
        }

        void ExecuteMacro(string id)
        {
            IValueContainer macro;
            if (!Items("macro").TryGetValue(id, out macro))
                throw new MatrixException("Unknown macro " + id);
            foreach (IValueContainer preset in Nodes(macro, "preset"))
                ExecutePreset(Str(preset, "Id"));
        }

        /// <summary>
        /// The pins of the stored matrix configuration (MatrixConfig\Devices\MatrixUnit: Inputs and
        /// Outputs, the pins of the virtual lines and input groups); connections of pins that are
        /// gone are dropped.
        /// </summary>
        void ConfigurePins()
        {
            IValueContainer config = _settings.FindNode("MatrixConfig");
            IValueContainer unit = config == null ? null : config.FindNode("Devices\\MatrixUnit");
            if (unit == null)
                return;
            var pins = new List<Pin>();
            foreach (string list in new[] { "Inputs", "Outputs" })
                foreach (IValueContainer pin in Nodes(unit.FindNode(list), "Pin"))
                    pins.Add(new Pin { Id = Str(pin, "MatrixId"), UserName = Str(pin, "Name"), Type = list == "Inputs" ? InputType.Input : InputType.Output,
                                       Caps = PinCaps.capsHasLevelIndicator | (VCLoader.Load(pin, "Cue", false) ? PinCaps.capsUsedAsCuePin : 0) });
            foreach (IValueContainer line in Nodes(config.FindNode("VirtualLines"), "Line"))
            {
                pins.Add(new Pin { Id = Str(line, "MatrixId") + VCLoader.Load(line, "SuffixIn", ".In"), UserName = Str(line, "Name"), Type = InputType.Input });
                pins.Add(new Pin { Id = Str(line, "MatrixId") + VCLoader.Load(line, "SuffixOut", ".Out"), UserName = Str(line, "Name"), Type = InputType.Output });
            }
            foreach (IValueContainer group in Nodes(config.FindNode("Automation"), "Group"))
            {
                pins.Add(new Pin { Id = Str(group, "MatrixId") + VCLoader.Load(group, "SuffixIn", ""), UserName = Str(group, "Name"), Type = InputType.Input });
                pins.Add(new Pin { Id = Str(group, "MatrixId") + VCLoader.Load(group, "SuffixOut", ".Group"), UserName = Str(group, "Name"), Type = InputType.Output });
            }
            foreach (Pin pin in pins)
            {
                Pin old = _pins.FirstOrDefault(p => p.Id == pin.Id && p.Type == pin.Type);
                if (old != null) pin.State = old.State;
            }
            _pins = pins;
            foreach (string output in _crosspoints.Keys.ToList())
            {
                if (!pins.Any(p => p.Id == output && p.Type == InputType.Output))
                    _crosspoints.Remove(output);
                else
                    foreach (string input in _crosspoints[output].Keys.ToList().Where(i => !pins.Any(p => p.Id == i && p.Type == InputType.Input)))
                        _crosspoints[output].Remove(input);
            }
        }

        /// <summary>The state and the pins, each output with the inputs connected to it.</summary>
        void WriteConfig(IValueContainer evt)
        {
            evt.SetValue("Status", Working ? 1 : 0);
            foreach (Pin pin in _pins)
            {
                IValueContainer node = evt.CreateNode("pin", "");
                node.SetValue("Id", pin.Id);
                node.SetValue("UserName", pin.UserName);
                node.SetValue("Type", (int)pin.Type);
                node.SetValue("NumChannels", 2);
                node.SetValue("DefCapsFlags", (int)pin.Caps);
                node.SetValue("StateFlags", (int)(pin.State | (LevelOf(pin.Id) > Silence ? MatrixPinState.SignalPresent : 0)));
                node.SetValue("OperationState", (int)AudioPinOpState.stateOnline);
                Dictionary<string, double> inputs;
                if (pin.Type == InputType.Output && _crosspoints.TryGetValue(pin.Id, out inputs))
                    foreach (KeyValuePair<string, double> input in inputs)
                    {
                        IValueContainer mix = node.CreateNode("mix", "");
                        mix.SetValue("AudioCrossId", input.Key);
                        mix.SetValue("CurrentGainLevel", input.Value);
                    }
            }
        }

        #endregion

        #region Schedule

        /// <summary>
        /// The switchings of the period: each action of each active template on the week days it
        /// runs, between its start and end dates; a schedule modifier of the template action on that
        /// day replaces it (or, without an action, disables it); a modifier of no template is a
        /// manual switching.
        /// </summary>
        List<IValueContainer> BuildSchedule(DateTime from, DateTime to)
        {
            var items = new List<IValueContainer>();
            var modifiers = Items("schedule_modifier").Values.ToList();
            foreach (IValueContainer template in Items("template").Values.Where(t => VCLoader.Load(t, "IsActive", false)))
            {
                DateTime start = FromFileTime(VCLoader.Load(template, "StartDate", 0L)).Date;
                long end_ticks = VCLoader.Load(template, "EndDate", 0L);
                int days = VCLoader.Load(template, "WeekDays", 0);
                for (DateTime day = from.Date; day < to; day = day.AddDays(1))
                {
                    if (day < start || (end_ticks != 0 && day > FromFileTime(end_ticks).Date) || (days & (1 << (((int)day.DayOfWeek + 6) % 7))) == 0)
                        continue;
                    foreach (IValueContainer action in Nodes(template, "action"))
                    {
                        string action_id = Str(action, "Id");
                        DateTime time = day + new TimeSpan(VCLoader.Load(action, "StartTime", 0L));
                        IValueContainer modifier = modifiers.FirstOrDefault(m => Str(m, "TemplateActionId") == action_id
                            && FromFileTime(VCLoader.Load(m, "StartTime", 0L)).Date == day);
                        if (modifier != null)
                            continue;
                        IValueContainer item = ScheduleItem(Str(template, "Id") + "_" + action_id + "_" + day.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                            time, 2, Str(template, "UserName"), Str(action, "Description"), action);
                        item.SetValue("TemplateId", Str(template, "Id"));
                        item.SetValue("TemplateActionId", action_id);
                        items.Add(item);
                    }
                }
            }
            foreach (IValueContainer modifier in modifiers)
            {
                DateTime time = FromFileTime(VCLoader.Load(modifier, "StartTime", 0L));
                if (time < from || time >= to)
                    continue;
                IValueContainer action = modifier.FindNode("action");
                int type = string.IsNullOrEmpty(Str(modifier, "TemplateActionId")) ? 1 : action == null ? 3 : 4;
                IValueContainer item = ScheduleItem(Str(modifier, "Id"), time, type, Str(modifier, "UserName"), Str(modifier, "Description"), action);
                item.SetValue("TemplateId", Str(modifier, "TemplateId"));
                item.SetValue("TemplateActionId", Str(modifier, "TemplateActionId"));
                item.SetValue("ModifierId", Str(modifier, "Id"));
                items.Add(item);
            }
            return items.OrderBy(i => VCLoader.Load(i, "StartTime", 0L)).ToList();
        }

        IValueContainer ScheduleItem(string id, DateTime time, int exec_type, string name, string description, IValueContainer action)
        {
            IValueContainer item = NewNode("schedule_item");
            item.SetValue("Id", id);
            item.SetValue("UserName", name);
            item.SetValue("Description", description);
            item.SetValue("StartTime", (time - FileTimeStart).Ticks);
            item.SetValue("ExecType", exec_type);
            int result;
            item.SetValue("ExecResult", _executed.TryGetValue(id, out result) ? result : 0);
            if (action != null)
                Copy(action, item.CreateNode("action", ""));
            return item;
        }

        void WriteSchedule(IValueContainer evt)
        {
            evt.SetValue("TimeFrom", (_scheduleFrom - FileTimeStart).Ticks);
            evt.SetValue("TimeTo", (_scheduleTo - FileTimeStart).Ticks);
            foreach (IValueContainer item in BuildSchedule(_scheduleFrom, _scheduleTo))
                Copy(item, evt.CreateNode("schedule_item", ""));
        }

        /// <summary>
        /// Runs the switchings whose time has come since the last run: a commutation, a preset or
        /// a macro; the result (succeeded 1, failed 2) is kept for the schedule.
        /// </summary>
        bool RunSchedule(DateTime now)
        {
            bool ran = false;
            foreach (IValueContainer item in BuildSchedule(_lastRun.Date, now.AddDays(1)))
            {
                DateTime time = FromFileTime(VCLoader.Load(item, "StartTime", 0L));
                string id = Str(item, "Id");
                IValueContainer action = item.FindNode("action");
                if (time <= _lastRun || time > now || action == null || _executed.ContainsKey(id))
                    continue;
                try
                {
                    IValueContainer commutation = action.FindNode("commutation_action");
                    IValueContainer preset = action.FindNode("preset_action");
                    IValueContainer macro = action.FindNode("macros_action");
                    if (commutation != null)
                        Connect(Str(commutation, "InputPinId"), Str(commutation, "OutputPinId"), (MixAction)VCLoader.Load(commutation, "Action", (int)MixAction.SetConn), 0);
                    else if (preset != null)
                        ExecutePreset(Str(preset, "PresetId"));
                    else if (macro != null)
                        ExecuteMacro(Str(macro, "MacrosId"));
                    _executed[id] = 1;
                }
                catch (MatrixException)
                {
                    _executed[id] = 2;
                }
                ran = true;
            }
            _lastRun = now;
            return ran;
        }

        #endregion

        #region Notices and meters

        IEvent MatrixChanged()
        {
            IEvent evt = NewEvent(MatrixProtocolEvents.MatrixNotifyEvent, MatrixProtocolCmd.MatrixChangedCmd);
            WriteConfig(evt);
            return evt;
        }

        /// <summary>The changed items, and each removed one as its id with Deleted.</summary>
        IEvent DataChanged(IEnumerable<IValueContainer> changed, IEnumerable<KeyValuePair<string, string>> removed)
        {
            IEvent evt = NewEvent(MatrixProtocolEvents.MatrixNotifyEvent, "matrix_data_changed");
            foreach (IValueContainer item in changed)
                Copy(item, evt.CreateNode(item.ContainerName, ""));
            foreach (KeyValuePair<string, string> item in removed ?? new KeyValuePair<string, string>[0])
            {
                IValueContainer node = evt.CreateNode(item.Key, "");
                node.SetValue("Id", item.Value);
                node.SetValue("Deleted", true);
            }
            return evt;
        }

        IEvent ScheduleChanged()
        {
            IEvent evt = NewEvent(MatrixProtocolEvents.MatrixNotifyEvent, "matrix_schedule_changed");
            WriteSchedule(evt);
            return evt;
        }

        IEvent PflChanged()
        {
            IEvent evt = NewEvent(MatrixProtocolEvents.MatrixNotifyEvent, "pfl_changed");
            foreach (IValueContainer pfl in Items("pfl").Values)
                Copy(pfl, evt.CreateNode("pfl", ""));
            return evt;
        }

        void OnTimer(object state)
        {
            var events = new List<IEvent>();
            lock (_lock)
            {
                if (RunSchedule(DateTime.Now))
                {
                    events.Add(MatrixChanged());
                    events.Add(ScheduleChanged());
                }
                foreach (KeyValuePair<string, List<string>> subscriber in _meterSubscribers)
                {
                    IEvent evt = EventManager.CreateFentetorEvent();
                    evt.Type = "MTR";
                    evt.Sender = _name;
                    evt.Receiver = subscriber.Key;
                    foreach (string pin in subscriber.Value.Where(p => _pins.Any(x => x.Id == p)))
                    {
                        double level = LevelOf(pin);
                        IValueContainer node = evt.CreateNode(pin, "");
                        node.SetValue("p0", level);
                        node.SetValue("p1", level);
                        node.SetValue("r0", level);
                        node.SetValue("r1", level);
                    }
                    events.Add(evt);
                }
            }
            foreach (IEvent evt in events)
                EventManager.FireEvent(evt);
        }

        #endregion

        #region Containers

        IEvent NewEvent(string type, IEvent request)
        {
            return NewEvent(type, Convert.ToString(request.GetValue(MatrixProtocolValue.CommandId)));
        }

        IEvent NewEvent(string type, string cmd)
        {
            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Type = type;
            evt.Sender = _name;
            evt.SetValue(MatrixProtocolValue.CommandId, cmd);
            return evt;
        }

        /// <summary>A free-standing node of the name, to keep an item in.</summary>
        static IValueContainer NewNode(string name)
        {
            return EventManager.CreateFentetorEvent().CreateNode(name, "");
        }

        Dictionary<string, IValueContainer> Items(string kind)
        {
            Dictionary<string, IValueContainer> items;
            if (!_items.TryGetValue(kind, out items))
                _items[kind] = items = new Dictionary<string, IValueContainer>();
            return items;
        }

        /// <summary>Keeps a copy of each node of the kind in the request, by its id.</summary>
        List<IValueContainer> Store(IEvent request, string kind)
        {
            var stored = new List<IValueContainer>();
            foreach (IValueContainer node in Nodes(request, kind))
            {
                IValueContainer copy = NewNode(kind);
                Copy(node, copy);
                string id = Str(node, "Id");
                if (string.IsNullOrEmpty(id))
                    copy.SetValue("Id", id = Guid.NewGuid().ToString());
                Items(kind)[id] = copy;
                stored.Add(copy);
            }
            return stored;
        }

        static IEnumerable<IValueContainer> Nodes(IValueContainer container, string name)
        {
            return container == null ? Enumerable.Empty<IValueContainer>() : container.Cast<IValueContainer>().Where(n => n.ContainerName == name).ToList();
        }

        static string Str(IValueContainer container, string key)
        {
            return VCLoader.Load(container, key, "");
        }

        static void Copy(IValueContainer from, IValueContainer to)
        {
            ValueContainerHelper.CopyContainer(from, to);
        }

        static DateTime FromFileTime(long ticks)
        {
            return new DateTime(ticks + FileTimeStart.Ticks);
        }

        #endregion
    }
}
