/*
 * Connects media devices to files through the sample-processor callback. TestRecorder opens a
 * recorder device and a destination file and passes every captured sample to the file; TestPlayer
 * opens a player device and a source file and has the file fill each sample the device hands over.
 * Start finds the device by kind and exact Id in the manager's list; Stop stops the device,
 * detaches the processor and disposes both objects in that order. A non-null device field is the
 * running state. TestDmSampleProcessor only counts callbacks and signals an event for the device
 * test.
 */
using System.Threading;
using Solrovan;
using Solrovan.SolrovanMedia;
using System.Linq;

namespace SolrovanApiTest
{
    public class TestRecorder : IDmSampleProcessor
    {

        public string RecorderName;
        public string FileName;

        /// <summary>
        /// Non-null only between a successful Start and Stop; IsRecording reads it.
        /// </summary>
        public IDmDevice Recorder;
        public IDmSampleDst Dst;
        public TestRecorder()
        {

        }


        /// <summary>
        /// RecorderName and FileName must be set first. Each failure after the device is created
        /// disposes it and resets the field, so IsRecording stays false; the processor is added
        /// only once Dst is ready.
        /// </summary>
        public void Start()
        {
            if (IsRecording())
                return;

            IDmManager man = SolrovanEnvironment.DmManagerImpl;
            if (man == null)
                return;

            var deviceslist = man.GetMediaDevicesInfo();


            foreach (IDmDeviceInfo info in deviceslist)
            {
                // Skips playback devices and other Ids; the first exact match is used.
                if (info.IsRecorder == false || info.Id != RecorderName)
                    continue;

                Recorder = man.CreateMediaDevice(info);
                break;
            }

            if (Recorder == null)
                return;

            Dst = man.CreateMediaFile(FileName);
            if (Dst == null)
            {
                Recorder.Dispose();
                Recorder = null;
                return;
            }

            if (Dst.AddStream(null, null) == false)
            {
                Recorder.Dispose();
                Recorder = null;
                return;
            }

            if (Dst.Start() == false)
            {
                Recorder.Dispose();
                Recorder = null;
                return;
            }


            Recorder.AddProcessor(this);

            Recorder.Start();
        }


        /// <summary>
        /// The device is stopped and this processor detached before Dst is disposed and both fields
        /// cleared.
        /// </summary>
        public void Stop()
        {
            if (Recorder == null)
                return;

            Recorder.Stop();

            Recorder.DelProcessor(this);
            Recorder.Dispose();

            Dst.Dispose();
            Recorder = null;
            Dst = null;


        }
        public bool IsRecording()
        {
            return (Recorder != null);
        }

        /// <summary>
        /// Runs for each captured sample while recording and passes it unchanged to the file.
        /// </summary>
        public void SetMediaSample(IDmSample ms)
        {
            Dst.SetMediaSample(ms);

        }
    }

    public class TestPlayer : IDmSampleProcessor
    {
        public string PlayerName;
        public string FileName;

        public IDmDevice Player;
        public IDmSampleSrc Source;


        public TestPlayer()
        {

        }

        /// <summary>
        /// PlayerName and FileName must be set first; if the file cannot be opened the device is
        /// disposed and IsPlaying stays false.
        /// </summary>
        public void Start()
        {
            if(IsPlaying())
                return;

            IDmManager man = SolrovanEnvironment.DmManagerImpl;
            if (man == null)
                return;

            var deviceslist = man.GetMediaDevicesInfo();

            
            foreach (IDmDeviceInfo info in deviceslist)
            {
                // Only playback devices, since IsRecorder must be false, with an Id equal to
                // PlayerName.
                if(info.IsRecorder != false || info.Id != PlayerName)
                    continue;

                Player = man.CreateMediaDevice(info);
                break;
            }

            if(Player == null)
                return;

            Source = man.OpenMediaFile(FileName);
            if (Source == null)
            {
                Player.Dispose();
                Player = null;
                return;
            }

            Player.AddProcessor(this);

            Player.Start();
        }


        public void Stop()
        {
            if(Player == null)
                return;

            Player.Stop();

            Player.DelProcessor(this);
            Player.Dispose();

            Source.Dispose();
            Player = null;
            Source = null;


        }
        public bool IsPlaying()
        {
            return (Player != null);
        }

        /// <summary>
        /// The device passes in a sample and the source file writes its data into it.
        /// </summary>
        public void SetMediaSample(IDmSample ms)
        {
            Source.GetMediaSample(ms);
           

        }

    }


   public class TestDmSampleProcessor : IDmSampleProcessor
   {
       /// <summary>
       /// Incremented once per callback; TestAllMediaDevices reads it after the wait.
       /// </summary>
       public int Count;

       public TestDmSampleProcessor()
       {
           AutoEvent = new AutoResetEvent(false);
       }

       public void Start()
       {
           
       }

       public void Stop()
       {
           
       }

       public void SetMediaSample(IDmSample ms)
       {
           // Count is incremented before Set, so a waiter woken by it reads the sample counted.
           Count++;
           AutoEvent.Set();   

           var bufs = ms.Buffers;
           int cnt = bufs.Count();
           foreach (IDmBuffer buf in bufs)
           {
                buf.GetRawData();
                int len = buf.DataSize;
               
           }

       }

       public AutoResetEvent AutoEvent;
   }


}
