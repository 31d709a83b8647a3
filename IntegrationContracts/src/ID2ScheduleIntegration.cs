/*
 * Declares the WCF contract the client calls: listing integrated schedules, reading schedule data
 * and variants, describing editable fields and their values, and adding, updating or deleting
 * schedule items. Sessions are required, so the binding must support them, as net.tcp does.
 */
using D23API;
using D23API.Fields;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace IntegrationContracts
{
	/// <summary>
	/// The known types let FieldValueWithTitle, and lists of it, travel inside the untyped
	/// List&lt;Object&gt; that GetAvailableValues returns.
	/// </summary>
	[ServiceContract(Namespace = "http://broadcast.example", SessionMode = SessionMode.Required)]
	[ServiceKnownType(typeof(FieldValueWithTitle))]
	[ServiceKnownType(typeof(List<FieldValueWithTitle>))]
	[ServiceKnownType(typeof(List<Object>))]
	public interface ID2ScheduleIntegration
	{
		[OperationContract]
		List<int> GetIntegratedSchedules();

		[OperationContract]
		List<byte[]> GetD2Schedule(int d2_schedule_id, DateTime from, DateTime to);

		[OperationContract]
		List<FieldDescription> GetAvailableFields(int d2_schedule_id, FieldPurposes purpose);

		[OperationContract]
		List<Object> GetAvailableValues(int d2_schedule_id, FieldDescription field);

		[OperationContract]
		byte[] GetVariants(int d2_schedule_id, string pos_id, DateTime time, int max_result, List<FieldOperation> filter);

		[OperationContract]
		void UpdateSchItem(int d2_schedule_id, string pos_id, string id_number, int partition);

		[OperationContract]
		string AddSchItem(int d2_schedule_id, string pos_id, bool before_or_after, string id_number, int partition);

		[OperationContract]
		void DelSchItem(int d2_schedule_id, string pos_id);
	}
}
