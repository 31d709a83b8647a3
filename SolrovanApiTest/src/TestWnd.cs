/*
 * A user control, hosted as a plugin, that runs media-device checks and starts or stops file
 * playback and recording, logging each step to the read-only text box. The host hands it a site
 * with SetSite, places it with CreateChildWnd and SetWindowPosSize, and ends it with Shutdown and
 * DestroyWindow. On load the device list is filled with "PLAY:" or "REC:" prefixed device Ids and
 * the command list with fixed command strings. The GO button dispatches on the chosen command text
 * and strips the prefix again to get the device Id.
 */
using System;
using System.Windows.Forms;
using Solrovan;
using Solrovan.Unisex;
using System.Linq;

using Solrovan.SolrovanMedia;
using Solrovan.Plugins;

namespace SolrovanApiTest
{
    public partial class TestWnd : UserControl, IBasePlugin, IWindowPlugin, IConfigPart
    {
        IPluginSite PluginSite;
        
       /// <summary>
       /// The player and recorder live as long as the control; each holds its own device only while
       /// running, which is why Shutdown stops both.
       /// </summary>
       TestPlayer FilePlayer = new TestPlayer();
        TestRecorder FileRecorder = new TestRecorder();
    
        public TestWnd()
        {
            InitializeComponent();
        }

        #region IBasePlugin Members
        public void SetSite(IPluginSite site)
        {
            PluginSite = site;
        }

        /// <summary>
        /// Stop on either object returns at once when nothing is running, so Shutdown is harmless
        /// when idle.
        /// </summary>
        public void Shutdown()
        {
            FilePlayer.Stop();
            FileRecorder.Stop();
            
            PluginSite = null; 
        }

        #endregion


        #region IWindowPlugin Members

        /// <summary>
        /// CreateControl makes the window exist before WindowRelator re-parents it; an exception
        /// from either step reaches the host as false instead of propagating.
        /// </summary>
        public bool CreateChildWnd(object parent_window)
        {
            try
            { 
                CreateControl();
                WindowRelator.SetParent(this, parent_window);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public void SetWindowPosSize(int x, int y, int cx, int cy)
        { 
            Location = new System.Drawing.Point(x, y);
            Size = new System.Drawing.Size(cx, cy);
        }

        public bool CanDestroyWindow()
        { 
            return true;
        }

        public void DestroyWindow()
        { 
            Dispose();
        }

        #endregion

        #region IConfigPart Members

        public void ConfigFinished()
        {
           
        }

        /// <summary>
        /// The length check comes first, so {"TEST_CMD","1"} returns true (matched
        /// case-insensitively) while {"test_cmd"} returns false; every other first token is
        /// refused.
        /// </summary>
        public bool ProcessConfig(string[] strings)
        {
            if (strings.Length < 2)
                return false;

            string cmd0 = strings[0];

            switch (cmd0.ToLower())
            {

                case "test_cmd":
                    return true;

                default:
                    return false;
            }

        }

        #endregion

        private void button2_Click(object sender, EventArgs e)
        {
            textBox1.Text = "";
        }
        private void Log(string str)
        {
            // Each entry is prefixed with CRLF, so the text after a clear starts with an empty
            // line; the whole text is reassigned on each call.
            textBox1.Text += "\r\n" + str;
        }
        
       /// <summary>
       /// For each reported device it creates the device, attaches a counting processor, starts it,
       /// waits for a sample, then stops and deletes it. A failed start and a missing sample each
       /// add one error; a device that cannot be created ends the run with no summary line.
       /// </summary>
       private void TestAllMediaDevices()
        {
            int errors = 0;
            Log("TestMediaDevices Start");
            IDmManager man = SolrovanEnvironment.DmManagerImpl;
            if (man == null)
            {
                Log("man==null");
                return;
            }
            

            var deviceslist = man.GetMediaDevicesInfo();
            int cnt = deviceslist.Count();
            Log("GetMediaDevicesInfo count=" + cnt.ToString());

            foreach (IDmDeviceInfo info in deviceslist)
            {
                Log("CreateMediaDevice Id=" + info.Id.ToString() + " IsRecorder=" + info.IsRecorder.ToString());

                IDmDevice dev = man.CreateMediaDevice(info);
                if (dev == null)
                {
                    Log("CreateMediaDevice failed.");
                    return;
                }

                TestDmSampleProcessor dmSampleProcessor = new TestDmSampleProcessor();
                dev.AddProcessor(dmSampleProcessor);


                if (dev.Start() == false)
                {
                    Log("Start Playback FAILED");
                    errors++;
                }

                
                // The wait ends on the first sample or after 1000 ms; its result is ignored and
                // only Count decides the outcome.
                dmSampleProcessor.AutoEvent.WaitOne(1000);
                if (dmSampleProcessor.Count != 0)
                {
                    Log("Data stream OK");
                }
                else
                {
                    Log("Data stream FAILED");
                    errors++;
                }

                // Stop and delete run even after a failure, so each device is released before the
                // next one is created.
                dev.Stop();
                man.DeleteMediaDevice(dev);

                
            }

            if (errors != 0)
            {
                Log("TestMediaDevices FAILED. Errors=" + errors.ToString());
                return;

            }
            Log("TestMediaDevices OK");
        }

        private void InitDevList()
        {
            Log("InitDevList Start");
            ComboDevices.Items.Clear();
            ComboDevices.Select();

            IDmManager man = SolrovanEnvironment.DmManagerImpl;
            if (man == null)
            {
                Log("man==null");
                return;
            }

            var deviceslist = man.GetMediaDevicesInfo();


            foreach (IDmDeviceInfo info in deviceslist)
            {
                // The prefix shows the device kind; e.g. a playback device with Id "3" appears as
                // "PLAY:3".
                ComboDevices.Items.Add((info.IsRecorder ? "REC:" : "PLAY:") + info.Id);
            }


            Log("InitDevList OK");
        }

        private void btn_go_Click(object sender, EventArgs e)
        {
            // Only the exact strings added in TestWnd_Load match; any other text does nothing.
            switch (ComboCommand.Text)
            {

                case @"InitDevList":
                    InitDevList();
                    break;
                case @"TestAllMediaDevices":
                    TestAllMediaDevices();
                    break;
                case @"FilePlayer.Start()":

                    // While already playing, the click returns without applying new device or file
                    // names.
                    if (FilePlayer.IsPlaying())
                        return;
                    // "PLAY:3" becomes "3", the Id TestPlayer matches; a selected "REC:" entry
                    // keeps its prefix, matches no player, and Start does nothing.
                    FilePlayer.PlayerName = ComboDevices.Text.Replace("PLAY:", "");
                    FilePlayer.FileName = EditPlayFileName.Text;
                    FilePlayer.Start();


                    break;
                case @"FilePlayer.Stop()":
                    FilePlayer.Stop();
                    break;

                case @"FileRecorder.Start()":

                    // While already recording, the click returns without applying new device or
                    // file names.
                    if (FileRecorder.IsRecording())
                        return;
                    FileRecorder.RecorderName = ComboDevices.Text.Replace("REC:", "");
                    FileRecorder.FileName = EditRecFileName.Text;
                    FileRecorder.Start();
                    break;
                case @"FileRecorder.Stop()":
                    FileRecorder.Stop();
                    break;

            }
        }

        /// <summary>
        /// InitDevList runs before the command items are added, so its log lines come first.
        /// </summary>
        private void TestWnd_Load(object sender, EventArgs e)
        {
            InitDevList();
            ComboCommand.Items.Add(@"InitDevList");
            ComboCommand.Items.Add(@"TestAllMediaDevices");

            ComboCommand.Items.Add(@"FilePlayer.Start()");
            ComboCommand.Items.Add(@"FilePlayer.Stop()");

            ComboCommand.Items.Add(@"FileRecorder.Start()");
            ComboCommand.Items.Add(@"FileRecorder.Stop()");


            EditPlayFileName.Text = @"d:\tmp\money.wav";
            EditRecFileName.Text = @"d:\tmp\rec.wav";


        }
    }
}
