using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Solrovan;
using Solrovan.AirSchedule;
using Solrovan.ManCamSystem.CameraControl;
using Solrovan.ManCamSystem.CaptionManager;
using Solrovan.ManCamSystem.Detector;
using Solrovan.ManCamSystem.Objects;
using Solrovan.ManCamSystem.Objects.Driver;
using Solrovan.ManCamSystem.Objects.Driver.Panasonic;
using Solrovan.ManCamSystem.Objects.Driver.ViscaJvc;
using Solrovan.SolrovanMedia;
using StationHost;
using StudioDevices;
using Xunit;

namespace Station.Tests
{
    /// <summary>
    /// The studio's devices (stubs/StudioDevices) at the addresses of the sample settings: the
    /// cameras of the engine's schedule folder (engine.xml), the caption engines of station.cfg,
    /// at free ports that the settings are pointed at before the station reads them.
    /// </summary>
    static class Studio
    {
        static readonly object Lock = new object();
        static bool _started;

        public static ViscaCamera Visca { get; private set; }
        public static PanasonicCamera Panasonic { get; private set; }
        public static JvcCamera Jvc { get; private set; }
        public static MagicSoftCg Cg { get; private set; }
        public static Orad3DPlay Orad { get; private set; }
        public static Skylark Skylark { get; private set; }

        /// <summary>The config line of a plug-in of the sample configuration ("port" -> "15123").</summary>
        public static string Config(string id, string key)
        {
            PluginEntry entry = StationConfig.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", "station.cfg")).Plugins.Single(p => p.Id == id);
            return entry.Lines.Single(l => l[0] == key)[1];
        }

        /// <summary>
        /// Writes free ports into the sample settings of the test folder: the cameras' in engine.xml,
        /// the caption engines' and the camera service's in station.cfg, and the camera service's
        /// address in the scene manager's settings (settings.xml).
        /// </summary>
        public static void TakeFreePorts()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM");
            XDocument engine = XDocument.Load(Path.Combine(dir, "engine.xml"));
            foreach (XElement port in engine.Descendants("NODE").Where(n => (string)n.Attribute("NAME") == "video_device")
                .Elements("VALUE").Where(v => (string)v.Attribute("NAME") == "port"))
                port.Value = DevicesTests.FreePort().ToString();
            engine.Save(Path.Combine(dir, "engine.xml"));

            int service = DevicesTests.FreePort();
            var ports = new Dictionary<string, int>
            {
                { "PhysCameraControl port", service }, { "CameraControl device_driver_port", service },
                { "MagicSoftCG inpport", DevicesTests.FreePort() }, { "MagicSoftCG outport", DevicesTests.FreePort() },
                { "Orad3DPlay port", DevicesTests.FreePort() }, { "Skylark port", DevicesTests.FreePort() },
            };
            string plugin = null;
            string cfg = Path.Combine(dir, "station.cfg");
            File.WriteAllLines(cfg, File.ReadAllLines(cfg).Select(line =>
            {
                string[] words = line.Split(' ');
                int port;
                if (words[0] == "PLUGIN") plugin = words[1];
                else if (words[0] == "END") plugin = null;
                else if (plugin != null && ports.TryGetValue(plugin + " " + words[0], out port)) return words[0] + " " + port;
                return line;
            }).ToArray());

            XDocument settings = XDocument.Load(Path.Combine(dir, "settings.xml"));
            XElement address = settings.Descendants("NODE").Where(n => n.Elements("VALUE").Any(v => v.Value == "PhysCameraControlPlugin"))
                .Elements("VALUE").Single(v => (string)v.Attribute("NAME") == "Address");
            address.Value = "net.tcp://127.0.0.1:" + service + "/DeviceDriverService";
            settings.Save(Path.Combine(dir, "settings.xml"));
        }

        public static void Start()
        {
            lock (Lock)
            {
                if (_started) return;
                TestStation.Started.ToString();
                IScheduleFolder folder = ScheduleManager.GetScheduleFolders(true).Single(f => f.Name == Config("PhysCameraControl", "schedule_name"));
                List<VideoDevice> cameras = new Schedule(folder).VideoDevices;
                Func<CameraProtocolType, VideoDevice> camera = protocol => cameras.Single(c => c.ProtocolType == protocol);
                Visca = new ViscaCamera(int.Parse(camera(CameraProtocolType.Visca).Port), int.Parse(camera(CameraProtocolType.Visca).Id));
                Panasonic = new PanasonicCamera(int.Parse(camera(CameraProtocolType.Panasonic).Port));
                Jvc = new JvcCamera(int.Parse(camera(CameraProtocolType.ViscaJvc).Port));
                Cg = new MagicSoftCg(int.Parse(Config("MagicSoftCG", "inpport")), int.Parse(Config("MagicSoftCG", "outport")));
                Orad = new Orad3DPlay(int.Parse(Config("Orad3DPlay", "port")));
                Skylark = new Skylark(int.Parse(Config("Skylark", "port")));
                Visca.Start();
                Panasonic.Start();
                Jvc.Start();
                Cg.Start();
                Orad.Start();
                Skylark.Start();
                _started = true;
            }
        }
    }

    /// <summary>
    /// The studio's microphones as the engine's recording devices: each delivers a 1 kHz tone at the
    /// level the test sets, in stereo 16-bit buffers at 48 kHz. The engine stand-in has no recording
    /// devices; its other calls go to it.
    /// </summary>
    class StudioMicrophones : IDmManager
    {
        readonly IDmManager _engine;
        public readonly Dictionary<string, Microphone> Devices = new Dictionary<string, Microphone>();

        public StudioMicrophones(IDmManager engine, params string[] ids)
        {
            _engine = engine;
            foreach (string id in ids)
                Devices.Add(id, new Microphone(id));
        }

        public List<IDmDeviceInfo> GetMediaDevicesInfo() { return _engine.GetMediaDevicesInfo().Concat(Devices.Values).ToList(); }
        public IDmDevice CreateMediaDevice(IDmDeviceInfo info) { return info as Microphone ?? _engine.CreateMediaDevice(info); }
        public IDmSample CreateMediaSample(IEnumerable<IDmStreamInfo> streams) { return _engine.CreateMediaSample(streams); }
        public void DeleteMediaDevice(IDmDevice device) { if (!(device is Microphone)) _engine.DeleteMediaDevice(device); }
        public IDmSampleSrc OpenMediaFile(string file) { return _engine.OpenMediaFile(file); }
        public IDmSampleDst CreateMediaFile(string file) { return _engine.CreateMediaFile(file); }
        public IDmSampleSrc OpenMediaElem(IMediaElem elem) { return _engine.OpenMediaElem(elem); }
        public LoudnessCalcResult CalculateAudioLogLoudness(string file, DateTime from, DateTime to, double gain, Solrovan.Actions.IProgressCallback callback)
        {
            return _engine.CalculateAudioLogLoudness(file, from, to, gain, callback);
        }

        public class Microphone : IDmDeviceInfo, IDmDevice, IDmSample, IDmBuffer, IDmStreamInfo, IDmAudioFormat
        {
            const int Frames = 2048;
            readonly List<IDmSampleProcessor> _processors = new List<IDmSampleProcessor>();
            readonly short[] _pcm = new short[Frames * 2];
            GCHandle _pinned;
            Thread _thread;
            volatile bool _started;

            public Microphone(string id)
            {
                Id = id;
                _pinned = GCHandle.Alloc(_pcm, GCHandleType.Pinned);
            }

            /// <summary>The tone's amplitude, 0 to 1 of full scale.</summary>
            public double Level { get; set; }

            public string Id { get; private set; }
            public bool IsRecorder { get { return true; } }
            public List<EDmType> MediaTypes { get { return new List<EDmType> { EDmType.Audio }; } }

            public List<IDmStreamInfo> Streams { get { return new List<IDmStreamInfo> { this }; } }
            public bool SetStreamFormat(int stream_index, IDmFormat format) { return true; }
            public bool IsStarted { get { return _started; } }

            public bool Start()
            {
                if (_started) return true;
                _started = true;
                _thread = new Thread(Record) { IsBackground = true, Name = "Microphone " + Id };
                _thread.Start();
                return true;
            }

            public bool Stop()
            {
                _started = false;
                return true;
            }

            public void AddProcessor(IDmSampleProcessor processor) { lock (_processors) _processors.Add(processor); }
            public void DelProcessor(IDmSampleProcessor processor) { lock (_processors) _processors.Remove(processor); }
            public void Dispose() { _started = false; }

            void Record()
            {
                long frame = 0;
                while (_started)
                {
                    for (int i = 0; i < Frames; i++, frame++)
                        _pcm[2 * i] = _pcm[2 * i + 1] = (short)(Level * 32767 * Math.Sin(2 * Math.PI * 1000 * frame / 48000.0));
                    IDmSampleProcessor[] processors;
                    lock (_processors) processors = _processors.ToArray();
                    foreach (IDmSampleProcessor processor in processors)
                        processor.SetMediaSample(this);
                    Thread.Sleep(Frames * 1000 / 48000);
                }
            }

            public DmTime AudioPosition { get; set; }
            public DmTime AudioDuration { get; set; }
            public List<IDmBuffer> Buffers { get { return new List<IDmBuffer> { this }; } }

            public IDmStreamInfo StreamInfo { get { return this; } }
            public int DataSize { get { return _pcm.Length * 2; } }
            public IntPtr GetRawData() { return _pinned.AddrOfPinnedObject(); }

            public IDmFormat Format { get { return this; } }
            public IDmInfo Info { get { return null; } }

            public EDmType Type { get { return EDmType.Audio; } }
            public object FormatId { get { return "PCM"; } }
            public string FormatDescription { get { return "PCM 48 kHz 16 bit stereo"; } }
            public int SamplesPerSec { get { return 48000; } set { } }
            public int Channels { get { return 2; } set { } }
            public int BitsPerSample { get { return 16; } set { } }
            public AudioSampleTypes SampleType { get { return AudioSampleTypes.Int; } set { } }
        }
    }

    /// <summary>
    /// The camera system (067) with the studio's device stand-ins: its plug-ins are those of the
    /// sample configuration and settings, created behind the licence check.
    /// </summary>
    public class CameraSystemTests
    {
        static readonly object Lock = new object();
        static DeviceDriverProxy _service;

        static T OnStation<T>(Func<T> job)
        {
            T result = default(T);
            TestStation.Started.MainThreadContext.Send(_ => result = job(), null);
            return result;
        }

        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// The camera service (the PhysCameraControl plug-in hosts it) and a client of it, as the
        /// camera control window and the scene manager connect.
        /// </summary>
        static IDeviceDriver Service()
        {
            lock (Lock)
            {
                Studio.Start();
                BehindTheCheck.Configured("PhysCameraControl");
                if (_service == null)
                {
                    _service = new DeviceDriverProxy(Studio.Config("CameraControl", "device_driver_address"), int.Parse(Studio.Config("CameraControl", "device_driver_port")));
                    _service.Open();
                }
                EventBus.WaitFor(() => _service.DeviceDriver != null, "the camera service answers");
                return _service.DeviceDriver;
            }
        }

        /// <summary>
        /// Makes the camera the service's active one and waits until the service names it: a
        /// preset that a one-way call sends next goes to the active camera's driver.
        /// </summary>
        static void Activate(IDeviceDriver service, string name)
        {
            ICamera camera = service.GetDevices().SingleOrDefault(c => c.Name == name);
            Assert.True(camera != null, "the camera service has no camera " + name);
            service.SetActiveCamera(camera);
            EventBus.WaitFor(() => service.GetActiveCamera()?.Name == name, "the service's active camera is " + name);
        }

        [Fact]
        public void Loudest_microphone_puts_its_camera_on_the_switcher_and_the_speakers_name_on_the_caption_engine()
        {
            Studio.Start();
            var emulator = (DeviceEmulatorPlugin)BehindTheCheck.Configured("DeviceEmulator");
            BehindTheCheck.Configured("MagicSoftCG");
            BehindTheCheck.Configured("CaptionManager");
            BehindTheCheck.Configured("SceneManager");

            // The studio's microphones at the engine, and the signal detector that listens to them
            // and reports to the scene manager, as its plug-in (not in the tree) makes it.
            var microphones = new StudioMicrophones(SolrovanEnvironment.DmManagerImpl, "rec_host", "rec_guest");
            SolrovanEnvironment.DmManagerImpl = microphones;
            // Its settings as its plug-in keeps them: each detector's microphone (the recording
            // device) and the scene manager's detector id, the levels in dB that switch it on and off.
            var site = new StationSite("SignalDetector", TestStation.Started);
            IValueContainer settings = site.GetSettingsNode(Solrovan.Plugins.SettingsScope.PluginShared).CreateNode("SignalDetectorSettings", "");
            settings.SetValue("SignalDevicesCount", 2);
            string[][] devices = { new[] { "mic_host", "Host microphone", "rec_host" }, new[] { "mic_guest", "Guest microphone", "rec_guest" } };
            for (int i = 0; i < devices.Length; i++)
            {
                string prefix = "SignalDevice_" + i + "\\";
                settings.SetValue(prefix + "UniqId", devices[i][0]);
                settings.SetValue(prefix + "Id", devices[i][0]);
                settings.SetValue(prefix + "Name", devices[i][1]);
                settings.SetValue(prefix + "RecDevId", devices[i][2]);
                settings.SetValue(prefix + "TopLevelValue", "-10");
                settings.SetValue(prefix + "BottomLevelValue", "-20");
                settings.SetValue(prefix + "BottomLevelResponsePeriod", "3000");
                settings.SetValue(prefix + "UsingLeftChannel", 1);
                settings.SetValue(prefix + "UsingRightChannel", 1);
            }
            var detector = new SignalDetector { DeviceDetectorCountLimit = 8 };
            try
            {
                detector.Activate(site);
                // The detector reports a microphone when its state changes: it is on the bus first.
                EventBus.WaitFor(() => Field<Solrovan.Events.IEventServerConnection>(detector, "EventSubscription").Connected, "the signal detector is on the event bus");

                // The guest speaks, the host's microphone only hears the room.
                microphones.Devices["rec_guest"].Level = 0.9;
                microphones.Devices["rec_host"].Level = 0.001;

                // The detector tells its state on a change and when asked (Detecting); asked every
                // two seconds here, so that a report sent before the scene manager subscribed is
                // told again.
                DateTime ask = DateTime.Now.AddSeconds(2);
                EventBus.WaitFor(() =>
                {
                    if (DateTime.Now > ask) { detector.Detecting(); ask = DateTime.Now.AddSeconds(2); }
                    return Field<string>(emulator, "ActiveDeviceId") == "3";
                }, "the switcher takes camera 3, the guest's close-up");
                EventBus.WaitFor(() => Studio.Cg.Variable("lower_third_name") == "Oleg Ivanov", "the guest's name on the lower third");
                EventBus.WaitFor(() => Studio.Cg.Lines.Contains("*PROJECT_PLAY*lower_third"), "the lower third is played");
            }
            finally
            {
                detector.Deactivate();
            }
        }

        [Fact]
        public void Operators_remote_in_manual_mode_puts_the_chosen_camera_on_the_switcher()
        {
            Studio.Start();
            var emulator = (DeviceEmulatorPlugin)BehindTheCheck.Configured("DeviceEmulator");
            BehindTheCheck.Configured("SceneManager");
            var remote = (Solrovan.ManCamSystem.RemoteControl.RemoteControlPlugin)BehindTheCheck.Configured("RemoteControl");
            OnStation(() => { if (remote.Parent == null) { var window = new Form { Width = 800, Height = 600 }; remote.CreateChildWnd(window); remote.Dock = DockStyle.Fill; window.Show(); } return 0; });
            var cameras = Field<GroupBox>(remote, "ControlButtonsPanel");
            Func<string, Button> camera = name => cameras.Controls.OfType<Button>().FirstOrDefault(b => b.Text == name && b.Visible);
            EventBus.WaitFor(() => OnStation(() => camera("Host") != null), "the remote shows the scene's cameras");

            try
            {
                // The operator takes over and cuts to the host.
                OnStation(() => { Field<Button>(remote, "ManualModeBtn").PerformClick(); return 0; });
                EventBus.WaitFor(() => OnStation(() => !Field<bool>(remote, "AutomaticMode")), "the remote is in manual mode");
                EventBus.WaitFor(() =>
                {
                    OnStation(() => { camera("Host").PerformClick(); return 0; });
                    return Field<string>(emulator, "ActiveDeviceId") == "2";
                }, "the switcher takes camera 2, the host's close-up");
            }
            finally
            {
                OnStation(() => { Field<Button>(remote, "AutomaticModeBtn").PerformClick(); return 0; });
            }
        }

        [Fact]
        public void Remote_lists_a_scene_renamed_in_a_status_with_as_many_scenes_as_before()
        {
            TestStation.Started.ToString();
            var remote = OnStation(() =>
            {
                var plugin = new Solrovan.ManCamSystem.RemoteControl.RemoteControlPlugin();
                plugin.SetSite(new StationSite("RemoteScenes", TestStation.Started));
                var window = new Form();
                plugin.CreateChildWnd(window);
                window.Show();
                return plugin;
            });
            var manager = Field<Solrovan.ManCamSystem.RemoteControl.RemoteControlManager>(remote, "RemoteControlMan");
            var scenes = Field<ComboBox>(remote, "PresetsComboBox");
            // The scene manager's status with its one scene, as it sends it to the remote.
            Func<string, Solrovan.Events.IEvent> status = name =>
            {
                Solrovan.Events.IEvent evt = Solrovan.Events.EventManager.CreateFentetorEvent();
                evt.Sender = "SceneManagerPlugin";
                evt.Type = "status";
                evt.SetValue("active_scene_id", "talk");
                IValueContainer scene = evt.CreateNode("presets", "");
                scene.SetValue("id", "talk");
                scene.SetValue("name", name);
                return evt;
            };
            Func<string> listed = () => OnStation(() => string.Join(";", scenes.Items.Cast<object>().Select(scenes.GetItemText)));
            try
            {
                manager.OnEvent(status("Talk show"));
                EventBus.WaitFor(() => listed() == "Talk show", "the remote lists the scene");

                manager.OnEvent(status("Morning talk"));
                EventBus.WaitFor(() => listed() == "Morning talk", "the remote lists the scene by its new name");
            }
            finally
            {
                OnStation(() => { remote.FindForm().Dispose(); return 0; });
            }
        }

        [Fact]
        public void Camera_control_window_lists_the_cameras_of_the_service_and_moves_the_chosen_one_home()
        {
            Service();
            var panel = (CameraControlPlugin)BehindTheCheck.Configured("CameraControl");
            OnStation(() => { if (panel.Parent == null) { var window = new Form(); panel.CreateChildWnd(window); window.Show(); } return 0; });
            var hostButton = Field<Button>(panel, "Cam2Button");
            EventBus.WaitFor(() => OnStation(() => (hostButton.Tag as ICamera)?.Name == "Host"), "the window's second camera button is the Host camera");
            // Under load the window can be laid out once more after its buttons are filled, so the
            // check waits for the layout to settle.
            EventBus.WaitFor(() => OnStation(() => Layout.Overlaps(panel)).Count == 0, "no control of the window over another");

            OnStation(() => { hostButton.PerformClick(); return 0; });
            EventBus.WaitFor(() => _service.DeviceDriver.GetActiveCamera()?.Name == "Host", "the service's active camera is Host");
            OnStation(() => { Field<Button>(panel, "HomeBtn").PerformClick(); return 0; });

            EventBus.WaitFor(() => Studio.Panasonic.Pan == 0x7FFF && Studio.Panasonic.Tilt == 0x7FFF, "the Panasonic camera turns to its home position");
            Assert.Contains("#APC7FFF7FFF", Studio.Panasonic.Commands);
        }

        [Fact]
        public void Preset_sent_to_the_camera_service_moves_the_VISCA_camera()
        {
            IDeviceDriver service = Service();
            Activate(service, "Wide");
            service.SelectPreset(new ViscaPreset
            {
                Name = "Desk", PanPosition = 0x0240, TiltPosition = -0x0080, PanSpeed = 12, TiltSpeed = 10,
                ZoomPosition = 0x1800, FocusAuto = true, AutoMode = true, WhiteBalanceType = CameraWhiteBalanceType.Auto,
            });

            EventBus.WaitFor(() => Studio.Visca.Pan == 0x0240 && Studio.Visca.Tilt == -0x0080 && Studio.Visca.Zoom == 0x1800,
                "the VISCA camera at the preset's pan, tilt and zoom");
            Assert.True(Studio.Visca.FocusAuto && Studio.Visca.ExposureAuto);
            Assert.Contains(Studio.Visca.Commands, c => c == "81 01 06 02 0C 0A 00 02 04 00 0F 0F 08 00 FF");
        }

        [Fact]
        public void Preset_sent_to_the_camera_service_moves_the_Panasonic_camera()
        {
            IDeviceDriver service = Service();
            Activate(service, "Host");
            service.SelectPreset(new PanasonicPreset
            {
                Name = "Host close", PanPosition = 0x9000, TiltPosition = 0x7200, ZoomPosition = 0x800,
                FocusAuto = true, IrisAuto = true, FullStateModeAuto = true, WhiteBalanceAuto = true,
            });

            EventBus.WaitFor(() => Studio.Panasonic.Pan == 0x9000 && Studio.Panasonic.Tilt == 0x7200 && Studio.Panasonic.Zoom == 0x800,
                "the Panasonic camera at the preset's pan, tilt and zoom");
            Assert.Contains("#AXZ800", Studio.Panasonic.Commands);
        }

        [Fact]
        public void Preset_sent_to_the_camera_service_recalls_the_JVC_cameras_preset_memory()
        {
            IDeviceDriver service = Service();
            Studio.Jvc.StorePreset(4, 1200, -300, 2500);
            Activate(service, "Guest");
            service.SelectPreset(new ViscaJvcPreset { Name = "Guest close", CameraPresetId = 4 });

            EventBus.WaitFor(() => Studio.Jvc.Pan == 1200 && Studio.Jvc.Tilt == -300 && Studio.Jvc.Zoom == 2500, "the JVC camera at its preset 4");
            Assert.Contains("SetPTZPreset {\"No\":4,\"Operation\":\"Move\"}", Studio.Jvc.Commands);
        }

        /// <summary>The caption manager of the sample configuration, with its drivers, as the station creates them.</summary>
        static CaptionManager Captions()
        {
            Studio.Start();
            BehindTheCheck.Configured("Orad3DPlay");
            BehindTheCheck.Configured("Skylark");
            return Field<CaptionManager>(BehindTheCheck.Configured("CaptionManager"), "TitrationMan");
        }

        static TitrationAction Action(string device, string cmd, string ctrl_id, params string[] parameters)
        {
            var simple = new SimpleTitrationAction { Name = cmd, Cmd = cmd, DeviceId = ctrl_id };
            for (int i = 0; i < parameters.Length; i += 2)
                simple.Params.Add(new KeyValuePair<string, string>(parameters[i], parameters[i + 1]));
            var action = new TitrationAction { Name = cmd + " on " + device, DeviceName = device };
            action.SimpleActions.Add(simple);
            return action;
        }

        [Fact]
        public void Caption_sent_to_Orad_3DPlay_is_played_and_its_reply_comes_back_to_the_caption_manager()
        {
            CaptionManager captions = Captions();
            var replies = new List<string>();
            ExecutedResultList collect = list => { lock (replies) replies.AddRange(list); };
            captions.OnExecutedCommandResultList += collect;
            try
            {
                var now = new PlayerElem { title = "Morning song", artist = "House band", posS10 = 10 };
                EventBus.WaitFor(() => Studio.Orad.Connections > 0, "the Orad driver is connected");
                captions.SendActionMessage(Action("Orad", "On", "song_title", "title", "%c.artist% - %c.title%"), now, null);

                EventBus.WaitFor(() => Studio.Orad.Lines.Any(l => l.Contains("<UID>song_title</UID>")), "Orad 3DPlay gets the command");
                string command = Studio.Orad.Lines.Last(l => l.Contains("<UID>song_title</UID>"));
                Assert.Contains("<Name>CtrlPlay</Name>", command);
                Assert.Contains("<Arg><Value>House band - Morning song</Value></Arg>", command);
                EventBus.WaitFor(() => { lock (replies) return replies.Any(r => r.Contains("<UID>song_title</UID>") && r.Contains("<Result>OK</Result>")); },
                    "the engine's reply reaches the caption manager");
            }
            finally
            {
                captions.OnExecutedCommandResultList -= collect;
            }
        }

        [Fact]
        public void Movie_clip_asked_of_Skylark_is_played_on_its_channel()
        {
            CaptionManager captions = Captions();
            captions.SendActionMessage(Action("Skylark", "PlayMovieClip", "Channel 1", "Video", "%c.elem.video%"),
                new PlayerElem { title = "News intro", elemUserAttribs = new Dictionary<string, string> { { "Video", "news_intro.mov" } } }, null);

            EventBus.WaitFor(() => Studio.Skylark.Calls.Any(c => c.Contains("news_intro.mov")), "Skylark is asked to play the clip");
            Assert.Contains(Studio.Skylark.Calls, c => c.Contains("Channel 1") && c.Contains("news_intro.mov"));
        }

        [Fact]
        public void Caption_for_MagicSoft_CG_that_dropped_the_connection_is_played_with_its_text_after_the_reconnect()
        {
            TestStation.Started.ToString();
            int commands = DevicesTests.FreePort(), results = DevicesTests.FreePort();
            var cg = new MagicSoftCg(commands, results);
            cg.Start();
            // The manager with the driver that its Activate makes; the caption manager's event is handed to it as the bus hands it.
            var manager = new Solrovan.ManCamSystem.Driver.MagicSoftCGManager { TitrationModuleAddr = new Solrovan.Events.EvtAddress(Studio.Config("MagicSoftCG", "titrationmoduleaddr")) };
            var driver = new MagicSoftCG("127.0.0.1", commands, results);
            manager.GetType().GetField("titrationDrv", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, driver);
            try
            {
                // A connect waits one second for the thread pool, which a loaded test run may hold up.
                EventBus.WaitFor(() => driver.Connect(), "the driver connects");
                // The CG goes away and comes back at the same ports.
                cg.Dispose();
                EventBus.WaitFor(() => !driver.IsConnected(), "the driver sees the CG gone");
                cg = new MagicSoftCg(commands, results);
                cg.Start();

                Solrovan.Events.IEvent evt = Solrovan.Events.EventManager.CreateFentetorEvent();
                evt.Sender = manager.TitrationModuleAddr.Address;
                evt.Type = "status";
                IValueContainer action = evt.CreateNode("simple_action", "");
                action.SetValue("cmd", "On");
                action.SetValue("ctrl_id", "lower_third");
                IValueContainer param = action.CreateNode("param", "");
                param.SetValue("id", "name");
                param.SetValue("value", "Anna Petrova");
                // A caption whose reconnect timed out is sent again, as the next one would be.
                EventBus.WaitFor(() => { manager.OnEvent(evt); return driver.IsConnected(); }, "the manager reconnects");

                EventBus.WaitFor(() => cg.Lines.Contains("*PROJECT_PLAY*lower_third"), "the lower third is played");
                Assert.Equal("Anna Petrova", cg.Variable("lower_third_name"));
            }
            finally
            {
                driver.Disconnect();
                cg.Dispose();
            }
        }

        [Fact]
        public void Vision_mixer_that_does_not_answer_leaves_the_ATEM_driver_unconnected()
        {
            // No ATEM switcher at the mixer's address (127.0.0.1 in station.cfg).
            TestStation.Started.ToString();
            var mixer = new BlackMagicATEM();
            Assert.False(mixer.Connect(Studio.Config("VisionMixer", "ip")));
            Assert.False(mixer.IsConnected());
            Assert.Equal("-1", mixer.GetActiveDeviceId());
        }

        [Fact]
        public void Vision_mixer_driver_deactivated_while_it_waits_to_reconnect_stops_trying()
        {
            // No ATEM switcher at the mixer's address: the driver tries again every five seconds.
            TestStation.Started.ToString();
            var driver = new Solrovan.ManCamSystem.Driver.BMDriverManager
            {
                Address = Studio.Config("VisionMixer", "ip"),
                CameraControlModuleAddr = new Solrovan.Events.EvtAddress(Studio.Config("VisionMixer", "cameracontrolmoduleaddr")),
            };
            driver.Activate();
            var connecting = Field<Thread>(driver, "connectingThread");
            EventBus.WaitFor(() => connecting.ThreadState == ThreadState.WaitSleepJoin, "the driver waits to try again");

            driver.Deactivate();
            EventBus.WaitFor(() => !connecting.IsAlive, "the driver's connect loop ends");
        }

        [Fact]
        public void Trigger_unit_event_sets_its_detectors_also_when_one_of_them_has_no_bit()
        {
            TestStation.Started.ToString();
            var detector = new SignalDetector { DeviceDetectorCountLimit = 8 };
            // Both detectors follow the trigger unit DU1; the host's has no bit assigned (stored as empty).
            detector.AddSignalDevice(new DeviceDetector { Name = "Host microphone", GpiName = "DU1" });
            var guest = new DeviceDetector { Name = "Guest microphone", GpiName = "DU1", GpiBit = 1 };
            detector.AddSignalDevice(guest);

            // The unit's inputs go from 0 to 6: bits 1 and 2 on.
            Solrovan.Events.IEvent evt = Solrovan.Events.EventManager.CreateFentetorEvent();
            evt.Sender = "DU1";
            evt.Type = "DU_GPI";
            evt.SetValue("DU_COM_NAME", "DU1");
            evt.SetValue("NEW_VAL", 6);
            evt.SetValue("OLD_VAL", 0);
            detector.OnEvent(evt);

            Assert.True(guest.GpiState);
        }

        [Fact]
        public void Module_address_dialog_changes_the_address_only_on_OK()
        {
            var addresses = new ModuleAddressManager();
            addresses.AddModule("CaptionManagerPlugin");
            addresses.AddModule("PhysCameraControlPlugin", ModuleAddressType.URI);
            OnStation(() =>
            {
                using (var dialog = new Solrovan.ManCamSystem.CmnForms.HostsSettingsForm(addresses))
                {
                    // Shown as the scene manager's menu shows it (a button clicks only when it is visible).
                    dialog.Show();
                    var grid = dialog.Controls.OfType<DataGridView>().Single();
                    grid.Rows[1].Cells["Address"].Value = "net.tcp://127.0.0.1:15110/DeviceDriverService";
                    dialog.CancelButton.PerformClick();
                    Assert.Equal(DialogResult.Cancel, dialog.DialogResult);
                    Assert.Equal("PhysCameraControlPlugin", addresses.GetModuleByName("PhysCameraControlPlugin").Address);
                    grid.Rows[1].Cells["Address"].Value = "net.tcp://127.0.0.1:15110/DeviceDriverService";
                    dialog.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                }
                return 0;
            });
            Assert.Equal("net.tcp://127.0.0.1:15110/DeviceDriverService", addresses.GetModuleByName("PhysCameraControlPlugin").Address);
            Assert.Equal("CaptionManagerPlugin", addresses.GetModuleByName("CaptionManagerPlugin").Address);
        }

        [Fact]
        public void Module_added_after_a_middle_one_is_removed_gets_an_id_of_its_own()
        {
            var addresses = new ModuleAddressManager();
            addresses.AddModule("CaptionManagerPlugin");
            addresses.AddModule("PhysCameraControlPlugin");
            addresses.AddModule("RemoteManagerPlugin");
            addresses.RemoveModule(addresses.GetModuleByName("PhysCameraControlPlugin").Id);
            addresses.AddModule("SignalDetectorManagerPlugin");

            addresses.RemoveModule(addresses.GetModuleByName("SignalDetectorManagerPlugin").Id);
            Assert.Equal(new[] { "CaptionManagerPlugin", "RemoteManagerPlugin" }, addresses.ModuleList.Select(m => m.ModuleName).ToArray());
        }

        [Fact]
        public void Microphone_active_again_while_deactivating_counts_its_active_time()
        {
            var microphone = new MicrophoneView(new DeviceMap(), null, DetectorState.MapToCamera);
            microphone.UpdateState(DetectorState.Deactivating);
            microphone.UpdateState(DetectorState.Activating);

            Assert.Equal(DetectorState.MapToCamera, microphone.State);
            EventBus.WaitFor(() => microphone.FullActiveTime > 0, "the microphone's active time runs");
        }

        [Fact]
        public void Scene_loaded_after_a_camera_left_the_schedule_drops_that_cameras_titration()
        {
            TestStation.Started.ToString();
            IScheduleFolder folder = ScheduleManager.GetScheduleFolders(true).Single(f => f.Name == Studio.Config("PhysCameraControl", "schedule_name"));
            var scene = new SceneItem { Id = "talk", Name = "Talk show", ScheduleId = folder.DbId };
            scene.DeviceMapItems.Add(new DeviceMap { VirtualDevice = new VideoDevice { Id = "2", Name = "Host" } });
            scene.DeviceMapItems.Add(new DeviceMap { VirtualDevice = new VideoDevice { Id = "9", Name = "Studio B" } });
            scene.TitrationItems.Add(new TitrationItem { DeviceId = "2", CaptionItems = { "Anna Petrova" } });
            scene.TitrationItems.Add(new TitrationItem { DeviceId = "9", CaptionItems = { "Studio B" } });
            IValueContainer saved = Solrovan.Events.EventManager.CreateFentetorEvent();
            scene.SaveSettings(saved);

            var loaded = new SceneItem();
            loaded.LoadSettings(saved);

            Assert.DoesNotContain(loaded.DeviceMapItems, m => m.VirtualDevice.Name == "Studio B");
            Assert.Equal(new[] { "2" }, loaded.TitrationItems.Select(t => t.DeviceId).ToArray());
        }

        [Fact]
        public void Scene_settings_show_the_device_type_of_each_mapped_camera()
        {
            TestStation.Started.ToString();
            IScheduleFolder folder = ScheduleManager.GetScheduleFolders(true).Single(f => f.Name == Studio.Config("PhysCameraControl", "schedule_name"));
            var scene = new SceneItem { Id = "talk", Name = "Talk show", ScheduleId = folder.DbId };
            string[] types = OnStation(() =>
            {
                using (var dialog = new Solrovan.ManCamSystem.CameraManager.SceneSettings(new Solrovan.ManCamSystem.CameraManager.SceneManagerSettings(), scene))
                {
                    dialog.Show();
                    return Field<DataGridView>(dialog, "DeviceMappingGridView").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["DeviceType"].Value).ToArray();
                }
            });

            string camera = new VideoDevice { DeviceType = VideoDeviceType.Camera }.DeviceTypeName;
            Assert.Equal(new[] { camera, camera, camera }, types);
        }
    }
}
