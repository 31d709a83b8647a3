namespace Configurator
{
    using System;

    /// <summary>
    /// Аргумент запуска приложения
    /// Формат аргумента должен быть либо -ключ={параметры}, -ключ=параметры или -ключ
    /// Значение аргумента и его параметры могут быть Null
    /// </summary>
    public class CommandLineParameter
    {
        #region Properties

        /// <summary>
        /// Ключ аргумента
        /// </summary>
        public string Name;
        /// <summary>
        /// Значение аргумента
        /// </summary>
        public string Value;
        /// <summary>
        /// Параметры аргумента
        /// </summary>
        public string Settings;
        #endregion
        #region Methods

        /// <summary>
        /// Получить значение аргумента в виде объект заданного типа
        /// </summary>
        /// <typeparam name="T">Тип, в который будет сконвертировано значение аргумента</typeparam>
        /// <returns>Значение аргумента</returns>
        public T GetValue<T>()
        {
            // An argument without a value yields default(T), e.g. 0 for int or null for string.
            if(string.IsNullOrEmpty(this.Value))
            {
                return default(T);
            }
            // Conversion uses the current culture and throws if Value cannot be converted to T.
            var obj = Convert.ChangeType(this.Value, typeof(T));
            return (T)obj;
        }
        #endregion
    }
}
