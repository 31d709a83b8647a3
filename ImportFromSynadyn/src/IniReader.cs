using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

namespace ImportFromSynadyn
{
    /// <summary>
    /// Класс реализует чтение ini-файла, предоставляет доступ ко всему файлу или к любой его записи.
    /// </summary>
    internal class IniReader
    {
        /// <summary>
        /// Словарь с записями из ini, представлен в виде Dictionary&lt;Название_группы, Dictionary&lt;Название_параметра, Значение_параметра&gt;&gt;.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> Groups;

        /// <summary>
        /// Доступ к любой записи по ее имени.
        /// </summary>
        /// <param name="group">Данный параметр задает группу, т.е. название группы, которая заключена в [ скобки ](без самих скобок). Например, группа [DataBase] имеет название DataBase</param>
        /// <param name="option">Данный параметр задает параметр, т.е. его название, например в записи "Port = 11211", Port - название параметра</param>
        public string this[string group, string option]
        {
            // Returns null for a missing group or option, and also for an option with an empty
            // value. Names are case-sensitive.
            get
            {
                if (!Groups.ContainsKey(group) || !Groups[group].ContainsKey(option))
                    return null;

                return Groups[group][option];
            }
        }

        private Regex reg_group = new Regex(@"\[(.*)\]", RegexOptions.IgnoreCase);
        /// <summary>
        /// RightToLeft makes the greedy groups split at the first "=". For example, a=b=c gives
        /// option a and value b=c.
        /// </summary>
        private Regex reg_option = new Regex(@"(.*)=(.*)", RegexOptions.RightToLeft | RegexOptions.IgnoreCase);

        /// <summary>
        /// Конструктор класса, устанавливает кодировку файла по умолчанию, вызывает <see cref="LoadFile(string, Encoding)" />.
        /// </summary>
        /// <param name="filename">Данный параметр задает имя ini-файла</param>
        public IniReader(string filename)
        {
            LoadFile(filename, Encoding.Default);
        }

        /// <summary>
        /// Конструктор класса, вызывает <see cref="LoadFile(string, Encoding)" />.
        /// </summary>
        /// <param name="filename">Данный параметр задает имя ini-файла</param>
        /// <param name="encoding">Данный параметр задает кодировку файла</param>
        public IniReader(string filename, Encoding encoding)
        {
            LoadFile(filename, encoding);
        }

        /// <summary>
        /// Метод реализует перевод ini-файла в создание объекта и его заполнение. Запись в объект обозначается как Словарь из Словарей( Dictionary&lt;string, Dictionary&lt;string, string&gt;&gt; ).
        /// </summary>
        /// <param name="filename">Данный параметр задает имя ini-файла</param>
        /// <param name="encoding">Данный параметр задает кодировку файла</param>
        private void LoadFile(string filename, Encoding encoding)
        {
            Groups = new Dictionary<string, Dictionary<string, string>>();

            // A missing file throws instead of giving an empty reader.
            if (!File.Exists(filename))
                throw new Exception("File " + filename + " is not found.");

            string[] lines = File.ReadAllLines(filename, encoding);
            Dictionary<string, string> Options = null;
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                // Only "#" starts a comment line.
                if (line.StartsWith("#") || string.IsNullOrEmpty(line))
                    continue;

                Match m_g = reg_group.Match(line);
                // A failed match has only one group, so the count works as a success test.
                if (m_g.Groups.Count == 2)
                {
                    string group = m_g.Groups[1].Value.Trim();
                    Options = new Dictionary<string, string>();
                    // A repeated group name throws here.
                    Groups.Add(group, Options);
                    continue;
                }

                // An option line before any group header makes the file invalid.
                if (Options == null)
                    throw new Exception("INI structure is failed.");

                Match m_o = reg_option.Match(line);
                // Lines without "=" are skipped.
                if (m_o.Groups.Count == 3)
                {
                    string option = m_o.Groups[1].Value.Trim();
                    string value = m_o.Groups[2].Value;
                    value = value.TrimStart();
                    // Empty values are stored as null, so readers treat them like missing options.
                    if (string.IsNullOrEmpty(value))
                        value = null;
                    // A repeated option in one group throws here.
                    Options.Add(option, value);
                }
            }
        }
    }
}
