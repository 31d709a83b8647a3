// Stand-in for the sound card output (101's NAudioMediaRenderFactory, WaveOutEvent): one output that takes the
// samples of its source at the pace of the clock, as a sound card would play them, and plays them nowhere.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using TORBEVIA.Media;

namespace SoundCard
{
    [Export(typeof(IMediaRenderFactory))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ClockRenderFactory : IMediaRenderFactory
    {
        private readonly IMediaRenderInfo[] _renders = { new RenderInfo("ClockRender", "Clock-paced output (no sound card)") };
        private IMediaSystem _mediaSystem;

        public void SetMediaSystem(IMediaSystem media_system)
        {
            _mediaSystem = media_system;
        }

        public IEnumerable<IMediaRenderInfo> GetItemsInfo()
        {
            return _renders;
        }

        IEnumerable IFactoryBase.GetItemsInfo()
        {
            return GetItemsInfo();
        }

        /// <summary> The media system's render that waits for each sample's time before it takes the next. </summary>
        public IMediaRender CreateItem(IMediaRenderInfo info, ICreatingParams prms)
        {
            return _mediaSystem.CreateFakeRender(false, prms);
        }
    }

    /// <summary> What a device is; the media system tells the device kinds apart by the one info interface a class
    /// implements, so each kind has its own class. </summary>
    internal abstract class DeviceInfo
    {
        protected DeviceInfo(string id, string name)
        {
            Id = id;
            Name = name;
            Description = name;
        }

        public string Id { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    internal class RenderInfo : DeviceInfo, IMediaRenderInfo
    {
        public RenderInfo(string id, string name) : base(id, name) { }
    }

    internal class CaptureInfo : DeviceInfo, IMediaCaptureInfo
    {
        public CaptureInfo(string id, string name) : base(id, name) { }
    }
}
