namespace StateTree.WMISpace
{
    /// <summary>
    /// Класс условия.
    /// </summary>
    public class WmiCondition
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="variable">Имя переменной.</param>
        /// <param name="value">Значение</param>
        /// <param name="condition">Условие выбора.</param>
        public WmiCondition(string variable, object value, Condition condition)
        {
            Variable = variable;
            Value = value;
            Condition = condition;
        }

        /// <summary>
        /// Имя переменной.
        /// </summary>
        public string Variable { get; set; }
        /// <summary>
        /// Значение выбора.
        /// </summary>
        public object Value { get; set; }
        /// <summary>
        /// Условие выбора.
        /// </summary>
        public Condition Condition { get; set; }

        /// <summary>
        /// Operator text for a query condition. Less gives "&lt;", More gives "&gt;", and Equal or
        /// any other value gives "=".
        /// </summary>
        public string ConditionSign
        {
            get
            {
                // Unknown enum values fall back to equality, so they never produce an empty
                // operator.
                switch (Condition)
                {
                    case (Condition.Less):
                        return "<";
                    case (Condition.More):
                        return ">";
                    case (Condition.Equal):
                        return "=";
                    default:
                        return "=";
                }
            }
        }
    }
}
