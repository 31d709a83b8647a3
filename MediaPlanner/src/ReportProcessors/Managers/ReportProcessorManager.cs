using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace MediaPlanner.ReportProcessors.Managers
{
    /// <summary>
    /// Finds the external report processors: each is a folder of ReportProcessors beside the media
    /// planner's assembly, named after the processor, holding an assembly with a public
    /// IReportProcessor class (and the processor's ReportTemplates folder).
    /// </summary>
    public class ReportProcessorManager
    {
        public const string ProcessorsFolderName = "ReportProcessors";

        private static readonly ReportProcessorManager instance = new ReportProcessorManager();

        public static ReportProcessorManager Instance
        {
            get { return instance; }
        }

        /// <summary>The folder of the processors; a test or a host may point it elsewhere.</summary>
        public string ProcessorsDirectory { get; set; }

        private ReportProcessorManager()
        {
            ProcessorsDirectory = Path.Combine(Path.GetDirectoryName(typeof(ReportProcessorManager).Assembly.Location), ProcessorsFolderName);
        }

        public static string GetProcessorDirectory(string processorName)
        {
            return Path.Combine(Instance.ProcessorsDirectory, processorName);
        }

        /// <summary>The names of the processor folders that hold a report processor.</summary>
        public List<string> GetAvailableProcessors()
        {
            var names = new List<string>();
            if (!Directory.Exists(ProcessorsDirectory))
                return names;
            foreach (string dir in Directory.GetDirectories(ProcessorsDirectory).OrderBy(d => d))
            {
                string name = Path.GetFileName(dir);
                if (FindProcessorType(name) != null)
                    names.Add(name);
            }
            return names;
        }

        /// <summary>
        /// Makes the report with the named processor; throws when there is no such processor or
        /// the processor fails.
        /// </summary>
        public string CreateReportThrow(string processorName, IMediaPlannerComponent component, int mediaplanId, ReportProcessorConfig config, CancellationToken token)
        {
            Type type = FindProcessorType(processorName);
            if (type == null)
                throw new InvalidOperationException(string.Format("Report processor \"{0}\" was not found in {1}.", processorName, ProcessorsDirectory));
            var processor = (IReportProcessor)Activator.CreateInstance(type);
            return processor.CreateReport(component, mediaplanId, config, token);
        }

        private Type FindProcessorType(string processorName)
        {
            if (string.IsNullOrEmpty(processorName))
                return null;
            string dir = GetProcessorDirectory(processorName);
            if (!Directory.Exists(dir))
                return null;
            foreach (string file in Directory.GetFiles(dir, "*.dll"))
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetExportedTypes();
                }
                catch (Exception)
                {
                    continue;
                }
                Type found = types.FirstOrDefault(t => t.IsClass && !t.IsAbstract && typeof(IReportProcessor).IsAssignableFrom(t));
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
