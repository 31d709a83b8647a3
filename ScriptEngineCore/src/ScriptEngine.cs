using System;
using System.ComponentModel;
using System.Linq;

namespace ScriptEngineCore
{
    /// <summary>
    /// Код скриптовой части приложения
    /// </summary>
    public class ScriptEngine : System.ComponentModel.INotifyPropertyChanged
    {
        #region Объявления

        /// <summary>
        /// Тег типа у получаемого при компиляции метода
        /// </summary>
        const string TemplateTypeName = "DynComp.DynCalc";
        /// <summary>
        /// Наименование метода выполнения созданного динамическим объектом
        /// </summary>
        const string TemplateMethodName = "Do";

        /// <summary>
        /// Событие будет вызвано после выполнения компиляции. Аргументы не передаются
        /// </summary>
        public event EventHandler AfterCompiled;

        /// <summary>
        /// Событие будет вызвано после выполнения произведенного выражения. Аргументы не передаются
        /// </summary>
        public event EventHandler AfterRun;

        /// <summary>
        /// Определяет успешно ли была произведена компиляция выражения
        /// </summary>
        bool _IsCompiled;
        /// <summary>
        /// Выражение, которое нужно обработать
        /// </summary>
        string _Expression;

        #endregion

        #region Конструктор

        /// <summary>
        /// Конструктор
        /// </summary>
        public ScriptEngine()
        {
            this.GlobalObjects = new GlobalObjectCollection();
            this.GlobalObjects.CollectionChanged += NeedCompileAfterCollectionChanged;
            ((INotifyPropertyChanged)this.GlobalObjects).PropertyChanged += ScriptEngine_PropertyChanged;
            this.AssemblyNames = new System.Collections.ObjectModel.ObservableCollection<string>();
            this.AssemblyNames.CollectionChanged += NeedCompileAfterCollectionChanged;
        }

        #endregion 

        #region Свойства

        /// <summary>
        /// Доступные в выражении объекты
        /// </summary>
        public GlobalObjectCollection GlobalObjects { get; protected set; }

        /// <summary>
        /// Перечень сборок, которые будут подключены
        /// </summary>
        /// <remarks>
        /// Для корректной работы компиляции необходимо указать путь для следующих сборок, используемых в примере:
        /// System.dll
        /// System.Core.dll
        /// </remarks>
        public System.Collections.ObjectModel.ObservableCollection<String> AssemblyNames { get; protected set; }


        /// <summary>
        /// Определяет успешно ли была произведена компиляция выражения
        /// </summary>
        public bool IsCompiled
        {
            get { return _IsCompiled; }
            protected set
            {
                if (_IsCompiled == value)
                    return;

                _IsCompiled = value;
                this.RaisePropertyChanged("IsCompiled");
            }
        }

        /// <summary>
        /// Ссылка на метод
        /// </summary>
        protected CalcMethod Calc { get; set; }

        /// <summary>
        /// Выражение, которое нужно обработать
        /// </summary>
        public string Expression
        {
            get { return _Expression; }
            set
            {
                if (_Expression == value)
                    return;

                _Expression = value;
                this.ResetCompile();
                this.RaisePropertyChanged("Expression");
            }
        }

        #endregion

        #region Семейство GetRunObject

        /// <summary>
        /// Получение объекта из текущего объекта
        /// с вариантами выполнения созданного выражения
        /// Для получения необходимо произвести процедуру компиляции
        /// </summary>
        /// <returns>Объект выполнения выражения</returns>
        public RunObject GetRunObject()
        {
            // IsCompiled is false whenever Calc is null, so Calc can be dereferenced after this
            // check.
            if (!IsCompiled)
            {
                // в случае пока не скомпилированного выражения возвращается null
                return null;
            }
            // определяется тип динамически созданного объекта для дальнейшего создания
            // экземпляра данного объекта со ссылкой на метод, определяющего действия в выражении
            var type = Calc.Instance.GetType();
            // Each run object gets a fresh instance of the compiled type, so state in fields is
            // not shared with Calc or with other run objects.
            return new RunObject(
                new CalcMethod
                {
                    Instance = Activator.CreateInstance(type)
                    ,
                    MInfo = type.GetMethod(TemplateMethodName)
                }
              );
        }

        /// <summary>
        /// Сброс состояния компиляции
        /// </summary>
        public void ResetCompile()
        {
            IsCompiled = false;
        }

        /// <summary>
        /// Данное событие вызывается при изменении значения
        /// какого-либо параметра для определения, 
        /// того что необходимо пересчитать выражение
        /// </summary>
        private void NeedCompileAfterCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ResetCompile();
        }

        private void ScriptEngine_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Value changes only alter the arguments passed at run time, not the generated code,
            // so no recompile is needed.
            if (string.Compare(e.PropertyName, "Value", true) == 0)
                return;

            ResetCompile();
        }

        #endregion

        #region Методы

        /// <summary>
        /// Получает шаблон
        /// </summary>
        /// <returns>Шаблон в виде строки</returns>
        protected virtual string GetTemplate()
        {
            return Properties.Resources.CompileFile;
        }

        /// <summary>
        /// Сброс
        /// </summary>
        protected void Clear()
        {
            Calc = null;
            IsCompiled = false;
        }

        /// <summary>
        /// Компилирование выражения в метод
        /// </summary>
        public void Compile()
        {
            // Clearing first leaves the engine uncompiled if CompileCore throws, rather than
            // keeping the old method.
            Clear();
            CompileCore();
            this.RaiseAfterEvent(AfterCompiled);
        }

        /// <summary>
        /// Синхронное компилирование выражения в метод
        /// </summary>
        /// <param name="expression">Выражение для компиляции</param>
        public void Compile(string expression)
        {
            this.Expression = expression;
            Compile();
        }

        /// <summary>
        /// Выполнение компилирования
        /// </summary>
        protected virtual void CompileCore()
        {
            var template = GetTemplate();

            var comp = new DynamicCompiler();
            var text = comp.BuildClass(template, Expression, this.GlobalObjects);
            // The assembly list is observable, so changing it resets compilation; System.dll and
            // similar references must be supplied by the caller.
            Calc = comp.GetCompileMethod(text, TemplateTypeName, TemplateMethodName, AssemblyNames);

            // Reached only if the build and compile steps did not throw, since every failure is
            // raised as an exception.
            IsCompiled = true;
        }

        /// <summary>
        /// Выполнение компилирования (в случае, если не была произведена)
        /// и выполнения выражения
        /// </summary>
        public virtual void Run()
        {
            // Unlike Compile, this path skips Clear and does not raise AfterCompiled.
            if (!IsCompiled)
                CompileCore();

            // IsCompiled can still be false if a handler reset it during compilation.
            if (!IsCompiled)
                return;

            // Reading Value may create default instances, and the values follow collection order
            // to match the generated parameters.
            var args =
                from o in this.GlobalObjects
                select o.Value;
            DynamicCompiler.Run(Calc, args.ToArray());

            // Not raised if the expression throws.
            this.RaiseAfterEvent(AfterRun);
        }

        #endregion 

        #region Инфраструктура INotifyPropertyChanged

        /// <summary>
        /// Событие вызывается при изменении свойства
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Данный метод вызывает связанные с изменениями свойства
        /// события
        /// </summary>
        /// <param name="propertyName">Наимнование изменяемого свойства</param>
        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Вызывает указанное событие если такое существует
        /// </summary>
        /// <param name="handler">Событие</param>
        private void RaiseAfterEvent(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #endregion
    }
}
