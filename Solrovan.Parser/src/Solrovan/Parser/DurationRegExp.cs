namespace Solrovan.Parser
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// Класс регулярных выражений на каждое из семи полей в логе.
    /// </summary>
    public class DurationRegExp
    {
        /// <summary>
        /// Коллекция всех групп регулярных выражений (отдельных регулярных выражений на каждое из семи полей лога).
        /// </summary>
        public List<SortedList<Fields, Regex>> Groups;

        /// <summary>
        /// Builds an empty group list and loads it from the file; the result of LoadFromFile is
        /// dropped, so a missing file just leaves Groups empty.
        /// </summary>
        public DurationRegExp(String filename)
        {
            /// Инициализация коллекции всех групп регулярных выражений (отдельных регулярных выражений на каждое из семи полей лога).
            /// По умолчанию устанавливается на пустую коллекцию регулярных выражений.
            Groups = new List<SortedList<Fields, Regex>>();
            LoadFromFile(filename);
        }

        public DurationRegExp()
        {
            /// Инициализация коллекции всех групп регулярных выражений (отдельных регулярных выражений на каждое из семи полей лога).
            /// По умолчанию устанавливается на пустую коллекцию регулярных выражений.
            Groups = new List<SortedList<Fields, Regex>>();
        }

        /// <summary>
        /// Reads one rule per line as "FIELD = pattern"; a blank line starts a new group, and each
        /// group is added to Groups when its first field is set. Returns false only when the file
        /// does not exist.
        /// </summary>
        public bool LoadFromFile(String filename)
        {
            String[] str;
            String[] pair;
            String Key, f_str;
            Fields field;
            // Lines whose first non-space characters are "//" are skipped entirely, so they never
            // start or end a group.
            Regex rCommentsFind = new Regex(@"^[ ]*[/][/]");                        // Создание регулярного выражения для поиска комментариев (./.).
            // The separator is space, equals sign, space; "Key=pattern" without spaces splits into
            // one part and the line is ignored.
            Regex rGetPairRegExp = new Regex(" = ");
            SortedList<Fields, Regex> PairRegRxp = null;
            int i;

            /// Удаление всех элементов в группы регулярных выражений.
            Groups.Clear();

            /// Проверка на существование файла. Если файл не найден, то возвращаем false.
            if (File.Exists(filename))
            {
                /// Выборка всех строк из файла в объект типа String[].
                str = File.ReadAllLines(filename);

                // File.ReadAllLines throws on unreadable files; only absence is checked before
                // this loop.
                for (i = 0; i < str.Length; i++)                                    // Сбор всех строк
                {
                    f_str = str[i];
                    // A comment line between two rule lines does not split the group, because only
                    // a blank line resets PairRegRxp.
                    if (!rCommentsFind.IsMatch(f_str))                                // Строка - не комментарий?
                    {
                        /// Если Groups.Count равен 0 (то есть это первая строка в файле) или строка равна ''
                        /// (пустая строка), то создается новый объект SortedList для хранения объектов 
                        /// регулярных выражений.
                        if ((Groups.Count == 0) || (f_str.Trim() == String.Empty))
                        {
                            // Consecutive blank lines each make a new list, but only one that
                            // receives a field is added to Groups, so empty groups never appear.
                            PairRegRxp = new SortedList<Fields, Regex>();           // Создание галвного объекта для строки.
                        }

                        /// Каждая строка файла записывается в массив, разделенных по знаку ' = '.
                        /// В данном массиве первый элемент содержит наименование полей лога, а второй регулярное выражение.
                        pair = rGetPairRegExp.Split(f_str);

                        /// Если длинна массива равна двум, то обрабатывается полученная строка. В противном случае
                        /// строка является или некорректной, или это пустая строка файла.
                        if (pair.Length == 2)
                        {
                            // Key matching ignores case and surrounding spaces, so " message "
                            // maps to Fields.Message.
                            Key = pair[0].Trim().ToUpper();
                            if (Key == "SOURCENAME")
                            {
                                field = Fields.SourceName;
                            }
                            else if (Key == "THREADID")
                            {
                                field = Fields.ThreadID;
                            }
                            else if (Key == "DATETIME")
                            {
                                field = Fields.DateTime;
                            }
                            else if (Key == "GROUPTYPE")
                            {
                                field = Fields.GroupType;
                            }
                            else if (Key == "RECORDTYPE")
                            {
                                field = Fields.RecordType;
                            }
                            else if (Key == "MESSAGE")
                            {
                                field = Fields.Message;
                            }
                            else if (Key == "THREADNAME")
                            {
                                field = Fields.ThreadName;
                            }
                            else
                            {
                                // Unknown field names are skipped without error and do not open a
                                // group.
                                continue;
                            }

                            /// Создание объекта регулярного выражения для отдельных полей лога и добавление 
                            /// данного объекта в группу регулярных выражений.
                            PairRegRxp.Add(field, new Regex(pair[1].Trim()));

                            // The list is added to Groups once, on its first entry; later fields
                            // go into the same object already held by Groups.
                            if (PairRegRxp.Count == 1)
                            {
                                Groups.Add(PairRegRxp);
                            }
                        }
                    }

                    f_str = null;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Always returns true and writes nothing.
        /// </summary>
        public bool SaveInFile(String filename)
        {
            return true;
        }
    }
}
