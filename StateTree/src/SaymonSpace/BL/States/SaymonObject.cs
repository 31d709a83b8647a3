/*
 * Holds one node of a mirrored object tree: name, class, parent link, children keyed by name, and
 * a JSON data array whose changes restart a per-object send countdown driven by DecrementInterval
 * and CheckSendInterval.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Concurrent;

namespace StateTree.SaymonSpace.BL.States
{
	public class SaymonObject
	{
		public string Id { get; set; }
		public string ClassId { get; private set; }
		public string Name { get; private set; }
		public string Path { get; private set; }

		public SaymonObject Parent { get; private set; }
		public ConcurrentDictionary<string, SaymonObject> Children { get; set; }

		public bool Updated { get; set; }

		private readonly int _sendInterval;
		private int _currentIntervalTick;
		private JArray _data;
		public JArray Data
		{
			get { return _data; }
			set
			{
				// Any assignment, even of the same array, sets Updated; a first non-null value or
				// a deep-unequal one also zeroes the countdown.
				Updated = true;
				
				if (ReferenceEquals(value, _data))
					return;

				bool is_change_reference = _data == null && value != null;
				bool is_data_different = !JToken.DeepEquals(_data, value);
				if (is_change_reference || is_data_different)
					ResetSendInterval();

				_data = value;
			}
		}

		public SaymonObject(string path, SaymonObject parent, string name, string class_id, int send_interval, string id = null)
		{
			_sendInterval = send_interval;

			Children = new ConcurrentDictionary<string, SaymonObject>();
			Path = path;
			Parent = parent;
			Name = name;
			ClassId = class_id;
			Id = id;
		}

		public void DecrementInterval()
		{
			_currentIntervalTick--;
		}

		/// <summary>
		/// With interval 10, the first check after a reset returns true and reloads 10, and ten
		/// decrements are needed before it returns true again.
		/// </summary>
		public bool CheckSendInterval()
		{
			if (_currentIntervalTick > 0)
				return false;
			_currentIntervalTick = _sendInterval;
			return true;
		}

		public void ResetSendInterval()
		{
			_currentIntervalTick = 0;
		}
	}
}
