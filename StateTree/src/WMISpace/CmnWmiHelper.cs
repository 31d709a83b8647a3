using System.Management;

namespace StateTree.WMISpace
{
    public class CmnWmiHelper
    {
        public CmnWmiHelper()
        {
            // Property whose value identifies an object when KeyExists searches a collection.
            QualifierName = "Index";
        }

        protected string QualifierName;

        /// <summary>
        /// Проверяет наличие в коллекции объекта с указанным значением квалификатора.
        /// </summary>
        /// <param name="keyValue">Значение флага.</param>
        /// <param name="collect">Коллекция объектов.</param>
        /// <returns>Истина - значение флага найдено, ложь - нет.</returns>
        protected bool KeyExists(string keyValue, ManagementObjectCollection collect)
        {
            // An empty collection returns false. Non-string values compare by their text form; null
            // property values match only a null key; strings compare case-sensitively.
            foreach (ManagementObject obj in collect)
            {
                string val = obj.Properties[QualifierName].Value?.ToString();
                if (val == keyValue)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
