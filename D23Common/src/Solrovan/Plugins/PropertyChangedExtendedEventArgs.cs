/*
 * Property-change arguments that also carry the owning instance id and the new value, so
 * EvtMethodCaller needs neither an IUnique sender nor a reflection read.
 */
using System.ComponentModel;

namespace Solrovan.Plugins
{
    public class PropertyChangedExtendedEventArgs : PropertyChangedEventArgs
    {
        public string InstanceID { get;  private set; }
        public object NewValue { get;  private set; }
        public PropertyChangedExtendedEventArgs(string property_name, string instance_id, object new_value)
            : base(property_name)
        {
            InstanceID = instance_id;
            NewValue = new_value;
        }
    }
}
