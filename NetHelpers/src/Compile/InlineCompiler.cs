/*
 * Compiles user-written C# method bodies at run time into classes derived from a given type, and
 * creates instances of them. CompileImplementation builds a hash string from the type's full name
 * and the code, then looks it up in a static cache. On a miss, CombineString wraps the code in a
 * generated class and CompileType compiles it in memory with CSharpCodeProvider. CombineString
 * must run after _hash is set, because the generated class name uses it, and it fills
 * _referencedTypes, which CompileType turns into assembly references. Compile errors surface as
 * CompileException carrying the generated source and the error list.
 */
namespace NetHelpers.Compile
{
    using NetHelpers.Compile;
    using System;
    using System.CodeDom;
    using System.CodeDom.Compiler;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Instance fields change with each call, while compiled types are shared by all instances
    /// through the static cache.
    /// </summary>
    public class InlineCompiler
    {
        /// <summary>
        /// Hash of the latest type name and code passed to CompileImplementation; CombineString
        /// reads it to name the generated class runtimeClass_{hash}.
        /// </summary>
        private string _hash;
        /// <summary>
        /// Process-wide map from hash to compiled type, so repeating a type and code pair reuses
        /// the stored type instead of compiling again; the shown code only ever adds entries.
        /// </summary>
        private static ConcurrentDictionary<string, Type> Compiled = new ConcurrentDictionary<string, Type>();
        /// <summary>
        /// Types whose assemblies become compiler references; the set only grows, so later
        /// compilations on the same instance also reference the assemblies of earlier types.
        /// </summary>
        private readonly HashSet<Type> _referencedTypes = new HashSet<Type>();

        /// <summary>
        ///     Find method interface implementation with inline code
        /// </summary>
        /// <typeparam name="Ti">     </typeparam>
        /// <param name="user_source_code">
        ///     Inline code
        /// </param>
        /// <returns></returns>
        public Ti CreateImplementation<Ti>(string user_source_code)
            where Ti : class
        {
            // Ti is both the base type of the generated class and the cast target.
            return (Ti)CreateImplementation(user_source_code, typeof(Ti));
        }

        /// <summary>
        ///     Compile user strings into type, tht could be instantinated
        ///     later
        /// </summary>
        /// <param name="user_source_code">
        ///     user written strings - code
        /// </param>
        /// <param name="class_type">
        ///     parent class type
        /// </param>
        /// <returns>
        ///     compiled class ready to be instantinated
        /// </returns>
        public Type CompileImplementation(string user_source_code, Type class_type)
        {
            // Для каждой реализации генерируем уникальный хэш, который
            // ХАРАКТЕРИЗУЕТ имя класса интерфейса и код, написанный пользователем
            _hash = ByteConverter.ToCompactHexString(Md5Helper.ComputeHashOfStrings(class_type.FullName, user_source_code));
            Type compiled_type = null;
            // If another thread stored the same hash between the lookup and TryAdd, TryAdd returns
            // false and this call still returns the type it has just compiled.
            if (!Compiled.TryGetValue(_hash, out compiled_type))
            {
                string whole_source_string = CombineString(user_source_code, class_type);
                compiled_type = CompileType(whole_source_string);
                Compiled.TryAdd(_hash, compiled_type);
            }
            return compiled_type;
        }

        public object CreateImplementation(string user_source_code, Type class_type)
        {
            Type compiled_type = CompileImplementation(user_source_code, class_type);
            return Activator.CreateInstance(compiled_type);
        }

        public string CombineString(string user_source_code, Type type)
        {
            // DeclaredOnly excludes inherited methods, and only methods[0] gets implemented in the
            // generated class.
            var methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (!methods.Any()) throw new Exception("At least one public method should by declared in " + type.FullName);
            // The parameter types of that method and the type itself are recorded so CompileType
            // can reference the assemblies that define them; the return type is not recorded.
            foreach (var prm in methods[0].GetParameters())
                _referencedTypes.Add(prm.ParameterType);
            // In the template, {0} receives an empty string, {1} the hash, {2} the base type, {3}
            // the return type, {4} the method name, {5} the parameters and {6} the user body;
            // doubled braces are literal braces for string.Format. For int Calc(int a, string b)
            // the class gets public int Calc( int a, string b ) with the user code as its body.
            _referencedTypes.Add(type);

            // генерируем класс для копиляции на ходу
            var whole_
                = string.Format(
                    @"        // генерируем класс для копиляции на ходу
            {0}                                         // namespaces
            using System;
            using System.Collections.Generic;
            using System.Linq;
            namespace InlineCompiler
            {{ 
                public class runtimeClass_{1} : {2}     // имя класс и имя базового интерфейса
                {{
                    public {3} {4}( {5} )               // перегруженный метод интефейса и его аргументы
                    {{
                        {6}                             // тело, которое написал пользователь
                    }}
                }}
            }}",
                    "",
                    _hash,
                    type.FullName,
                    methods[0].ReturnType == typeof(void) ? "void" : CSharpTypeName(methods[0].ReturnType),
                    methods[0].Name,
                    string.Join(", ", methods[0].GetParameters().Select(x => CSharpTypeName(x.ParameterType) + " " + x.Name)),
                    user_source_code);
            return whole_;
        }

        /// <summary>
        /// Gives the C# spelling of a type, e.g. System.Int32 becomes int; void is handled by the
        /// caller.
        /// </summary>
        private static string CSharpTypeName(Type t)
        {
            using (var provider = new Microsoft.CSharp.CSharpCodeProvider())
                return provider.GetTypeOutput(new CodeTypeReference(t));
        }

        /// <summary>
        /// Resolves an assembly file name in this order: a file next to the executing assembly,
        /// then an already loaded assembly with the same simple name (compared case-insensitively),
        /// then loading by partial name. If none of these gives a location, the input is returned
        /// unchanged.
        /// </summary>
        public static string FullReference(string relative_reference)
        {
            var this_assembly = Assembly.GetExecutingAssembly();
            var dir = Path.GetDirectoryName(this_assembly.Location);

            var pos_reference = Path.Combine(dir, relative_reference);
            if (File.Exists(pos_reference)) return pos_reference;

            string rr;
            // A trailing .dll in any letter case is stripped, e.g. System.Data.DLL becomes
            // System.Data for comparison with AssemblyName.Name.
            if (string.Compare(relative_reference.Substring(relative_reference.Length - 4), ".dll", true) == 0)
                rr = relative_reference.Substring(0, relative_reference.Length - 4);
            else
                rr = relative_reference;

            // Попытка найти среди всех уже загруженных сборок
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (string.Compare(assembly.GetName().Name, rr, true) == 0)
                    return assembly.Location;
            }

            // Попытка загрузить недьостающую сборку
            try
            {
                // Any exception here, including one from reading Location when no assembly was
                // found, falls through to returning the input.
                var assembly = Assembly.LoadWithPartialName(rr);
                return assembly.Location;
            }
            catch
            {
                // ignored
            }
            return relative_reference;
        }

        /// <summary>
        /// Compiles the generated source into an in-memory library and returns its first exported
        /// type, which is the single public class emitted by CombineString.
        /// </summary>
        public Type CompileType(string whole_class_code)
        {
            var compile_params = new CompilerParameters();
            compile_params.GenerateExecutable = false;
            compile_params.GenerateInMemory = true;

            // Здесь намного круче, чем в примере, избавились от
            // жёсткой захардкодки - явного перечисления сборок
            var assemblies = new HashSet<Assembly>();
            // Each recorded type contributes its own assembly; the loop below adds every assembly
            // that assembly references, loaded reflection-only to learn its location.
            foreach (var type in this._referencedTypes)
            {
                assemblies.Add(type.Assembly);
            }

            var safe_reference_directories = new HashSet<string>();
            foreach (var asm in assemblies)
            {
                // Dynamic or location-less assemblies have no file to pass to the compiler and are
                // skipped, but their own references are still collected.
                if (!asm.IsDynamic && !string.IsNullOrEmpty(asm.Location))
                    safe_reference_directories.Add(asm.Location);
                foreach (var refe in asm.GetReferencedAssemblies().ToList())
                {
                    var referenced_assembly = Assembly.ReflectionOnlyLoad(refe.FullName);
                    if (referenced_assembly != null && !string.IsNullOrEmpty(referenced_assembly.Location))
                    {
                        safe_reference_directories.Add(referenced_assembly.Location);
                    }
                }
            }

            // Directory of the host executable; reference paths under it are kept as full paths.
            var start_path = Path.GetFullPath(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName));


            var add_locations = new HashSet<string>();
            foreach (var reference in safe_reference_directories)
            {
                // A path outside start_path is cut to its file name and resolved again through
                // FullReference, so a copy next to this library or an already loaded assembly is
                // used instead. The HashSet drops paths that resolve to the same string.
                var full_path = Path.GetFullPath(reference);
                // In net core there are problems with same assemblies but diffent location
                if (!full_path.StartsWith(start_path, StringComparison.CurrentCultureIgnoreCase))
                    full_path = Path.GetFileName(full_path);
                full_path = FullReference(full_path);
                add_locations.Add(full_path);
            }
            foreach (var add_loc in add_locations) compile_params.ReferencedAssemblies.Add(add_loc);

            // The template imports System.Linq, so System.Core.dll is added by name unless that
            // exact string is already present.
            if (!add_locations.Contains("System.Core.dll"))
                compile_params.ReferencedAssemblies.Add("System.Core.dll");

            using (var code_provider = new Microsoft.CSharp.CSharpCodeProvider())
            {
                try
                {
                    var compiled_result = code_provider.CompileAssemblyFromSource(compile_params, whole_class_code);
                    // Any entry in Errors, warnings included, fails the compilation; each entry is
                    // formatted as Line:N, colM : text.
                    if (compiled_result.Errors.Count > 0)
                    {
                        var list_errors = new List<string>();
                        foreach (CompilerError ce in compiled_result.Errors)
                        {
                            list_errors.Add($"Line:{ce.Line}, col{ce.Column} : {ce.ErrorText} ");
                        }
                        throw new CompileException("Errors during compilatoion:\n" + string.Join("\n", list_errors),
                            whole_class_code, compiled_result.Errors);
                    }
                    // Указатель на uсполняемый тип
                    return compiled_result.CompiledAssembly.ExportedTypes.First();
                }
                catch
                {
                    throw;
                }
            }
        }
    }

    /// <summary>
    /// Thrown by CompileType; Code holds the whole generated source, so the line numbers in Errors
    /// refer to it, not to the user's body.
    /// </summary>
    public class CompileException : Exception
    {
        public CompilerErrorCollection Errors;
        public string Code;

        public CompileException(string message, string code, CompilerErrorCollection errors) : base(message)
        {
            Errors = errors;
            Code = code;
        }
    }
}
