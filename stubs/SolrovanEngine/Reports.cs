// Stand-in for the native station's report generator, which the automated report task reaches through
// its host (the native templates, filters and report writer are not in the tree). The templates are the
// text files of SYSTEM/Reports; a report is its template's text followed by the lines of the source
// files last written in the report's days. There are no report filters.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SolrovanEngine
{
    public class EngineReports
    {
        readonly string _folder;

        public EngineReports(string system_folder)
        {
            _folder = Path.Combine(system_folder, "Reports");
        }

        public List<string> TemplateNames()
        {
            return Directory.Exists(_folder) ? Directory.GetFiles(_folder, "*.txt").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToList() : new List<string>();
        }

        public List<string> FilterNames() { return new List<string>(); }

        /// <summary>
        /// Writes the report of the days from..to (to not included) of the source folders to path,
        /// creating its folder; the source files come in the order they were written.
        /// </summary>
        public void Generate(IEnumerable<string> source_folders, DateTime from, DateTime to, string template, Encoding encoding, string path)
        {
            var lines = new List<string>(File.ReadAllLines(Path.Combine(_folder, template + ".txt")));
            foreach (FileInfo file in source_folders.SelectMany(d => new DirectoryInfo(d).GetFiles())
                .Where(f => f.LastWriteTime >= from && f.LastWriteTime < to).OrderBy(f => f.LastWriteTime))
                lines.AddRange(File.ReadAllLines(file.FullName));
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(folder);
            File.WriteAllLines(path, lines, encoding);
        }
    }
}
