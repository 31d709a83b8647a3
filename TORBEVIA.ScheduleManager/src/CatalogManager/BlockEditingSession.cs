using System;
using System.IO;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.ScheduleManager.CatalogManager
{
    // methods for the external editor and the main app too
    // find block file call methods from MediaDay
    public class BlockEditingSession
    {
        /// <summary>
        /// Set in the constructor and never changed; OpenSession and CommitChanges both depend on
        /// them.
        /// </summary>
        IMediaBlockManager _blockManager;
        IMediaDayManager _dayManager;
        IScheduleTypesFactory _schTypeFactory;
        /// <summary>
        /// Both stay null until OpenSession reaches BeginEdit; CloseSession allows for that with
        /// null-conditional disposal.
        /// </summary>
        BELTEZO.ProtectedFile _protectedFile;
        BELTEZO.ProtectedFile.Session _session;
        BELTEZO.OpenModes _fileOpenMode;

        public BlockEditingSession(IMediaBlockManager blockManager, IMediaDayManager dayManager, IScheduleTypesFactory schTypeFactory, BELTEZO.OpenModes fileOpenMode = BELTEZO.OpenModes.OpenOrCreate)
        {
            _blockManager = blockManager;
            _dayManager = dayManager;
            _fileOpenMode = fileOpenMode;
            _schTypeFactory = schTypeFactory;
        }

        public IMediaBlock OldBlock { get; private set; }
        public IMediaBlock NewBlock { get; private set; }

        /// <summary>
        /// Open session to edit block from file
        /// </summary>
        /// <param name="mediBlockId">media block id</param>
        /// <returns></returns>
        public bool OpenSession(string mediBlockId)
        {
            // A false return here leaves OldBlock null and NewBlock as it was, so callers must
            // check the result before using either property.
            OldBlock = _blockManager.FindBlock(mediBlockId);
            if(OldBlock == null)
            {
                MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Error, string.Format("Can`t find existing block by blockId:{0}", mediBlockId), "OpenSession");
                return false;
            }

            var blockFile = _dayManager.GetBlockFile(OldBlock);
            if (blockFile == null)
            {
                MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Error, string.Format("Can`t find block file by old block with Id:{0}", mediBlockId), "OpenSession");
                return false;
            }

            try
            {
                // read whole file
                _protectedFile = new BELTEZO.ProtectedFile(blockFile.FullName);
                // If the constructor succeeds but BeginEdit throws, _protectedFile is left open;
                // CloseSession still disposes it.
                _session = _protectedFile.BeginEdit(BELTEZO.ProtectedFile.FCC_blok, _fileOpenMode);
                
                // When the file's revision is ahead of the cached block, the file wins and is
                // parsed again; an equal or older revision keeps a clone of the cached block.
                if (OldBlock.Revision < _session.Info.Revision)
                {
                    // a new block has been added - that means that an external user change scedule!!!
                    // read media block from file
                    NewBlock = ReadNewMediaBlock(blockFile, _session);
                }
                else
                {
                    // A clone lets the caller edit NewBlock while OldBlock stays as it was for
                    // comparison.
                    NewBlock = (IMediaBlock)OldBlock.Clone();
                }
            }
            catch(Exception e)
            {
                MediaScheduleServerManager.DebugStream.WriteException(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// External editor and the main application have different approaches to change media blocks
        /// </summary>
        /// <returns></returns>
        public bool CommitChanges()
        {
            // Requires a successful OpenSession first; with no session, _session is null, the call
            // throws, and the catch returns false.
            try
            {
                // we add to block a new revision
                // and save it to file
                MediaBlockFormatter formatter = new MediaBlockFormatter(_schTypeFactory);
                IValueContainer container = formatter.Serialize(NewBlock);

                byte[] bytes;
                int size = 0;
                using (var ms = new MemoryStream())
                {
                    BELTEZO.ChunkStorage.Save(container, ms);
                    // GetBuffer returns the whole backing array, which can be longer than the
                    // data, so only the first ms.Length bytes are written.
                    bytes = ms.GetBuffer();
                    size = (int)ms.Length;
                }

                _session.Save(bytes, 0, size);

                var message = string.Format("Update media block. Media block time {0}, revision {1}", NewBlock.StartTime, NewBlock.Revision);
                MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Info, message, "WriteMediaBlockToFile");

                // The revision is raised only after Save succeeds; if Save throws, NewBlock keeps
                // its old revision.
                _schTypeFactory.UpdateMediaBlock(NewBlock, NewBlock.Revision + 1);
            }
            catch (Exception e)
            {
                MediaScheduleServerManager.DebugStream.WriteException(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the block from the session's content. Id and short id come from the file path,
        /// the date from OldBlock, and the revision from the file, so the result is not the stale
        /// cache.
        /// </summary>
        IMediaBlock ReadNewMediaBlock(FileInfo blockFile, BELTEZO.ProtectedFile.Session session)
        {
            var content = session.GetContent();
            IValueContainer container = MediaScheduleExtensions.ToValueContainer(content);


            var mediaBlockData = new MediaBlockExternalData();
            // set mediaBlock id           
            mediaBlockData.Id = BlockReaderHepler.BlockIdFromFilePath(blockFile.FullName);
            // set mediaBlock short id
            mediaBlockData.ShortId = Path.GetFileNameWithoutExtension(blockFile.Name).ToUpper();
            // set schedule date
            mediaBlockData.Date = OldBlock.StartTime.Date;   
            // set mediaBlock revision from session 
            mediaBlockData.Revision = session.Info.Revision;

            MediaBlockFormatter formatter = new MediaBlockFormatter(_schTypeFactory);
            // mediaBlock from IValueContainer
            return formatter.Deserialize(container, mediaBlockData);
        }

        /// <summary>
        /// destroy m_session
        /// destroy m_protectedFile
        /// </summary>
        public void CloseSession()
        {
            _session?.Dispose();
            _protectedFile?.Dispose();
        }
    }
}
