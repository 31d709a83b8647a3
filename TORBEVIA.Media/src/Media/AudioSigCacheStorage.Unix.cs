using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using TORBEVIA;
using TORBEVIA.Core;
using TORBEVIA.Media;

namespace TORBEVIA.Media
{
    /// <summary>
    /// Класс реализует хранение сигналограмм в кэше.
    /// </summary>
    internal partial class AudioSigCacheStorage
    {
        /// <summary>
        /// Имя директории для сигналограммы.
        /// </summary>
        const string _dirName = "ss16";

        /// <summary>
        /// Параметр конфигурационного файла, определяющий имя корневой директории.
        /// </summary>
        const string _d3RootProperty = "D3Root";

        /// <summary>
        /// Свойство "Имя свойства не найденно".
        /// </summary>
        const string _propertyWasNotFound = "Property: {0} was not found";

        /// <summary>
        /// Свойство "SignalogramCacheFormat".
        /// </summary>
        const string _sigCacheFormat = "SignalogramCacheFormat";

        /// <summary>
        /// Свойство "Неизвестный формат".
        /// </summary>
        const string _unknownForamtMsg = "Unknown format";

        /// <summary>
        /// Свойство "WriteSignalogram".
        /// </summary>
        const string _writeSignalogramProp = "WriteSignalogram";

        /// <summary>
        /// Свойство "Нижняя граница" в значениях ключа сигналограммы.
        /// </summary>
        const string _lowerBoundProp = "lwb";

        /// <summary>
        /// Свойство "Полнота" в значениях ключа сигналограммы.
        /// </summary>
        const string _fullnessProp = "fl";

        /// <summary>
        /// Свойство "Число кэшэлементов" в значениях ключа сигналограммы.
        /// </summary>
        const string _cacheContainerProp = "CacheContainer Count";

        /// <summary>
        /// Логгер.
        /// </summary>
        IDebugLogStream _debugLogStream;

        /// <summary>
        /// Путь к .ss16-файлу.
        /// </summary>
        string _filePath;

        /// <summary>
        /// Имя корневой директории.
        /// </summary>
        string _d3RootPath;

        /// <summary>
        /// Тег для хранения/считывания сигналограммы в/из .ss16-файл.
        /// </summary>
        SS16v1Tag _ss16Tag = new SS16v1Tag();

        /// <summary>
        /// Сериализатор.
        /// </summary>
        DataContractSerializer _serializer = new DataContractSerializer(typeof(ValueContainer));

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="filePath">Путь к .ss16-файлу.</param>
        /// <param name="debugLog">Протокол</param>
        /// <param name="storage">Значение параметра D3Root конфигурационного файла.</param>
        public AudioSigCacheStorage(string filePath, IDebugLog debugLog, string storage)
        {
            // Both paths are assigned inside the check, so the fields are already set when the
            // exception is thrown; null and empty strings are rejected alike.
            if (string.IsNullOrEmpty(_filePath = filePath) || string.IsNullOrEmpty(_d3RootPath = storage)) { throw new ArgumentNullException(); }
            if (debugLog == null) { throw new ArgumentNullException(); }

            _debugLogStream = debugLog.GetStream(this.GetType().Name);
        }

        /// <summary>
        /// Признак сетевого пути.
        /// </summary>
        bool IsNetworkPath
        {
            // A path starting with two backslashes is treated as a UNC share; only then is the
            // cache placed under the D3Root directory.
            get { return _filePath.StartsWith("\\\\"); }
        }


        /// <summary>
        /// Получить FileInfo файла в кеше для сигналограммы.
        /// </summary>
        FileInfo GetFileInfo()
        {
            FileInfo fileInfo = null;

            // For local files the combined path is just "ss16", so the cache root is relative to
            // the process's current directory.
            string ss16Path = Path.Combine(IsNetworkPath ? _d3RootPath : string.Empty, _dirName);
            DirectoryInfo ss16Dir = new DirectoryInfo(ss16Path);

            if (!ss16Dir.Exists)
            {
                try
                {
                    // Only IOException is caught and logged; any other failure here, such as
                    // missing access rights, reaches the caller.
                    ss16Dir.Create();
                }
                catch (IOException iex)
                {
                    string expIOEx = _debugLogStream.ExpandException(iex);
                    _debugLogStream.Write(LogLevelEnum.Error, expIOEx, "GetFileInfo");

                    return null;
                }
            }

            // Empty entries are dropped, so the leading double backslash of a UNC path adds no
            // empty folder names. Only the platform separator is used to split.
            string[] subDirs = _filePath.Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
            // The bound is Length - 2, so every segment except the last (the file name) becomes a
            // nested directory under the cache root.
            for (int i = 0, loopTo = subDirs.Length - 2; i <= loopTo; i++)
            {
                string path = subDirs[i];

                // у имени диска отбрасывается двоеточие.
                if (path.EndsWith(":"))
                    path = path.TrimEnd(':');

                // The segment is used as a search pattern, so a name containing '*' or '?' could
                // match another existing directory.
                IEnumerable<DirectoryInfo> dirs = ss16Dir.EnumerateDirectories(path);

                if (!dirs.Any())
                {
                    ss16Dir = ss16Dir.CreateSubdirectory(path);
                }
                else
                {
                    ss16Dir = dirs.First();
                }
            }

            // The cache file keeps the source's name with its extension replaced, so "a.wav" maps
            // to "a.ss16" in the mirrored folder.
            string s16Name = string.Format("{0}.{1}", Path.GetFileNameWithoutExtension(subDirs.Last()), _dirName);

            FileInfo[] files = ss16Dir.GetFiles(s16Name);

            // When no cache file exists yet, a FileInfo for a path that does not exist is
            // returned; callers must check Exists before reading.
            if (!files.Any())
            {
                string sigFilePath = Path.Combine(ss16Dir.FullName, s16Name);
                fileInfo = new FileInfo(sigFilePath);
            }
            else
            {
                fileInfo = files.First();
            }

            return fileInfo;
        }
    }
}
