using System;
using System.IO;

namespace Solrovan.FileIO
{
	/// <summary>
	/// Same values as the Win32 GENERIC_READ and GENERIC_WRITE bits, so they can be combined.
	/// </summary>
	[Flags]
	public enum EFileAccess : uint
    {
		GENERIC_READ	= 0x80000000,
		GENERIC_WRITE	= 0x40000000,
	}

	/// <summary>
	/// Same values as the Win32 CreateFile creation dispositions. The modes are exclusive and
	/// cannot be combined.
	/// </summary>
	public enum EFileMode :	uint
    {
		CREATE_NEW			= 1,
		CREATE_ALWAYS		= 2,
		OPEN_EXISTING		= 3,
		OPEN_ALWAYS			= 4,
		TRUNCATE_EXISTING	= 5,
	}

	/// <summary>
	/// Same values as the Win32 FILE_SHARE bits, so they can be combined.
	/// </summary>
	[Flags]
	public enum EFileShare : uint
    {
		FILE_SHARE_READ		= 1,
		FILE_SHARE_WRITE	= 2,
		FILE_SHARE_DELETE	= 4,
	}

    /// <summary>
    /// Same values as the Win32 MoveFileEx flags.
    /// </summary>
    [Flags]
	public enum MoveFileFlags : uint
    {
		/// <summary>
		/// If a file named lpNewFileName exists,
		/// the function replaces its contents with
		/// the contents of the lpExistingFileName file, 
		/// provided that security requirements regarding
		/// access control lists (ACLs) are met.
		/// </summary>
		MOVEFILE_REPLACE_EXISTING	= 0x00000001,
		/// <summary>
		/// If the file is to be moved to a different
		/// volume, the function simulates the move by using
		/// the CopyFile and DeleteFile functions.
		/// </summary>
		MOVEFILE_COPY_ALLOWED		= 0x00000002,
	}

    /// <summary>
    /// Flags that choose which copy of a file the file layer opens.
    /// </summary>
    [Flags]
    public enum OpenFileFlags : uint
    {
        openLocalCopy       = 0x00000001,
        openMappedPath      = 0x00000002,
        openOriginal        = 0x00000004,
        openAvailable       = 0x00000008,
        openDiffRemote      = 0x00000010,
    }

    /// <summary>
    /// move method
    /// </summary>
    public enum ESeekOrigin :  uint
    {
        /// <summary>
        /// Same values as the Win32 SetFilePointer move methods.
        /// </summary>
        FILE_BEGIN      = 0,
        FILE_CURRENT    = 1,
        FILE_END        = 2,
    }

	/// <summary>
	/// File system access through the suite's file layer, which can include remote TCP file
	/// systems. It must be disposed.
	/// </summary>
	public interface IFileSys : IDisposable
    {
        FileAttributes GetFileAttribs(string file_name);
        bool SetFileAttribs(string file_name, FileAttributes attributes);
        bool DelFile(string file_name);
        bool MovFile(string old_file_name, string new_file_name);
        bool MovFileEx(string old_file_name, string new_file_name, MoveFileFlags flags);
        bool CreateDir(string file_name);
        bool CheckPathAndCreateDirs(string path_to_create);
        /// <summary>
        /// timeout 0 is the default. The oflags default is openOriginal | openAvailable, which is
        /// 0xC.
        /// </summary>
        long GetLastWriteTime(string file_name, uint timeout = 0, OpenFileFlags oflags = OpenFileFlags.openOriginal | OpenFileFlags.openAvailable);
        bool GetFileTimes(string file_name, out long create_tm, out long access_tm, out long write_tm, uint timeout = 0, OpenFileFlags oflags = OpenFileFlags.openOriginal | OpenFileFlags.openAvailable);
        bool SetFileTimes(string file_name, long create_tm, long access_tm, long write_tm, uint timeout = 0, OpenFileFlags oflags = OpenFileFlags.openOriginal | OpenFileFlags.openAvailable);
        long GetFileSize(string file_name, uint timeout = 0);
        bool IsExistingFile(string file_name);
        bool IsExistingDir(string file_name);
        /// <summary>
        /// The default oflags add openMappedPath, giving 0xE.
        /// </summary>
        IFileHandle OpenFile(string file_name, 
                      EFileAccess dwDesiredAccess,
                      EFileShare dwShareMode,
                      EFileMode dwCreationDisposition,
                      FileAttributes dwFlagsAndAttributes = FileAttributes.Normal,
                      uint timeout = 0,
                      OpenFileFlags oflags = OpenFileFlags.openMappedPath | OpenFileFlags.openOriginal | OpenFileFlags.openAvailable);
        /// <summary>
        /// Fills res with the first match; continue with FindNext on the returned handle.
        /// </summary>
        IFindHandle OpenFileFinder(string file_name, FindData res);

        /// <summary>
        /// Adds a remote file system and returns an int; RemoveTcpFileSystems removes all of them.
        /// </summary>
        int AddTcpFileSystem(TcpFsCreateData remote_server_info);
        bool RemoveTcpFileSystems();
	}
}
