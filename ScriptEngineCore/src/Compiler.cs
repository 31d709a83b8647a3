using Microsoft.CSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ScriptEngineCore
{
    /// <summary>
    /// Метод
    /// </summary>
    public class CalcMethod
    {
        #region Свойства

        /// <summary>
        /// Информация о методе
        /// </summary>
        public MethodInfo MInfo;

        /// <summary>
        /// Экземпляр объекта, который содержит метод
        /// </summary>
        public Object Instance;

        #endregion
    }

    /// <summary>
    /// Компилятор
    /// </summary>
    public class DynamicCompiler
    {
        #region Константы

        /// <summary>
        /// Тег на основе которого в шаблоне происходит подстановка строки аргументов
        /// </summary>
        const string ArgumentsTemplate = @"<<arguments>>";
        /// <summary>
        /// Тег на основе которого в шаблоне происходит подстановка выполняемого выражения
        /// </summary>
        const string ExpressionTemplate = @"<<expression>>";

        #endregion

        #region Дополнительные методы

        /// <summary>
        /// Создаёт параметры компиляции
        /// </summary>
        /// <returns>Готовый объект параметров компоиляции</returns>
        protected virtual System.CodeDom.Compiler.CompilerParameters
                    CreateCompilerParameters()
        {
            return new System.CodeDom.Compiler.CompilerParameters
            {
                CompilerOptions = "/target:library /optimize",
                GenerateExecutable = false,
                GenerateInMemory = true,
                IncludeDebugInformation = false
            };
        }

        /// <summary>
        /// Формирует класс из шаблона и параметров
        /// </summary>
        /// <param name="template">Шаблон класса, в котором должны быть теги-подстановки на основе которых будут произведены вставки</param>
        /// <param name="expression">Выполняемое выражение</param>
        /// <param name="args">Параметры (аргументы), которые будут использованы в выполняемом методе выражения</param>
        /// <returns>Готовый текст класса</returns>
        public string BuildClass(string template, string expression,
            IEnumerable<ObjectInfo> args)
        {
            if (string.IsNullOrEmpty(template))
                throw new ArgumentNullException("template is null or empty");

            if (string.IsNullOrEmpty(expression))
                throw new ArgumentNullException("expression is null or empty");

            if (args == null)
                throw new ArgumentNullException("args is null");

            // Builds the parameter list in collection order, e.g. "System.Int32 a, System.String
            // b". Run later passes values in that same order, so the two orders must match. An
            // empty collection gives an empty list and a parameterless method.
            var argList = string.Join(", ",
                            args.Select(v => string.Format("{0} {1}", v.Type.FullName, v.Name)));
            // Only the first tag occurrence sets the line offset, although Replace below
            // substitutes every occurrence.
            int inx = template.IndexOf(ExpressionTemplate);
            if (inx < 0)
                throw new Exception("Expression template not found");

            // Counts the newlines before the expression tag, so compiler line numbers can later be
            // shifted to count from the start of the expression. With the bundled template the tag
            // sits on line 10, so 9 newlines precede it and an error reported on line 10 is shown
            // as line 1.
            this.ExpressionLine = template.Substring(0, inx)
                .Sum(ch => ch == '\n' ? 1 : 0);

            // Arguments are substituted before the expression, so an "<<arguments>>" tag inside
            // the user expression is left as written.
            var result = template.Replace(ArgumentsTemplate, argList);
            result = result.Replace(ExpressionTemplate, expression);
            return result;
        }

        /// <summary>
        /// Set by BuildClass and read by GetCompileMethod, so both calls must use the same instance
        /// and BuildClass must run first; otherwise reported lines are not shifted.
        /// </summary>
        int ExpressionLine = 0;
        #endregion

        #region Методы

        /// <summary>
        /// Получает метод компилируя исходный код
        /// </summary>
        /// <param name="input">Исходный код, которые нужно скомпилировать</param>
        /// <param name="instanceTypeName">Наименование типа, который должен быть создан в исходном коде</param>
        /// <param name="methodName">Наименование метода, который должен быть в созданном типе</param>
        /// <param name="assemblies">Наименования сборок, на которые исходный код должен ссылаться</param>
        /// <returns>Метод</returns>
        public CalcMethod GetCompileMethod(string input, string instanceTypeName, string methodName,
            IEnumerable<string> assemblies)
        {
            var codeProvider = new CSharpCodeProvider();
            var options = CreateCompilerParameters();
            if (assemblies != null)
        {			
				foreach (var assemblyName in assemblies) {
					options.ReferencedAssemblies.Add(assemblyName);
				}
			}
            // Any compiler message, warnings included, makes Count non-zero, so a warning alone
            // aborts compilation below.
            var pcs = codeProvider.CompileAssemblyFromSource(options, input);

            if (pcs.Errors.Count > 0)
            {
                var errors = new List<string>(pcs.Errors.Count);
                foreach (System.CodeDom.Compiler.CompilerError ce in pcs.Errors)
                {
                    errors.Add(string.Format("{0} ({1}, {2}): {3}",
                        ce.IsWarning ? "Warning" : "Error",
                        (ce.Line - ExpressionLine), ce.Column, ce.ErrorText));
                }
                throw new Exception(string.Join("\r\n", errors));
            }

            var asm = pcs.CompiledAssembly;
            if (asm == null)
                throw new Exception("Ошибка при компиляции объекта");

            // The name must be fully qualified, and the type needs a public parameterless
            // constructor.
            var instance = asm.CreateInstance(instanceTypeName);
            if (instance == null)
                throw new Exception(string.Format("Ошибка при создании динамического объекта с типом '{0}'", instanceTypeName));

            var instanceType = instance.GetType();
            // GetMethod throws AmbiguousMatchException when the type has overloads with this name.
            var mInfo = instanceType.GetMethod(methodName);
            if (mInfo == null)
                throw new Exception(string.Format("Ошибка при поиске метода '{0}'", methodName));

            return new CalcMethod { MInfo = mInfo, Instance = instance };
        }

        /// <summary>
        /// Выполняет метод
        /// </summary>
        /// <param name="method">Метод, который нужно выполнить</param>
        /// <param name="args">Параметры, в случае использования, должны соответствовать параметрам метода</param>
        public static void Run(CalcMethod method, object[] args)
        {
            var mInfo = method.MInfo;
            if (mInfo == null)
            {
                throw new Exception("Method not defined");
            }

            // Exceptions thrown inside the compiled code arrive wrapped in
            // TargetInvocationException.
            mInfo.Invoke(method.Instance, args);
        }

        #endregion
    }
}
