// Stand-in for the native engine's media devices, media processing and file layer (behind IDmManager,
// IMediaProcessor and IFileSys). The native media engine is not in the tree: the devices and media files
// are those of Devices.cs, and the file layer is the local file system without remote ones.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solrovan;
using Solrovan.Actions;
using Solrovan.FileIO;
using Solrovan.SolrovanMedia;
using Solrovan.Sys;

namespace SolrovanEngine
{
    public class EngineDmManager : IDmManager
    {
        const string NoEngine = "The media engine is not in this build";

        /// <summary>The devices of the engine file (DEVICE elements).</summary>
        public readonly List<DmDeviceInfo> Devices = new List<DmDeviceInfo>();

        public List<IDmDeviceInfo> GetMediaDevicesInfo() { return Devices.Cast<IDmDeviceInfo>().ToList(); }
        public IDmDevice CreateMediaDevice(IDmDeviceInfo info) { return Devices.Contains(info) ? new ClockedDevice((DmDeviceInfo)info) : null; }
        public IDmSample CreateMediaSample(IEnumerable<IDmStreamInfo> streams) { return new DmSample(streams); }
        public void DeleteMediaDevice(IDmDevice device) { device.Dispose(); }
        public IDmSampleSrc OpenMediaFile(string file) { return WaveSource.Open(file); }
        public IDmSampleDst CreateMediaFile(string file) { return new WaveDestination(file); }

        /// <summary>The element's file, a path from the program folder when it is relative.</summary>
        public IDmSampleSrc OpenMediaElem(IMediaElem elem) { return WaveSource.Open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, elem.FileName)); }

        public LoudnessCalcResult CalculateAudioLogLoudness(string file, DateTime from, DateTime to, double gain, IProgressCallback callback)
        {
            return new LoudnessCalcResult { IsSuccess = false, ErrMsg = NoEngine };
        }
    }

    public class EngineMediaProcessor : IMediaProcessor
    {
        public bool DownmixToPcm(IMediaElem elem, string dst_file, CopyDelegate prog_delegate, IntPtr delegate_data, ref Exception error)
        {
            error = new NotSupportedException("The media engine is not in this build");
            return false;
        }

        public IMediaElem DoStretch(D2MediaStretchParams stretch_params) { throw new NotSupportedException("The media engine is not in this build"); }
    }

    public class EngineFileSys : IFileSys
    {
        static bool Try(Action a)
        {
            try { a(); return true; }
            catch (Exception) { return false; }
        }

        public FileAttributes GetFileAttribs(string file_name) { return File.GetAttributes(file_name); }
        public bool SetFileAttribs(string file_name, FileAttributes attributes) { return Try(() => File.SetAttributes(file_name, attributes)); }
        public bool DelFile(string file_name) { return File.Exists(file_name) && Try(() => File.Delete(file_name)); }
        public bool MovFile(string old_file_name, string new_file_name) { return Try(() => File.Move(old_file_name, new_file_name)); }

        public bool MovFileEx(string old_file_name, string new_file_name, MoveFileFlags flags)
        {
            if ((flags & MoveFileFlags.MOVEFILE_REPLACE_EXISTING) != 0 && File.Exists(new_file_name) && !DelFile(new_file_name))
                return false;
            return MovFile(old_file_name, new_file_name);
        }

        public bool CreateDir(string file_name) { return Try(() => Directory.CreateDirectory(file_name)); }
        public bool CheckPathAndCreateDirs(string path_to_create) { return CreateDir(path_to_create); }

        public long GetLastWriteTime(string file_name, uint timeout = 0, OpenFileFlags oflags = OpenFileFlags.openOriginal | OpenFileFlags.openAvailable)
        {
            return File.GetLastWriteTimeUtc(file_name).ToFileTimeUtc();
        }

        public bool GetFileTimes(string file_name, out long create_tm, out long access_tm, out long write_tm, uint timeout = 0, OpenFileFlags oflags = OpenFileFlags.openOriginal | OpenFileFlags.openAvailable)
        {
            create_tm = access_tm = write_tm = 0;
            if (!File.Exists(file_name)) return false;
            create_tm = File.GetCreationTimeUtc(file_name).ToFileTimeUtc();
            access_tm = File.GetLastAccessTimeUtc(file_name).ToFileTimeUtc();
            write_tm = File.GetLastWriteTimeUtc(file_name).ToFileTimeUtc();
            return true;
        }

        public bool SetFileTimes(string file_name, long create_tm, long access_tm, long write_tm, uint timeout = 0, OpenFileFlags oflags = OpenFileFlags.openOriginal | OpenFileFlags.openAvailable)
        {
            return Try(() =>
            {
                File.SetCreationTimeUtc(file_name, DateTime.FromFileTimeUtc(create_tm));
                File.SetLastAccessTimeUtc(file_name, DateTime.FromFileTimeUtc(access_tm));
                File.SetLastWriteTimeUtc(file_name, DateTime.FromFileTimeUtc(write_tm));
            });
        }

        public long GetFileSize(string file_name, uint timeout = 0) { return new FileInfo(file_name).Length; }
        public bool IsExistingFile(string file_name) { return File.Exists(file_name); }
        public bool IsExistingDir(string file_name) { return Directory.Exists(file_name); }

        public IFileHandle OpenFile(string file_name, EFileAccess dwDesiredAccess, EFileShare dwShareMode, EFileMode dwCreationDisposition,
            FileAttributes dwFlagsAndAttributes = FileAttributes.Normal, uint timeout = 0, OpenFileFlags oflags = OpenFileFlags.openMappedPath | OpenFileFlags.openOriginal | OpenFileFlags.openAvailable)
        {
            throw new NotSupportedException("File handles belong to the native file layer, which is not in this build");
        }

        public IFindHandle OpenFileFinder(string file_name, FindData res)
        {
            throw new NotSupportedException("Find handles belong to the native file layer, which is not in this build");
        }

        public int AddTcpFileSystem(TcpFsCreateData remote_server_info) { throw new NotSupportedException("Remote file systems are not in this build"); }
        public bool RemoveTcpFileSystems() { return true; }
        public void Dispose() { }
    }
}
