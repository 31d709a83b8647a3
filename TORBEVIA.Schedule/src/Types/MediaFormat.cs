/*
 * Wraps a PropertyStorageImpl as a data-contract member so its values serialize with the format.
 * The PropertyStorage setter stores null for any storage that is not a PropertyStorageImpl.
 */
using System.Runtime.Serialization;
using PlayerContract;

namespace TORBEVIA.Schedule.Types
{
    [DataContractAttribute( Namespace="http://broadcast.example" )]
    public class MediaFormat
    {
        public MediaFormat()
		{
		}

        [DataMember]
        private PlayerContract.PropertyStorageImpl propertyStorageImpl = new PlayerContract.PropertyStorageImpl();

		public IPropertyStorage PropertyStorage
		{
            get
            {
                return propertyStorageImpl;
            }
            set
            {
                propertyStorageImpl = value as PlayerContract.PropertyStorageImpl;
            }
		}
    }
}
