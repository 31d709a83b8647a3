/*
 * Caches block templates stored as .blk files in one folder, keyed by lowercase file name. The key
 * set is built once, on first use, from the files found at that time, with null values as
 * placeholders. GetMediaBlockTemplate compares the file's last write time with the cached one and
 * reads the file again only when the time differs. Each caller gets a clone of the cached block,
 * not the cached instance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;

namespace TORBEVIA.Schedule.Types
{
    /// <summary>
    /// Хранилище шаблонов блоков
    /// </summary>
    public class MediaBlockTemplates : ScheduleManager.IMediaBlockTemplates
    {
        /// <summary>
        /// Keeps a parsed block together with the file time it was read at, so the cache can tell
        /// when the file has changed.
        /// </summary>
        private class BlockFile
        {
            public IMediaBlock Block;
            public DateTime LastWriteTime;
        }

        ConcurrentDictionary<string, BlockFile> _templates;
        string _storagePath;
        IScheduleTypesFactory _schFactory;
      
        private ConcurrentDictionary<string, BlockFile> Templates
        {
            get
            {
                // The dictionary is built on first access only. Files added to the folder later
                // are unknown to IsBlockTemplateExists until GetMediaBlockTemplate stores their
                // name.
                if (_templates == null)
                {
                    var dictionary = new ConcurrentDictionary<string,BlockFile>();
                    try
                    {
                        if (!String.IsNullOrEmpty(_storagePath))
                        {
                            var files = Directory.EnumerateFiles(_storagePath, "*.blk");
                            foreach (var file in files)
                            {
                                // Names are lowercased to match the lookups, and a null value
                                // means the name is known but not yet read.
                                dictionary.TryAdd(Path.GetFileNameWithoutExtension(file).ToLower(), null);
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        // If enumeration fails, an empty dictionary is still kept, so it is not
                        // retried on later calls.
                        Diagnostics.Debug.Fail(ex, "Can not enumerate template files in folder:" + _storagePath);
                    }
                    
                    _templates = dictionary;
                }
                return _templates;
            }
        }

        string GetTemplateFileName(string template_name)
        {
            return Path.Combine(_storagePath, template_name + ".blk");
        }

        public MediaBlockTemplates(string storage_path, IScheduleTypesFactory factory)
        {
            _storagePath = storage_path;
            _schFactory = factory;
        }

        public bool IsBlockTemplateExists(string template_name)
        {
            // A name whose read failed stays in the dictionary with a null value, so it still
            // counts as existing here.
            return Templates.ContainsKey(template_name.ToLower());
        }

        public IMediaBlock GetMediaBlockTemplate(string template_name)
        {
            template_name = template_name.ToLower();

            string file_name = GetTemplateFileName(template_name);

            DateTime lastModifyTime = DateTime.MinValue;
            try
            {
                // File.GetLastWriteTimeUtc does not throw for a missing file. It returns a fixed
                // time before year 1700 instead.
                lastModifyTime = File.GetLastWriteTimeUtc(file_name);

                // Если время изменения файла равно времени начала эпохи, то это ошибка. Мы возвращаем ноль в используем его в дальнейшем.
                if (lastModifyTime.Year < 1700)
                {
                    // new DateTime(0) equals DateTime.MinValue, so a missing file leads to the
                    // null return just below.
                    lastModifyTime = new DateTime(0);
                }
            }
            catch (Exception ex)
            {
                Diagnostics.Debug.Fail(ex, "Can not get modify time of block template with name:" + template_name);
                return null;
            }

            if (lastModifyTime == DateTime.MinValue)
            {
                return null;
            }

            BlockFile cachedBlock = null;
            // The cache is used only when it holds a parsed block with exactly the current file
            // time. Any change in the file's time causes it to be read again.
            if (Templates.TryGetValue(template_name, out cachedBlock) && cachedBlock != null && cachedBlock.LastWriteTime == lastModifyTime)
            {
                return (IMediaBlock)cachedBlock.Block.Clone();
            }

            IMediaBlock block = null;
            try
            {
                // Read errors are only reported, and block stays null.
                block = ScheduleManager.CatalogManager.BlockReaderHepler.ReadMediaBlockFromFile(DateTime.Now.Date, new FileInfo(file_name), _schFactory);
            }
            catch (Exception ex)
            {
                Diagnostics.Debug.Fail(ex, "Can not read block template with name:" + template_name);
            }
         
            if (block == null)
            {
                // A failed read leaves the name in the dictionary with a null value, so the next
                // call tries the file again.
                Templates[template_name] = null;
                return null;
            }

            var new_record = new BlockFile { Block = block, LastWriteTime = lastModifyTime };
            // Replaces any earlier record under this name with the new block and its time.
            Templates.AddOrUpdate(template_name, new_record, (k, v) => new_record);

            return (IMediaBlock)block.Clone();
        }
    }
}
