/*
 * Wraps the schedule integration service as a WCF client over unsecured net.tcp and passes each
 * contract call straight to the channel. Enumerable field values are cached in a process-wide
 * dictionary keyed by endpoint, schedule and field. Repeated lookups skip the service until
 * ResetValuesCache or a field's ValueCacheReseter drops the entry. GetAvailableFields wires those
 * cache calls into each changeable enumerable field it returns.
 */
using D23API;
using D23API.Fields;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace IntegrationContracts
{
	/// <summary>
	/// Keys carry a caller-supplied prefix, so clients of different endpoints that share the static
	/// dictionary keep separate entries.
	/// </summary>
	class FieldValueCache
	{
		private string _keyPart;

		public FieldValueCache(string key_part)
		{
			_keyPart = key_part;
		}

		/// <summary>
		/// Static, so every instance and every client share one store, and entries stay until
		/// removed.
		/// </summary>
		static ConcurrentDictionary<string, List<Object>> _valueCache = new ConcurrentDictionary<string, List<Object>>();

		private string GetKey(int d2_schedule_id, string field_id)
		{
			var key = _keyPart + " sch:" + d2_schedule_id + " field:" + field_id;

			return key;
		}

		public List<Object> GetValues(int d2_schedule_id, FieldDescription field, Func<int, FieldDescription, List<Object>> factory)
		{
			// GetOrAdd calls the factory only on a miss. Under concurrent misses it may run more
			// than once, but only one list is stored and every caller gets that one.
			var availableValues = _valueCache.GetOrAdd(GetKey(d2_schedule_id, field.UID), (vkey) => factory(d2_schedule_id, field));

			return availableValues;
		}

		public void ResetValue(int d2_schedule_id, string field_id)
		{
			List<Object> existingValue;
			// A missing key is ignored, and the next GetValues for that schedule and field calls
			// the factory again.
			_valueCache.TryRemove(GetKey(d2_schedule_id, field_id), out existingValue);
		}
	}

	public class D2ScheduleIntegrationClient : ClientBase<ID2ScheduleIntegration>, ID2ScheduleIntegration
	{
		private FieldValueCache ValuesCache;

		/// <summary>
		/// Both are three minutes, and the binding applies LongTimeout to open, send and receive.
		/// </summary>
		static TimeSpan ShortTimeout = new TimeSpan(0, 0, 3, 0);
		static TimeSpan LongTimeout = new TimeSpan(0, 0, 3, 0);

		public D2ScheduleIntegrationClient(string host, int port) : base(new NetTcpBinding(SecurityMode.None)
		{
			OpenTimeout = LongTimeout,
			SendTimeout = LongTimeout,
			ReceiveTimeout = LongTimeout,

			MaxBufferPoolSize = 200000000,
			MaxReceivedMessageSize = 200000000,
			MaxBufferSize = 200000000,
			ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas()
			{
				MaxArrayLength = 2000000000,
				MaxDepth = 2000000000,
				MaxNameTableCharCount = 2000000000,
				MaxBytesPerRead = 2000000000,
				MaxStringContentLength = 2000000000
			}
		}, new EndpointAddress(String.Format("net.tcp://{0}:{1}/D3Services/IntegrationService", host, port)))
		{
			// The listen URI prefix scopes this client's cache entries to its own endpoint.
			ValuesCache = new FieldValueCache(Endpoint.ListenUri.ToString() + ", ");
		}

		public List<byte[]> GetD2Schedule(int d2_schedule_id, DateTime from, DateTime to)
		{
			return Channel.GetD2Schedule(d2_schedule_id, from, to);
		}

		public byte[] GetVariants(int d2_schedule_id, string pos_id, DateTime time, int max_result, List<FieldOperation> filter)
		{
			return Channel.GetVariants(d2_schedule_id, pos_id, time, max_result, filter);
		}

		public void UpdateSchItem(int d2_schedule_id, string pos_id, string id_number, int partition)
		{
			Channel.UpdateSchItem(d2_schedule_id, pos_id, id_number, partition);
		}

		public string AddSchItem(int d2_schedule_id, string pos_id, bool before_or_after, string id_number, int partition)
		{
			return Channel.AddSchItem(d2_schedule_id, pos_id, before_or_after, id_number, partition);
		}

		public void DelSchItem(int d2_schedule_id, string pos_id)
		{
			Channel.DelSchItem(d2_schedule_id, pos_id);
		}

		public List<int> GetIntegratedSchedules()
		{
			return Channel.GetIntegratedSchedules();
		}

		public List<FieldDescription> GetAvailableFields(int d2_schedule_id, FieldPurposes purpose)
		{
			var availableFields = Channel.GetAvailableFields(d2_schedule_id, purpose);

			// Only fields requested for change get value hooks. Other purposes and a null result
			// pass through unchanged.
			if (availableFields != null && purpose == FieldPurposes.ForChange)
			{
				foreach (var field in availableFields)
				{
					if (field.Options.HasFlag(FieldOptions.EnumerableValues))
					{
						// The enumerator ignores its argument and serves values through the cache.
						// Each closure captures its own field, because foreach gives a fresh
						// variable on every pass.
						field.ValuesEnumerator = (o) => GetAvailableValues(d2_schedule_id, field);
						field.ValueCacheReseter = () => ValuesCache.ResetValue(d2_schedule_id, field.UID);
					}
				}
			}

			return availableFields;
		}

		public List<object> GetAvailableValues(int d2_schedule_id, FieldDescription field)
		{
			var availableValues = ValuesCache.GetValues(d2_schedule_id, field, RealGetAvailableValues);

			return availableValues;
		}

		/// <summary>
		/// Serves as the cache factory, making one service round trip per miss.
		/// </summary>
		private List<object> RealGetAvailableValues(int d2_schedule_id, FieldDescription field)
		{
			return Channel.GetAvailableValues(d2_schedule_id, field);
		}

		public void ResetValuesCache(int d2_schedule_id, string field_uid)
		{
			ValuesCache.ResetValue(d2_schedule_id, field_uid);
		}
	}
}
