using System;
using System.Collections.Generic;
using System.IO;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    internal partial class AudioSigCacheStorage
    {
        /// <summary>
        /// Reads the cache file of the source (an "ss16v1" tag, the parameters, then for each container its lower
        /// bound, its fullness and its values) into list. False when there is no cache file, when it is older than
        /// the source file, or when it cannot be read.
        /// </summary>
        public bool ReadSignalogram(List<CacheContainer> list, out IValueContainer param)
        {
            param = null;
            var fileInfo = GetFileInfo();
            if (fileInfo == null || !fileInfo.Exists)
                return false;
            if (File.Exists(_filePath) && File.GetLastWriteTimeUtc(_filePath) > fileInfo.LastWriteTimeUtc)
                return false;
            var read = new List<CacheContainer>();
            try
            {
                using (var reader = new BinaryReader(fileInfo.OpenRead()))
                {
                    if (!_ss16Tag.TryReadSS16Tag(reader))
                        return false;
                    var paramBytes = reader.ReadBytes(reader.ReadInt32());
                    using (var ms = new MemoryStream(paramBytes))
                        param = (IValueContainer)_serializer.ReadObject(ms);
                    var formatValue = param.GetValue(_sigCacheFormat);
                    if (formatValue == null)
                        throw new InvalidDataException(string.Format(_propertyWasNotFound, _sigCacheFormat));
                    var format = (SignalogramCacheFormat)Convert.ToInt32(formatValue);
                    var count = Convert.ToInt32(param.GetValue(_cacheContainerProp));
                    for (int i = 0; i < count; i++)
                    {
                        var lowerBound = reader.ReadInt64();
                        var fullness = reader.ReadInt32();
                        var container = new CacheContainer(Math.Max(fullness, 1)) { LowerBound = lowerBound, Fullness = fullness };
                        read.Add(container);
                        var values = new float[fullness];
                        for (int j = 0; j < fullness; j++)
                        {
                            switch (format)
                            {
                                case SignalogramCacheFormat.Float: values[j] = reader.ReadSingle(); break;
                                case SignalogramCacheFormat.Short: values[j] = reader.ReadInt16() / (float)short.MaxValue; break;
                                default: throw new InvalidDataException(_unknownForamtMsg);
                            }
                        }
                        System.Runtime.InteropServices.Marshal.Copy(values, 0, container.Data, fullness);
                    }
                }
            }
            catch (Exception e)
            {
                foreach (var container in read)
                    container.Dispose();
                _debugLogStream.WriteException(e, fileInfo.FullName, "ReadSignalogram");
                return false;
            }
            if (read.Count == 0)
                return false;
            using (new DbgLock(list))
                list.AddRange(read);
            return true;
        }

        /// <summary> Writes the containers into the cache file of the source, as 32-bit floats. </summary>
        public bool WriteSignalogram(IValueContainer param, List<CacheContainer> list)
        {
            var fileInfo = GetFileInfo();
            if (fileInfo == null)
                return false;
            CacheContainer[] containers;
            using (new DbgLock(list))
                containers = list.ToArray();
            param.SetValue(_sigCacheFormat, (int)SignalogramCacheFormat.Float);
            param.SetValue(_cacheContainerProp, containers.Length);
            try
            {
                using (var writer = new BinaryWriter(fileInfo.Create()))
                {
                    _ss16Tag.CreateSS16Tag(writer);
                    using (var ms = new MemoryStream())
                    {
                        _serializer.WriteObject(ms, param);
                        writer.Write((int)ms.Length);
                        writer.Write(ms.ToArray());
                    }
                    foreach (var container in containers)
                    {
                        writer.Write(container.LowerBound);
                        writer.Write(container.Fullness);
                        var values = new float[container.Fullness];
                        System.Runtime.InteropServices.Marshal.Copy(container.Data, values, 0, container.Fullness);
                        foreach (var value in values)
                            writer.Write(value);
                    }
                }
            }
            catch (Exception e)
            {
                _debugLogStream.WriteException(e, fileInfo.FullName, _writeSignalogramProp);
                return false;
            }
            return true;
        }
    }
}
