/*
 * Echo-cancellation settings carried as a data contract, with value equality over all four
 * properties so two configurations can be compared.
 */
using System.Runtime.Serialization;

namespace TORBEVIA.Media
{
    [DataContract(Namespace = Constants.NAME_SPACE)]
    public class ConfigAEC
    {
        [DataMember]
        public string PresetName { get; set; }

        /// <summary>
        /// Not a DataMember, so it is left out of data-contract serialization, yet Equals and
        /// GetHashCode still include it.
        /// </summary>
        public string PresetObject { get; set; }

        [DataMember]
        public bool EnableAEC { get; set; }

        [DataMember]
        public bool RecordAECVectors { get; set; }

        /// <summary>
        /// The default applies only when built in code; the data contract serializer does not run
        /// constructors, so a missing EnableAEC member comes back false.
        /// </summary>
        public ConfigAEC(bool enable_aec = true)
        {
            EnableAEC = enable_aec;
        }

        public override bool Equals(object obj)
        {
            var other = obj as ConfigAEC;
            if(null == other)
            {
                return false;
            }

            return other.EnableAEC == EnableAEC && other.RecordAECVectors == RecordAECVectors && other.PresetName == PresetName && object.Equals(other.PresetObject, PresetObject);
        }

        public override int GetHashCode()
        {
            int result = PresetName != null ? PresetName.GetHashCode() : 0;
            result = (result * 397) ^ (PresetObject != null ? PresetObject.GetHashCode() : 0);
            result = (result * 397) ^ EnableAEC.GetHashCode();
            result = (result * 397) ^ RecordAECVectors.GetHashCode();
            return result;
        }

    }
}
