namespace StateTree.WMISpace
{
    /// <summary>
    /// Класс, описывающий переменную из класса.
    /// </summary>
    public class WmiVariable
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="variable">Имя переменной.</param>
        /// <param name="keyValue">Значение ключа.</param>
        /// <param name="value">Значение переменной.</param>
        public WmiVariable(string variable, string keyValue, object value)
        {
            // Arguments are stored as given with no checks; null or empty values pass through to
            // the caller that uses them.
            Variable = variable;
            KeyValue = keyValue;
            Value = value;
        }

        /// <summary>
        /// Имя переменной.
        /// </summary>
        public string Variable { get; set; }
        /// <summary>
        /// Значение ключа.
        /// </summary>
        public string KeyValue { get; set; }
        /// <summary>
        /// Значение переменной.
        /// </summary>
        public object Value { get; set; }
    }
}
