/*
 * Loads a whole file into memory and returns it one line at a time. A line is decoded as UTF-8
 * when the file starts with a UTF-8 BOM or when the line starts with "%U" after trimming, and with
 * Encoding.Default otherwise.
 */
using System;
using System.IO;
using System.Text;

namespace TORBEVIA.Core.Helpers
{
    public class IniReader
    {
        bool _BomUtf8;
        int _i, _j;
        byte[] _file;

        public IniReader(string path)
        {
            _file = File.ReadAllBytes(path);

            if (_file.Length >= 3 && _file[0] == 0xEF && _file[1] == 0xBB && _file[2] == 0xBF)
            {
                _BomUtf8 = true;
                _i = _j = 3;
            }
        }

        public string ReadLine()
        {
            if (_i >= _file.Length)
                return null;

            // Lines end only at '\n', so a '\r' before it stays in the returned line.
            while (_i < _file.Length && _file[_i] != '\n')
                _i++;

            var line = (_BomUtf8 ? Encoding.UTF8 : Encoding.Default).GetString(_file, _j, _i - _j);

            var trim = line.Trim();

            if (!_BomUtf8 && trim.Length >= 2)
                if (trim.IndexOf("%U") == 0)
                    line = Encoding.UTF8.GetString(_file, _j, _i - _j);

            _i++;
            _j = _i;

            return line;
        }
    }
}
