/*
 * Groups the bookings of one broadcasting protocol under a public id, keeping them in a private
 * list that is exposed as an array for serialization.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LORVIRO {
	[DataContract(Namespace = "LORVIRO 1.0", IsReference = true)]
	class BroadcastingProtocol2 {

		public BroadcastingProtocol2(string publicId, Booking[] bookings) : this(publicId) {
			Bookings = bookings;
		}

		protected List<Booking> _bookings = new List<Booking>();

		public BroadcastingProtocol2(string publicId) {
			PublicId = publicId;
		}

		public void AddBooking(Booking booking) {
			if (_bookings == null)
				_bookings = new List<Booking>();
			_bookings.Add(booking);
		}

		[DataMember]
		public string PublicId { get; protected set; }

		[DataMember]
		public Booking[] Bookings {
			// Unlike Booking's media list, a null list, as after deserialization without Bookings,
			// yields an empty array here. Each read returns a new copy.
			get { return _bookings == null ? new Booking[0] : _bookings.ToArray(); }
			set {
				_bookings = new List<Booking>();
				if (value == null) {
					return;
				}

				_bookings.AddRange(value);
			}
		}
    }
}
