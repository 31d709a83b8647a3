/*
 * Holds one calculatable item for serialization. The setter casts to the concrete Calculatable, so
 * a null value is accepted but any other ICalculatable implementation throws InvalidCastException.
 */
using System.Runtime.Serialization;

namespace TORBEVIA.Schedule.Types
{
    [DataContract(Namespace="http://solrovan.ru")]
    public class RuntimeCalculatable : IRuntimeCalculatable
    {
        [DataMember]
        private Calculatable calculatableItem;

        public RuntimeCalculatable() : base()
        {
        }

        public ICalculatable CalculatableItem
        {
            get
            {
                return calculatableItem;
            }
            set
            {
                this.calculatableItem = (Calculatable)value;
            }
        }
    }
}
