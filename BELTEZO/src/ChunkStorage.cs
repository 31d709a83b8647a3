/*
 * Reads and writes a tree of named values and containers in a binary chunk format, and converts
 * the same tree to and from XML. Saving first collects the name of each node visited by the
 * ForEach walk into a table sorted by byte length and then by bytes, writes that table, and then
 * writes containers depth first: each header, then its values, then its child containers. Loading
 * checks the signature, reads the name table, then reads the same tree, resolving name ids through
 * the table. A separate list-shaped record format is written by SaveFb and read by FbLoad. The XML
 * conversion encodes names that are not valid element names and records each value's type in a dt
 * attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Threading;
using System.IO;
using TORBEVIA.Core;
using NetHelpers.Serialization;
using NetHelpers;
using TORBEVIA.Core.Helpers;


namespace BELTEZO
{
    #region ChunkStorage
    
    /// <summary>
    /// An instance holds the stream and reader used for loading. Load fills NameTable before any
    /// GetName call, so LoadValue and LoadContainer work only after it. The static Save and
    /// conversion members need no instance.
    /// </summary>
    public unsafe class ChunkStorage : IDisposable
    {
        /// <summary>
        /// String encodings stored in ValueHeader.SubType. LoadValue handles the first three; a
        /// nonzero-length string with any other subtype leaves its node null and throws.
        /// </summary>
        private enum ValueSubtypes : byte
        {
            TVST_ZERO,
            TVST_LEGACY_STR,
            TVST_UTF16_LE,
            Reserved3,
            Reserved4,
            Reserved5
        }

        /// <summary>
        /// One-byte type codes. DWORD and INT share code 2, and LoadValue reads code 2 back as
        /// UInt32 whatever type was saved. UNDEFINED and WSTR have no case in LoadValue and make it
        /// throw.
        /// </summary>
        private enum ValueTypes : byte
        {
            TVTYPE_UNDEFINED = 0,
            TVTYPE_STRING    = 1,
            TVTYPE_DWORD     = 2,
            TVTYPE_INT       = 2,
            TVTYPE_INT64     = 3,
            TVTYPE_DOUBLE    = 4,
            TVTYPE_FLOAT     = 5,
            TVTYPE_BINARY    = 6,
            TVTYPE_WSTR      = 11
        }


        /// <summary>
        /// Pack = 1 removes padding, so the struct occupies exactly the 21 bytes of its fields
        /// (4+1+4+4+4+4), with no gaps between them.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        private struct ContainerHeader
        {
            public uint Tag;//4
            public byte Flags;//1
            public int NameId;//4
            public int NumOfValues;//4
            public int NumOfContainers;//4
            /// <summary>
            /// SaveContainer writes 0 here, and LoadContainer does not use the value.
            /// </summary>
            public int SizeOfValues;//4
        }

        /// <summary>
        /// Packed to 7 bytes (1+4+1+1). Each value's payload follows directly after this header in
        /// the stream.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        private struct ValueHeader
        {
            public byte Flags;
            public int NameId;
            public ValueTypes Type;
            public ValueSubtypes SubType;
        }

        /// <summary>
        /// Four-character tags that open each binary container and the two record kinds of the list
        /// format. SignatureBegin02 starts the streams written by Save.
        /// </summary>
        private static readonly uint FCC_cont = NetHelpers.FCCHelper.ToFourCC("cont");
        private static readonly uint SignatureBegin02 = NetHelpers.FCCHelper.ToFourCC("cs02");
        private static readonly uint FCC_RMT_LIST = NetHelpers.FCCHelper.ToFourCC("rmtl");
        private static readonly uint FCC_RMT_ELEM = NetHelpers.FCCHelper.ToFourCC("rmte");
        /// <summary>
        /// Load compares the first two characters with this text, then parses the next two as a
        /// version number that must equal 2.
        /// </summary>
        private const string SignatureBegin = "cs";

        System.IO.Stream Source = null;
        System.IO.BinaryReader Reader = null;
        /// <summary>
        /// Names read by LoadNameTable and indexed by the NameId fields of the headers. It is null
        /// until Load runs.
        /// </summary>
        List<string> NameTable = null;


        public ChunkStorage(System.IO.Stream src)
        {
            Source = src;
            // The reader decodes chars with the default code page. This governs ReadChars in Load,
            // in ReadString and in the TVST_ZERO string case.
            Reader = new System.IO.BinaryReader(src,Encoding.Default);
        }

       /// <summary>
       /// Expects the text "cs" and then two characters that parse to 2, for example "02"; anything
       /// else throws. A non-numeric pair makes Convert.ToInt32 throw a FormatException.
       /// </summary>
       public IValueContainer Load()
        {
            char[] begin_signature = Reader.ReadChars(2);
            if (new string(begin_signature) != SignatureBegin) throw new Exception("Begin signature mismatch");

            int format_version = Convert.ToInt32(new string(Reader.ReadChars(2)));
            if (format_version != 2) throw new Exception("Wrong file format version");

            // The name table must be read before the tree, because every header refers to its name
            // by index into it.
            LoadNameTable();
            IValueContainer result = LoadData();
            return result;
        }

        /// <summary>
        /// Reads the list written by SaveFb: a list tag, a count, then that many entries, each
        /// loaded into a new child container of the given one. Returns false at the first wrong tag
        /// or failed entry, and children added before that stay in the container.
        /// </summary>
        public bool FbLoad(IValueContainer container)
        {
            int token = Reader.ReadInt32();
            if (token != FCC_RMT_LIST) return false;

            int num_elements = Reader.ReadInt32();

            for (; num_elements > 0; num_elements--)
            {
                // Children are named by the countdown value, so a count of 3 yields children named
                // "3", "2" and "1", in that order.
                IValueContainer item_container = container.CreateContainer(num_elements.ToString());
                if (!LoadFromFb(item_container)) return false;
                container.AddContainer(item_container);
            }
            return true;
        }

        /// <summary>
        /// Reads a 32-bit length and rejects a negative one or, when the stream can seek, one
        /// larger than the bytes left. With Length 100 and Position 96, a length of 8 throws.
        /// </summary>
        int ReadLength()
        {
            int len = Reader.ReadInt32();
            if (len < 0 || (Source.CanSeek && len > Source.Length - Source.Position)) throw new Exception("Wrong data size");
            return len;
        }

        /// <summary>
        /// Reads a length-prefixed char sequence and cuts it at the first NUL. The "ab\0" that
        /// WriteString writes for "ab" (length 3) therefore reads back as "ab".
        /// </summary>
        string ReadString()
        {
            int len = ReadLength();
            string name = new string(Reader.ReadChars(len));
            int term = name.IndexOf('\0');
            if (term >= 0)
            {
                name = name.Substring(0, term);
            }
            return name;
        }

        /// <summary>
        /// Consumes one byte and reports whether it is zero. Callers use it to require zero marker
        /// bytes at fixed points of a record.
        /// </summary>
        bool xxxCheck()
        {
            byte cond = Reader.ReadByte();
            if (cond != 0) return false;
            return true;
        }

        /// <summary>
        /// Expects two zero bytes, a count, then for each entry a string, an Int32 and a zero byte,
        /// and fills a string-to-int dictionary. The dictionary is set on the value before it is
        /// filled, so a false return leaves the entries read so far in place. A repeated key makes
        /// Dictionary.Add throw.
        /// </summary>
        public bool LoadPaths(IValue value)
        {
            if (!xxxCheck()) return false;
            if (!xxxCheck()) return false;
            int num_elements = ReadLength();

            Dictionary<string, int> paths = new Dictionary<string, int>(num_elements);
            value.Value = paths;

            for (int i = 0; i < num_elements; i++)
            {
                string key = ReadString();
                int val = Reader.ReadInt32();

                
                paths.Add(key, val);

                if (!xxxCheck()) return false;
            }
            return true;
        }

        /// <summary>
        /// Reads one entry in the order SaveFbContent writes it: tag, ShName, Name, length-prefixed
        /// Cmd, AtStart, Preroll, a flag byte and, when the flag is nonzero, an ExtStr followed by
        /// a zero byte.
        /// </summary>
        bool LoadFromFb(IValueContainer fb_container)
        {
            int token = Reader.ReadInt32();
            if (token != FCC_RMT_ELEM) return false;

            string shname = ReadString();
            fb_container.AddValue("ShName", shname);
            string name = ReadString();
            fb_container.AddValue("Name", name);

            int len = ReadLength();
            // A zero-length Cmd adds no value, so an entry saved with a null or empty Cmd comes
            // back without a Cmd value.
            if (len != 0)
            {
                byte[] cmd = Reader.ReadBytes(len);
                fb_container.AddValue("Cmd", cmd);
            }

            int at_start = Reader.ReadInt32();
            fb_container.AddValue("AtStart", at_start);

            int preroll = Reader.ReadInt32();
            fb_container.AddValue("Preroll", preroll);

            byte cond = Reader.ReadByte();
            // A zero flag ends the entry, with no ExtStr and no trailing zero byte to read.
            if (cond == 0) return true;

            string ext_str = ReadString();
            fb_container.AddValue("ExtStr", ext_str);

            if (!xxxCheck()) return false;

            return true;
        }

        /// <summary>
        /// Name table entry. Index stays -1 until TableOfNames.BuildIndex numbers the sorted
        /// entries. ByteString caches the default-code-page bytes, which both the ordering and the
        /// saved table use.
        /// </summary>
        class NameTableItem : IComparable<NameTableItem>, IEquatable<NameTableItem>
        {
            public NameTableItem(string s)
            {
                Name = s;
            }
            public string Name;
            public int Index = -1;

            byte[] _ByteString;
            public byte[] ByteString
            {
                get
                {
                    if (_ByteString == null)
                    {
                        _ByteString = System.Text.Encoding.Default.GetBytes(Name);
                    }
                    return _ByteString;
                }
            }

            /// <summary>
            /// Save writes this single byte as the length prefix of each name, and LoadNameTable
            /// reads it back as that name's byte count.
            /// </summary>
            public byte ByteStringSizeAsByte
            {
                get
                {
                    return (byte)ByteString.Length;
                }
            }

            /// <summary>
            /// Orders by length first and only then element by element, so a shorter array always
            /// sorts earlier: {9} sorts before {1, 1}.
            /// </summary>
            static int CompareArrays<T>(T[] a1, T[] a2)
            {
                if (Object.ReferenceEquals(a1, a2))
                {
                    return 0;
                }
                int res = Comparer<int>.Default.Compare(a1.Length, a2.Length);
                if (res != 0)
                {
                    return res;
                }
                Comparer<T> itemComparer = Comparer<T>.Default;
                for (int i = 0; i < a1.Length; i++)
                {
                    res = itemComparer.Compare(a1[i], a2[i]);
                    if (res != 0)
                    {
                        return res;
                    }
                }
                return 0;
            }

            public int CompareTo(NameTableItem other)
            {
                return CompareArrays(this.ByteString, other.ByteString);
            }

            /// <summary>
            /// Equality compares Name, whereas ordering compares the encoded bytes.
            /// </summary>
            public bool Equals(NameTableItem other)
            {
                return Name.Equals(other.Name);
            }
        }

        /// <summary>
        /// Collects distinct names and gives each an index equal to its position in sorted order.
        /// The sorted list is built lazily and dropped whenever a new name arrives, so indices must
        /// be read only after all names have been added.
        /// </summary>
        class TableOfNames
        {
            Dictionary<string, NameTableItem> Names = new Dictionary<string, NameTableItem>();

            public void AddName(string name)
            {
                if (Names.ContainsKey(name))
                {
                    return;
                }
                NameTableItem ni = new NameTableItem(name);
                Names.Add(name, ni);
                // A new name can shift sorted positions, so the cached order is dropped; the next
                // use rebuilds it and reassigns every Index.
                if (ByIndex != null)
                {
                    ByIndex.Clear();
                    ByIndex = null;
                }
            }

            List<NameTableItem> ByIndex;

            /// <summary>
            /// Sorts all entries with NameTableItem.CompareTo and stores each position in Index.
            /// With single-byte encodings, the names "ab", "b" and "c" get 2, 0 and 1.
            /// </summary>
            void BuildIndex()
            {
                if (ByIndex != null)
                {
                    return;
                }
                ByIndex = new List<NameTableItem>(Names.Values);
                ByIndex.Sort();
                int index = 0;
                foreach (var n in ByIndex)
                {
                    n.Index = index++;
                }
            }

            /// <summary>
            /// The dictionary indexer throws KeyNotFoundException for a name never added, so every
            /// name that SaveContainer or SaveValue writes must have been collected first.
            /// </summary>
            public int GetIndex(string s)
            {
                BuildIndex();
                var i = Names[s];
                return i.Index;
            }

            /// <summary>
            /// Enumerates in index order. Save writes the table in this order, so LoadNameTable
            /// rebuilds NameTable with the same indices.
            /// </summary>
            public IEnumerator<NameTableItem> GetEnumerator()
            {
                BuildIndex();
                return ByIndex.GetEnumerator();
            }

            public int Count
            {
                get
                {
                    return Names.Count;
                }
            }
        }

        /// <summary>
        /// Values of the dt attribute that records each value's type in XML. A missing attribute is
        /// read as a string.
        /// </summary>
        private const string _dt   = "dt";
        private const string _i4   = "i4";
        private const string _i8   = "i8";
        private const string _f    = "f";
        private const string _d    = "d";
        private const string _s    = "s";
        private const string _b    = "b";
        /// <summary>
        /// Characters that make a name invalid as an XML element name: the first set only at
        /// position 0, the second set anywhere. Such names get _decorationPrefix, and each
        /// offending char is written as "-." plus two hex digits.
        /// </summary>
        private const string _xmlNotAllowedFirst = "01234567890-.";
        private const string _xmlNotAllowedAny = "~!@#$%^&:;*+=|\"\'`?/\\<>{}()[], ";
        private const string _decorationPrefix = "_decode_";

        /// <summary>
        /// Writes the signature, then the name table as a count plus a length byte and bytes per
        /// name, then the tree from the root container. The writer leaves dst open and writes chars
        /// as UTF-16, which SaveValue relies on for the second copy of each string.
        /// </summary>
        public static void Save(IValueContainer src, Stream dst)
        {
            using (BinaryWriter bw = new BinaryWriter(dst, Encoding.Unicode, true))
            {
                bw.Write(SignatureBegin02);

                TableOfNames name_table = new TableOfNames();
                // Every name is collected before anything is written, because indices are known
                // only once the whole table is sorted.
                src.ForEach((node, level)=>
                {
                    name_table.AddName(node.Name);
                    return true;
                });

                bw.Write(name_table.Count);
                foreach (var item in name_table)
                {
                    bw.Write(item.ByteStringSizeAsByte);
                    bw.Write(item.ByteString, 0, item.ByteString.Length);
                }

                SaveContainer(src, name_table, bw);

                bw.Flush();
                dst.Flush();
            }
        }

        /// <summary>
        /// Writes one entry in the layout LoadFromFb reads. AtStart and Preroll must be boxed Int32
        /// values for the casts to succeed.
        /// </summary>
        static void SaveFbContent(IValueContainer src, BinaryWriter bw)
        {
            bw.Write(FCC_RMT_ELEM);

            string shname = src.GetValue("ShName").ToString();
            WriteString(shname, bw);

            string name = src.GetValue("Name").ToString();
            WriteString(name, bw);

            byte[] info = (byte[])src.GetValue("Cmd");
            // A null Cmd is written as length 0.
            WriteBytes(info ?? new byte[0], bw);

            int at_start = (int)src.GetValue("AtStart");
            bw.Write(at_start);

            int preroll = (int)src.GetValue("Preroll");
            bw.Write(preroll);

            // A flag of 1 marks an "ExtStr" to follow; an entry without that value gets a flag of 0.
            object ext_value = src.GetValue("ExtStr");
            if (ext_value == null)
            {
                bw.Write((byte)0);
                return;
            }
            bw.Write((byte)1);

            string ext_str = ext_value.ToString();
            WriteString(ext_str, bw);

            // Zero byte after ExtStr, which xxxCheck in LoadFromFb requires.
            bw.Write((byte)0);
        }

        /// <summary>
        /// Appends a NUL, writes the char count including it, then writes the chars in the writer's
        /// encoding; "ab" becomes a length of 3 followed by three chars.
        /// </summary>
        static void WriteString(string str_to_write, BinaryWriter bw)
        {
            char[] chars = (str_to_write + '\0').ToCharArray();
            int len = chars.Length;
            bw.Write(len);
            bw.Write(chars, 0, len);
        }

        static void WriteBytes(byte[] bytes_to_write, BinaryWriter bw)
        {
            int len = bytes_to_write.Length;
            bw.Write(len);
            bw.Write(bytes_to_write, 0, len);
        }

        /// <summary>
        /// Writes the list tag, the number of child containers, each child as an entry, and a final
        /// zero byte. A null source writes nothing.
        /// </summary>
        public static void SaveFb(IValueContainer src, Stream dst)
        {
            if (src == null)
            {
                return;
            }

            using (BinaryWriter bw = new BinaryWriter(dst, Encoding.Default, true))
            {
                bw.Write(FCC_RMT_LIST);

                int list_count = src.Containers.Count();
                bw.Write(list_count);

                foreach (var c in src.Containers)
                {
                    SaveFbContent(c, bw);
                }

                bw.Write((byte)0);

                bw.Flush();
                dst.Flush();
            }
        }
        
        /// <summary>
        /// Writes the header, then all values, then each child container recursively, which is the
        /// order LoadContainer reads them back in. The counts come from enumerating Values and
        /// Containers, so both must yield the same items again in the loops below.
        /// </summary>
        static void SaveContainer(IValueContainer src, TableOfNames name_tbl, BinaryWriter bw)
        {
            ContainerHeader store_rec = new ContainerHeader();
            {
                store_rec.Tag = FCC_cont;
                // Flags is set to 1 and SizeOfValues to 0 for every container written.
                store_rec.Flags = 1;
                store_rec.NameId = name_tbl.GetIndex(src.Name);
                store_rec.NumOfContainers = src.Containers.Count();
                store_rec.NumOfValues = src.Values.Count();
                store_rec.SizeOfValues = 0;
            };
            StructHelper.WriteStruct(bw, store_rec);

            foreach (var item in src.Values)
            {
                SaveValue(item, name_tbl, bw);
            }
            
            foreach (var cont in src.Containers)
            {
                SaveContainer(cont, name_tbl, bw);
            }
        }

        /// <summary>
        /// Writes the 7-byte header and then a payload chosen by the runtime type of the value. A
        /// null value throws at GetType, and an unsupported type throws before any of its bytes are
        /// written.
        /// </summary>
        static void SaveValue(IValue src, TableOfNames name_tbl, BinaryWriter bw)
        {
            ValueHeader rec = new ValueHeader()
            {
                Flags = 0,
                NameId = name_tbl.GetIndex(src.Name),
                SubType = ValueSubtypes.TVST_ZERO
            };

            Type value_type = src.Value.GetType();
            var typeCode = Type.GetTypeCode(value_type);
            switch (typeCode)
            {
                case TypeCode.Int32:
                    {
                        rec.Type = ValueTypes.TVTYPE_DWORD;
                        StructHelper.WriteStruct(bw, rec);
                        bw.Write((Int32)src.Value);
                        break;
                    }
                case TypeCode.Boolean:
                    {
                        // The format has no boolean: a flag is the DWORD 1 or 0.
                        rec.Type = ValueTypes.TVTYPE_DWORD;
                        StructHelper.WriteStruct(bw, rec);
                        bw.Write((bool)src.Value ? 1 : 0);
                        break;
                    }
                case TypeCode.UInt32:
                    {
                        rec.Type = ValueTypes.TVTYPE_DWORD;
                        StructHelper.WriteStruct(bw, rec);
                        bw.Write((UInt32)src.Value);
                        break;
                    }
                case TypeCode.Int64:
                    {
                        rec.Type = ValueTypes.TVTYPE_INT64;
                        StructHelper.WriteStruct(bw, rec);
                        bw.Write((Int64)src.Value);
                        break;
                    }
                // UInt64 shares the INT64 code, so it loads back as Int64: ulong.MaxValue returns
                // as -1.
                case TypeCode.UInt64:
                    {
                        rec.Type = ValueTypes.TVTYPE_INT64;
                        StructHelper.WriteStruct(bw, rec);
                        bw.Write((UInt64)src.Value);
                        break;
                    }
                case TypeCode.Single:
                    {
                        rec.Type = ValueTypes.TVTYPE_FLOAT;
                        StructHelper.WriteStruct(bw, rec);
                        bw.Write((Single)src.Value);
                        break;
                    }
                case TypeCode.Double:
                    {
                        rec.Type = ValueTypes.TVTYPE_DOUBLE;
                        StructHelper.WriteStruct(bw, rec);
                        bw.Write((Double)src.Value);
                        break;
                    }
                case TypeCode.String:
                    {
                        rec.Type = ValueTypes.TVTYPE_STRING;
                        string strval = (string)src.Value;
                        // An empty string is stored as subtype ZERO with length 0, which LoadValue
                        // turns into String.Empty.
                        if (String.IsNullOrEmpty(strval))
                        {
                            rec.SubType = ValueSubtypes.TVST_ZERO;
                            StructHelper.WriteStruct(bw, rec);
                            bw.Write((Int32)0);
                        }
                        else
                        {
                            rec.SubType = ValueSubtypes.TVST_LEGACY_STR;
                            StructHelper.WriteStruct(bw, rec);
                            byte[] oem_bytes = System.Text.Encoding.Default.GetBytes(strval);
                            // The payload holds the default-code-page bytes, a zero byte, then the
                            // UTF-16 chars; "ab" with one byte per char takes 2 + 1 + 4 = 7 bytes.
                            // LoadValue skips past the first zero byte and keeps only the UTF-16
                            // part.
                            int value_size = oem_bytes.Length + 1 + strval.Length * 2;
                            bw.Write(value_size);
                            bw.Write(oem_bytes);
                            bw.Write((byte)0);
                            bw.Write(strval.ToCharArray());
                        }
                        break;
                    }
                default:
                    // Byte arrays are the only non-primitive type accepted. The length prefix is
                    // followed by the raw bytes.
                    if (value_type == typeof(Byte[]))
                    {
                        rec.Type = ValueTypes.TVTYPE_BINARY;
                        StructHelper.WriteStruct(bw, rec);
                        bw.Write(((Byte[])src.Value).Length);
                        bw.Write((Byte[])src.Value);
                        break;
                    }
                    throw new Exception(@"Unsupported value type:" + value_type.FullName);
            }
        }


        /// <summary>
        /// Reads the name count, checked against the remaining length as in ReadLength, then for
        /// each name a length byte and that many bytes.
        /// </summary>
        void LoadNameTable()
        {
            int name_tbl_size = Reader.ReadInt32();
            if (name_tbl_size < 0 || (Source.CanSeek && name_tbl_size > Source.Length - Source.Position)) throw new Exception("Wrong name table size");

            NameTable = new List<string>(name_tbl_size);
            for (int i = 0; i < name_tbl_size; i++)
            {
                byte size_of_string = Reader.ReadByte();
                // The size is a count of default-code-page bytes, so exactly that many bytes are
                // read and decoded.
                byte[] name_bytes = Reader.ReadBytes(size_of_string);
                NameTable.Add(Encoding.Default.GetString(name_bytes));
            }
        }

        IValueContainer LoadData()
        {
            IValueContainer Result = LoadContainer();
            return Result;
        }

        /// <summary>
        /// Reads a 7-byte header, resolves its name and reads the payload its type calls for. A
        /// name id past the table makes the list indexer throw, and any type or subtype without a
        /// case leaves Node null and throws below.
        /// </summary>
        IValue LoadValue()
        {
            // Read node is here

            ValueHeader rec = StructHelper.ReadStruct<ValueHeader>(Reader.BaseStream);
            if (rec.NameId < 0) throw new Exception("Wrong name index");

            string Name = GetName(rec.NameId);

            IValue Node = null;

            switch (rec.Type)
            {
                case ValueTypes.TVTYPE_DWORD:
                    // Code 2 is always read as UInt32, so a saved Int32 of -1 returns as
                    // 4294967295 and a saved true returns as 1.
                    Node = new ValueBase(Name, Reader.ReadUInt32());
                    break;
                case ValueTypes.TVTYPE_FLOAT:
                    Node = new ValueBase(Name, Reader.ReadSingle());
                    break;
                case ValueTypes.TVTYPE_DOUBLE:
                    Node = new ValueBase(Name, Reader.ReadDouble());
                    break;
                case ValueTypes.TVTYPE_INT64:
                    Node = new ValueBase(Name, Reader.ReadInt64());
                    break;
                case ValueTypes.TVTYPE_BINARY:
                    {
                        // The length is checked like every other length, then that many raw bytes
                        // are read.
                        int num_of_bytes = ReadLength();
                        Node = new ValueBase(Name, Reader.ReadBytes(num_of_bytes));
                        break;
                    }
                case ValueTypes.TVTYPE_STRING:
                    {
                        int num_of_bytes = ReadLength();
                        // A zero length yields String.Empty for every subtype, without reading any
                        // further bytes.
                        if(num_of_bytes == 0)
                        {
                            Node = new ValueBase(Name, String.Empty);
                        }
                        else
                        {
                            switch (rec.SubType)
                            {
                                case ValueSubtypes.TVST_ZERO:
                                    // Here the length is taken as a char count, decoded with the
                                    // reader's default code page.
                                    Node = new ValueBase(Name, new string(Reader.ReadChars(num_of_bytes)));
                                    break;
                                case ValueSubtypes.TVST_LEGACY_STR:
                                    {
                                        byte[] data = Reader.ReadBytes(num_of_bytes);
                                        if (data.Length != num_of_bytes) throw new EndOfStreamException();
                                        // The default-code-page copy ends at the first zero byte,
                                        // and the bytes after it must form whole UTF-16 chars. For
                                        // 7 bytes with the zero at index 2, the remaining 4 bytes
                                        // are read as 2 chars.
                                        int term = Array.IndexOf(data, (byte)0);
                                        if (term < 0) throw new Exception("Can't find ansi string termintaior in legacy mode");
                                        int rest_of_bytes = num_of_bytes - term - 1;
                                        if (rest_of_bytes % 2 != 0) throw new Exception("String byte sise should be even");
                                        fixed (byte* p = &data[term + 1]) {
                                            Node = new ValueBase(Name, new string((char*)p, 0, rest_of_bytes/2));
                                        }
                                    }
                                    break;
                                case ValueSubtypes.TVST_UTF16_LE:
                                    {
                                        // The whole payload is UTF-16 chars, with no code-page
                                        // copy in front.
                                        if (num_of_bytes % 2 != 0) throw new Exception("String byte sise should be even");
                                        byte[] data = Reader.ReadBytes(num_of_bytes);
                                        if (data.Length != num_of_bytes) throw new EndOfStreamException();
                                        fixed (byte* p = &data[0]) {
                                            Node = new ValueBase(Name, new string((char*)p, 0, num_of_bytes / 2));
                                        }
                                    }
                                    break;
                            }
                        }
                        
                    }
                    break;
            }
            if (Node == null) throw new Exception("Can't read value from node");
            return Node;
        }


        /// <summary>
        /// Reads the whole file through ProtectedFile into memory and returns a storage over it.
        /// Load must still be called to parse it.
        /// </summary>
        public static ChunkStorage LoadChunkStorage(string filePath)
        {
            byte[] content;
            using (ProtectedFile pf = new ProtectedFile(filePath))
            {
                var fi = ProtectedFile.ProtectedFileInfo.Empty;
                content = pf.ReadContent(ref fi);
            }
            var res = new ChunkStorage(new MemoryStream(content));
            return res;
        }

        /// <summary>
        /// Pairs with ConvertBinaryToValueContainer for a round trip through an in-memory stream.
        /// </summary>
        public static byte[] ConvertValueContainerToBinary(IValueContainer src)
        {
            byte[] result;
            using (MemoryStream ms = new MemoryStream())
            {
                Save(src, ms);
                result = ms.ToArray();
            }
            return result;
        }

        public static IValueContainer ConvertBinaryToValueContainer(byte[] src)
        {
            IValueContainer result;
            using (MemoryStream ms = new MemoryStream(src))
            {
                result = new ChunkStorage(ms).Load();
            }
            return result;
        }

        /// <summary>
        /// The culture is switched to en-US while the tree is written, so numbers use a '.' decimal
        /// point. ConvertXmlToValueContainer parses them back under the same culture.
        /// </summary>
        public static string ConvertValueContainerToXml(IValueContainer src, bool cdata = false)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement(XmlNameFromContainerName(src.Name));
            var previousCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            AddContainerToXml(src, doc, root, cdata);
            Thread.CurrentThread.CurrentCulture = previousCulture;
            doc.AppendChild(root);
            return doc.OuterXml;
        }

        /// <summary>
        /// Takes the document's first child as the root, which matches the output of
        /// ConvertValueContainerToXml because that writes no XML declaration. With XmlResolver set
        /// to null, external DTDs and entities are not fetched.
        /// </summary>
        public static IValueContainer ConvertXmlToValueContainer(string src)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(src);
            XmlNode root = doc.FirstChild;
            ValueContainer result = new ValueContainer(ContainerNameFromXmlName(root.Name));
            var previousCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            AddXmlToContainer(root, result);
            Thread.CurrentThread.CurrentCulture = previousCulture;
            return result;
        }

        /// <summary>
        /// Reads a container header, checks its tag and name id, then reads NumOfValues values and
        /// NumOfContainers nested containers recursively. Negative counts read nothing.
        /// </summary>
        IValueContainer LoadContainer()
        {
            // Read container is here

            ContainerHeader rec = StructHelper.ReadStruct<ContainerHeader>(Reader.BaseStream);

            if (rec.Tag != FCC_cont) throw new Exception("Wrong header signature");
            if (rec.NameId < 0) throw new Exception("Wrong name index");

            ValueContainer Result = new ValueContainer(GetName(rec.NameId));

            for (int i = 0; i < rec.NumOfValues; i++)
            {
                IValue Item = LoadValue();
                Result.AddValue(Item);
            }

            for (int i = 0; i < rec.NumOfContainers; i++)
            {
                IValueContainer Item = LoadContainer();
                Result.AddContainer(Item);
            }

            return Result;
        }

        /// <summary>
        /// The reader was created without leaveOpen, so disposing it also closes Source, which is
        /// then disposed again.
        /// </summary>
        public void Dispose()
        {
            if (Reader != null)
            {
                Reader.Dispose();
                Reader = null;
            }
            if (Source != null)
            {
                Source.Dispose();
                Reader = null;
            }
        }

        /// <summary>
        /// The list indexer throws ArgumentOutOfRangeException for an index past the end of the
        /// table.
        /// </summary>
        internal string GetName(int index)
        {
            return NameTable[index];
        }

        /// <summary>
        /// Valid names pass through unchanged; any other name is decorated so that it can serve as
        /// an element name.
        /// </summary>
        static string XmlNameFromContainerName(string name)
        {
            if (IsValidXmlName(name))
            {
                return name;
            }
            else
            {
                return DecorateName(name);
            }
        }

        /// <summary>
        /// Reverses XmlNameFromContainerName for names that start with _decorationPrefix.
        /// </summary>
        static string ContainerNameFromXmlName(string name)
        {
            if (IsDecoratedName(name))
            {
                return UndecorateName(name);
            }
            else
            {
                return name;
            }
        }

        /// <summary>
        /// Rejects an empty name, a first character from _xmlNotAllowedFirst, or any character from
        /// _xmlNotAllowedAny. Only these listed characters are checked.
        /// </summary>
        static bool IsValidXmlName(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return false;
            }
            if (_xmlNotAllowedFirst.Contains(name[0]))
            {
                return false;
            }
            foreach (var c in name)
            {
                if (_xmlNotAllowedAny.Contains(c))
                {
                    return false;
                }
            }
            return true;
        }

        static bool IsDecoratedName(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return false;
            }
            return String.Compare(name, 0, _decorationPrefix, 0, _decorationPrefix.Length) == 0;
        }

        /// <summary>
        /// "1a b" becomes "_decode_-.31a-.20b": the leading digit and the space are replaced by
        /// their char codes in hex, and other chars are kept.
        /// </summary>
        static string DecorateName(string name)
        {
            StringBuilder sb = new StringBuilder(_decorationPrefix);
            char current = name[0];
            if (_xmlNotAllowedFirst.Contains(current))
            {
                sb.Append(DecorateSymbol(current));
            }
            else if(_xmlNotAllowedAny.Contains(current))
            {
                sb.Append(DecorateSymbol(current));
            }
            else
            {
                sb.Append(current);
            }
            for (int i = 1; i < name.Length; i++)
            {
                current = name[i];
                if(_xmlNotAllowedAny.Contains(current))
                {
                    sb.Append(DecorateSymbol(current));
                }
                else
                {
                    sb.Append(current);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Skips the prefix and turns each "-." plus two hex digits back into one char, so
        /// "_decode_-.31a-.20b" gives "1a b". The i += 3 plus the loop step moves past all four
        /// chars.
        /// </summary>
        static string UndecorateName(string name)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = _decorationPrefix.Length; i < name.Length; i++)
            {
                if (IsDecoratedSymbol(name, i))
                {
                    sb.Append(UndecorateSymbol(name, i));
                    i += 3;
                }
                else
                {
                    sb.Append(name[i]);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Needs at least four characters from index onward: '-', '.' and two hex digits.
        /// </summary>
        static bool IsDecoratedSymbol(string name, int index)
        {
            if (name.Length - index < 4)
            {
                return false;
            }
            return name[index] == '-'
                && name[index + 1] == '.'
                && name[index + 2].IsHexChar()
                && name[index + 3].IsHexChar();
        }

        static string DecorateSymbol(char symbol)
        {
            return String.Format("-.{0}", HexConverter.ByteToHex((byte)symbol));
        }

        /// <summary>
        /// Reads the two hex digits after "-." as one byte and widens it to a char.
        /// </summary>
        static char UndecorateSymbol(string name, int index)
        {
            string hexString = name.Substring(index + 2, 2);
            byte hexChar = HexConverter.HexStringToByteArray(hexString)[0];
            return (char)hexChar;
        }

        /// <summary>
        /// Writes each value as an element holding a dt attribute and its text, then each child
        /// container as a nested element, values first. int and uint both map to i4, and byte
        /// arrays become hex text. Any other type, bool and ulong included, throws.
        /// </summary>
        static void AddContainerToXml(IValueContainer src, XmlDocument document, XmlElement element, bool cdata)
        {
            foreach (var value in src.Values)
            {
                var valueElement = document.CreateElement(XmlNameFromContainerName(value.Name));
                var val = value.Value;

                var valueType = val.GetType();
                if (valueType == typeof(int))
                {
                    valueElement.SetAttribute(_dt, _i4);
                }
                else if (valueType == typeof(uint))
                {
                    valueElement.SetAttribute(_dt, _i4);
                }
                else if (valueType == typeof(long))
                {
                    valueElement.SetAttribute(_dt, _i8);
                }
                else if (valueType == typeof(float))
                {
                    valueElement.SetAttribute(_dt, _f);
                }
                else if (valueType == typeof(double))
                {
                    valueElement.SetAttribute(_dt, _d);
                }
                else if (valueType == typeof(string))
                {
                    valueElement.SetAttribute(_dt, _s);
                }
                else if (valueType == typeof(byte[]))
                {
                    val = HexConverter.ByteArrayToHexString(val as IEnumerable<byte>);
                    valueElement.SetAttribute(_dt, _b);
                }
                else
                {
                    throw new Exception("Unsupported value type.");
                }

                // CDATA is used only for strings and only when requested; other values become
                // plain text.
                if (cdata & valueType == typeof(string))
                {
                    var section = document.CreateCDataSection(val.ToString());
                    valueElement.AppendChild(section);
                }
                else
                {
                    valueElement.InnerText = val.ToString();
                }

                element.AppendChild(valueElement);
            }

            foreach (var container in src.Containers)
            {
                var containerElement = document.CreateElement(XmlNameFromContainerName(container.Name));
                AddContainerToXml(container, document, containerElement, cdata);
                element.AppendChild(containerElement);
            }
        }

        /// <summary>
        /// Walks child nodes in order, creating a container for container-shaped elements and a
        /// typed value for each of the others.
        /// </summary>
        static void AddXmlToContainer(XmlNode node, IValueContainer dst)
        {
            for (XmlNode child = node.FirstChild; child != null; child = child.NextSibling)
            {
                // An element whose first child is an element, or an empty element with no "dt"
                // attribute, counts as a container.
                bool isContainer = child.FirstChild is XmlElement
                    || (!child.HasChildNodes && child.Attributes.GetNamedItem(_dt) == null);
                if (isContainer)
                {
                    IValueContainer container = dst.CreateContainer(ContainerNameFromXmlName(child.Name));
                    dst.AddContainer(container);
                    AddXmlToContainer(child, container);
                }
                else
                {
                    XmlNode dataTypeAttribute = child.Attributes.GetNamedItem(_dt);
                    string dataType = dataTypeAttribute == null ? _s : dataTypeAttribute.Value;

                    object val;
                    switch (dataType)
                    {
                        case _i4:
                            // A leading '-' selects Int32 and anything else UInt32, so "-5" gives
                            // -5 and "5" gives 5u, matching the UInt32 that the binary loader
                            // returns for code 2.
                            if (child.InnerText[0] == '-')
                            {
                                val = Int32.Parse(child.InnerText);
                            }
                            else
                            {
                                val = UInt32.Parse(child.InnerText);
                            }
                            break;
                        case _i8:
                            val = Int64.Parse(child.InnerText);
                            break;
                        case _f:
                            val = Single.Parse(child.InnerText);
                            break;
                        case _d:
                            val = Double.Parse(child.InnerText);
                            break;
                        case _s:
                            val = child.InnerText;
                            break;
                        case _b:
                            val = child.InnerText.HexStringToByteArray();
                            break;
                        default:
                            throw new Exception("Unsupported value type.");
                    }

                    dst.AddValue(ContainerNameFromXmlName(child.Name), val);
                }
            }
        }

     
    }

    #endregion ChunkStorage

}
