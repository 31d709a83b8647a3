using System;
using TORBEVIA.Core;
using TORBEVIA.Core.Helpers;
using TORBEVIA.Schedule.Types;
using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace TORBEVIA.Schedule.TypesFactory
{
    /// <summary>
    /// Класс сериализации-десериализации списка объектов
    /// </summary>
    /// 
    [DataContract(Namespace = "http://media.example")]
    [KnownType(typeof(RmtElem))]
    
    class Rmt : IRmt, ICloneable
    {
        /// <summary>
        /// Cписок объектов RmtElem
        /// </summary>
        /// 
        List<IRmtElem> _RmtElems = new List<IRmtElem>();

        /// <summary>
        /// Конструктор
        /// </summary>
        /// 
        public Rmt()
        {
            _RmtElems = new List<IRmtElem>();
        }

        /// <summary>
        /// Deep copy of the list: each element is cloned. The field initializer guarantees the list
        /// exists before Add.
        /// </summary>
        public Rmt(Rmt rmt)
        {
            if (rmt.RmtElems != null)
            {
                foreach (var cliprmt in rmt.RmtElems)
                {
                    // An element whose Clone does not return an IRmtElem is added as null.
                    var c = cliprmt.Clone() as IRmtElem;
                    RmtElems.Add(c);
                }
            }
        }

        /// <summary>
        /// Клонирование объекта
        /// </summary>
        public object Clone()
        {
            return new Rmt(this);
        }


        /// <summary>
        /// Свойство списка RmtElem
        /// </summary>
        /// 
        [DataMember]
        public List<IRmtElem> RmtElems
        {
            get { return _RmtElems; }
            set { _RmtElems = value; }
        }
    }
    /// <summary>
    /// Класс сериализации-десериализации объекта
    /// </summary>
    /// 
    [DataContract(Namespace = "http://media.example")]
    public class RmtElem : IRmtElem,ICloneable
    {
        /// <summary>
        /// Имя элемента, одинаковое для всех регионов
        /// </summary>
        /// 
        string _ShName;
        /// <summary>
        /// Имя элемента, для текущего региона
        /// </summary>
        /// 
        string _Name;
        /// <summary>
        /// Список событий - массив байт
        /// </summary>
        byte[] _Cmd;
        /// <summary>
        /// Назначение элемента:
        /// 0 - обычный
        /// 1 - камео
        /// 2 - старт-файл
        /// </summary>
        /// 
        int _AtStart;
        /// <summary>
        /// Длина пре-ролла в кадрах
        /// </summary>
        /// 
        int _Preroll;
        /// <summary>
        /// Строка расширенных кодов {язык страны}{описание}{код ASCII пробела (0x20)}{код ASCII выхода каретки (0xD)}
        /// </summary>
        /// 
        string _ExtStr;

        #region Конструкторы, деструкторы.
        public RmtElem()
        {
            _ShName = "";
            _Name = "";
            _Cmd = new byte[0];
            _AtStart = 0;
            _Preroll = 0;
            _ExtStr = "";
        }

        public RmtElem(RmtElem rmt_elem)
        {
            _ShName = rmt_elem.ShName;
            _Name = rmt_elem.Name;
            // The Cmd array is assigned by reference, so the copy and the source share the same
            // bytes.
            _Cmd = rmt_elem.Cmd;
            _AtStart = rmt_elem.AtStart;
            _Preroll = rmt_elem.Preroll;
            _ExtStr = rmt_elem.ExtStr;
        }

        /// <summary>
        /// Клонирование объекта 
        /// </summary>
        public object Clone()
        {
            return new RmtElem(this);
        }
        #endregion
        #region Свойства класса.
        /// <summary>
        /// Имя элемента, одинаковое для всех регионов
        /// </summary>
        /// 
        [DataMember, D2StorePath("ELEM/ShName", null, D2StoreStoreType.Value)]
        public string ShName
        {
            get { return _ShName; }
            set { _ShName = value; }
        }
        /// <summary>
        /// Имя элемента, для текущего региона
        /// </summary>
        /// 
        [DataMember, D2StorePath("ELEM/Name", null, D2StoreStoreType.Value)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        /// <summary>
        /// Список событий - массив байт
        /// </summary>
        [DataMember, D2StorePath("ELEM/Cmd", null, D2StoreStoreType.Value)]
        public byte[] Cmd
        {
            get { return _Cmd; }
            set { _Cmd = value; }
        }
        /// <summary>
        /// Назначение элемента:
        /// 0 - обычный
        /// 1 - камео
        /// 2 - старт-файл
        /// </summary>
        /// 
        [DataMember, D2StorePath("ELEM/AtStart", null, D2StoreStoreType.Value)]
        public int AtStart
        {
            get { return _AtStart; }
            set { _AtStart = value; }
        }
        /// <summary>
        /// Длина пре-ролла в кадрах
        /// </summary>
        /// 
        [DataMember, D2StorePath("ELEM/Preroll", null, D2StoreStoreType.Value)]
        public int Preroll
        {
            get { return _Preroll; }
            set { _Preroll = value; }
        }
        /// <summary>
        /// Строка расширенных кодов {язык страны}{описание}{код ASCII пробела (0x20)}{код ASCII выхода каретки (0xD)}
        /// </summary>
        /// 
        [DataMember, D2StorePath("ELEM/ExtStr", null, D2StoreStoreType.Value)]
        public string ExtStr
        {
            get { return _ExtStr; }
            set { _ExtStr = value; }
        }
        #endregion
        /// <summary>
        /// Метод запоняет объект данными из строки
        /// </summary>
        /// 
        /// <param name="str">строка, из которой читаем данные</param>
        ///
        /// <returns>количество считанных символов</returns>
        /// 
        public int ReadElemFromString(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                Diagnostics.Debug.WriteLine("Empty string");
                return -1;
            }

            int len = str.Length;

            int value;
            string bad_string = str;

            // Длина имени
            if (!string.IsNullOrEmpty(HexConverter.SafeScanInt(bad_string, "%03d", 3, out value)))
            {
                return -1;
            }

            // A length must be between 0 and 2000 and must not exceed the characters left after
            // the prefix. A larger value cannot fit in the string.
            if ((value < 0) || (value > 2000) || (value > bad_string.Length - 3))
            {
                TORBEVIA.Diagnostics.Debug.WriteLine("Can not read Name Bad len");
                return -1;
            }

            bad_string = bad_string.Substring(3);

            // Имя
            var name_ext = bad_string.Substring(0, value);
            // A non-negative result is the index where the extended codes begin. Everything from
            // that index on goes to ExtStr instead of Name.
            int ext_start = HexConverter.FromExtStr(name_ext);
            if(ext_start >= 0)
            {
                Name = name_ext.Substring(0, ext_start);
                ExtStr = name_ext.Substring(ext_start);
            }
            else
            {
                Name = name_ext;
            }

            bad_string = bad_string.Substring(value);

            // Длина короткого имени
            if (!string.IsNullOrEmpty(HexConverter.SafeScanInt(bad_string, "%03d", 3, out value)))
            {
                return -1;
            }

            if ((value < 0) || (value > 2000) || (value > bad_string.Length - 3))
            {
                TORBEVIA.Diagnostics.Debug.WriteLine("Can not read ShName Bad len");
                return -1;
            }

            bad_string = bad_string.Substring(3);

            // Короткое имя
            ShName = bad_string.Substring(0, value);

            bad_string = bad_string.Substring(value);

            // Размер Cmd
            int cmd_size;
            if (!string.IsNullOrEmpty(HexConverter.SafeScanInt(bad_string, "%03d", 3, out cmd_size)))
            {
                return -1;
            }

            if (cmd_size > len)
            {
                TORBEVIA.Diagnostics.Debug.WriteLine("Can not read CmdSize Bad CmdSize");
                return -1;
            }

            bad_string = bad_string.Substring(3);

            if (cmd_size > -1)
            {
                // Cmd is replaced only when the size is not negative. With a size of -1 the
                // previous Cmd array is kept and the loop does not run.
                Cmd = new byte[cmd_size];
            }

            for (int i = 0; i < cmd_size; ++i)
            {
                if (!string.IsNullOrEmpty(HexConverter.SafeScanInt(bad_string, "%02x", 2, out value)))
                {
                    return -1;
                }
                Cmd[i] = (byte)value;
                bad_string = bad_string.Substring(2);
            }
            // AtStart is a single character, so only values 0 to 9 survive a save and read round
            // trip.
            if (bad_string.Length < 1)
            {
                return -1;
            }
            string s = bad_string.Substring(0, 1);
            AtStart = int.Parse(s);

            bad_string = bad_string.Substring(1);//Назначение для пре-ролла
            int tmp;
            if (!string.IsNullOrEmpty(HexConverter.SafeScanInt(bad_string, "%08x", 8, out tmp)))
            {//prepare rolling
                return -1;
            }
            Preroll = tmp;
            bad_string = bad_string.Substring(8);//prepare rolling

            // The number of characters consumed. Trailing text after Preroll is left for the
            // caller, for example the next element.
            return (str.Length - bad_string.Length);
        }
        /// <summary>
        /// Сохраняет объект в строке
        /// </summary>
        /// 
        /// <returns>строка с объектом</returns>
        /// 
        public string SaveElemToString()
        {
            var cmd_size = Cmd.Length;

            var name_ext = Name + ExtStr;

            // Each length is padded to three digits. A round trip therefore needs lengths from 0
            // to 999.
            string save_str = string.Format("{0}{1}", name_ext.Length.ToString().PadLeft(3, '0'), name_ext);

            save_str += ShName.Length.ToString().PadLeft(3, '0');
            save_str += ShName;

            // Размер Cmd
            save_str += cmd_size.ToString().PadLeft(3, '0');
            for (int i = 0; i < cmd_size; ++i)
            {
                save_str += HexConverter.ByteToHex(Cmd[i]);
            }

            // Written as a decimal number of any width. The reader takes exactly one character
            // back.
            save_str += AtStart;

            // Preroll
            var bytes = System.BitConverter.GetBytes(Preroll);
            // The bytes are written in reverse order, so the hex digits come out most significant
            // first on a little-endian host. For example, 25 becomes "00000019", which the reader
            // parses as an 8-digit hex number.
            for (var i = bytes.Length - 1; i >= 0; --i)
            {
                save_str += HexConverter.ByteToHex(bytes[i]);
            }

            return save_str;
        }
    }
}
