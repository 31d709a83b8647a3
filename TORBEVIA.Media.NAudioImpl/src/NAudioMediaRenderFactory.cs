/*
 * Exported through MEF as one shared IMediaRenderFactory, it lists one NAudioMediaRenderInfo per
 * waveOut output device and builds an NAudioMediaRender from a chosen info. GetItemsInfo returns
 * the array filled in by the constructor, and the non-generic interface method returns the same
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using TORBEVIA.Core;

namespace TORBEVIA.Media.NAudioImpl
{
    [Export(typeof(IMediaRenderFactory))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class NAudioMediaRenderFactory : IMediaRenderFactory
    {
        [ImportingConstructor]
        public NAudioMediaRenderFactory(Core.IDebugLog debugLog)
        {
            if (debugLog == null)
                throw new ArgumentNullException();

            _mediaSystem = null;
            _debugLogStream = debugLog.GetStream(this.GetType().Name);

            // Output devices are enumerated once, at construction, so devices added later are not
            // listed.
            _renders = new IMediaRenderInfo[NAudio.Wave.WaveOut.DeviceCount];
            for(int i = 0, nUpper = NAudio.Wave.WaveOut.DeviceCount;i < nUpper;i++)
            {
                // Slot i describes waveOut device i, so each info pairs a device number with the
                // capabilities that device reports.
                var capab = NAudio.Wave.WaveOut.GetCapabilities(i);
                _renders[i] = new NAudioMediaRenderInfo(i, capab);
            }
        }

        public void SetMediaSystem(IMediaSystem media_system)
        {
            _mediaSystem = media_system;
        }

        public IMediaRender CreateItem(IMediaRenderInfo info, ICreatingParams prms = null)
        {
            // A null info is logged and passed on as it is; unlike the file factory, no default
            // entry is picked here.
            _debugLogStream.Write(LogLevelEnum.Info, string.Format("IMediaRenderInfo = {0}", info), "CreateRender");
            // The media system and the creation parameters are not passed to the render. The info
            // is passed unchanged.
            return new NAudioMediaRender(info, _debugLogStream.Parent, null);
        }

        public IEnumerable<IMediaRenderInfo> GetItemsInfo()
        {
            // Returns the stored array itself, which is empty rather than null when no output
            // devices exist.
            return _renders;
        }

        IEnumerable IFactoryBase.GetItemsInfo()
        {
            return GetItemsInfo();
        }
        
        #region private members
        private IMediaSystem _mediaSystem;

        private IDebugLogStream _debugLogStream;

        private IMediaRenderInfo[] _renders;
        #endregion
    }
}
