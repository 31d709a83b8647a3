namespace Configurator
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Парсер и менеджер аргументов коммандной строки
    /// </summary>
    public static class CommandLineManager
    {
        #region Instance Members

        private static List<CommandLineParameter> _parameterList = null; // аргументы с параметрами
        private static ReadOnlyCollection<CommandLineParameter> _parameters = null; // аргументы с параметрами
        /// <summary>
        /// Matches -key, -key=value, -key=value{settings} or -key={settings}. Key and value are word
        /// characters only, so "-port=8080{x}" gives Name "port", Value "8080", Settings "{x}",
        /// "-port={x}" gives Value null and Settings "{x}", while "-path=C:\x" does not match and
        /// is kept as a plain argument.
        /// </summary>
        private static Regex _parameterRegex = new Regex(@"^-(?<key>\w+)(=(?<value>\w+)(?<settings>\{.+)?|=(?<settings>\{.+))?$", RegexOptions.Singleline | RegexOptions.CultureInvariant);
        private static bool IsParsed
        {
            get
            {
                return _parameterList != null;
            }
        }
        private static ReadOnlyCollection<string> _argumentsWithoutParameters = null; // аргументы без параметров

        #endregion

        #region Static Members

        /// <summary>
        /// Разобранные аргументы коммандной строки с параметрами
        /// </summary>
        public static ReadOnlyCollection<CommandLineParameter> Parameters
        {
            get
            {
                // Parsing happens lazily on first access from either property; the check and the
                // parse are not locked.
                if(!IsParsed)
                {
                    ParseCommandLine();
                    _parameters = new ReadOnlyCollection<CommandLineParameter>(_parameterList);
                }
                return _parameters;
            }
        }
        /// <summary>
        /// Разобранные аргументы коммандной строки без параметров
        /// </summary>
        public static ReadOnlyCollection<string> ArgumentsWithoutParameters
        {
            get
            {
                if(!IsParsed)
                {
                    ParseCommandLine();
                }
                return _argumentsWithoutParameters;
            }
        }
        private static void ParseCommandLine()
        {
            var noParamList = new List<string>();
            _parameterList = new List<CommandLineParameter>();

            var arguments = Environment.GetCommandLineArgs();
            for(int i = 0; i < arguments.Length; i++)
            {
                var arg = arguments[i];
                var argMatch = _parameterRegex.Match(arg);
                if(!argMatch.Success)
                {
                    // Element 0 is the program path and is never kept as a plain argument.
                    if(i != 0)
                    {
                        noParamList.Add(arg);
                    }
                    continue;
                }

                var name = argMatch.Groups["key"].Value;
                var value = argMatch.Groups["value"].Success ? argMatch.Groups["value"].Value : null;
                var settings = argMatch.Groups["settings"].Success ? argMatch.Groups["settings"].Value : null;
                _parameterList.Add(new CommandLineParameter() { Name = name, Value = value, Settings = settings });
            }

            _parameters = new ReadOnlyCollection<CommandLineParameter>(_parameterList);
            _argumentsWithoutParameters = new ReadOnlyCollection<string>(noParamList);
        }
        #endregion
    }
}
