/*
 * Declares a media block store that is queried, loaded, checked and cleared by date range and
 * raises events for block differences and schedule state. A separate editor interface sets
 * air-time items and has paired Begin and End commit calls that take the edit operation.
 */
using System;
using System.Collections.Generic;
using TORBEVIA.Schedule.Types;
using TORBEVIA.ScheduleManager.Editor;

namespace TORBEVIA.ScheduleManager
{
	public interface IMediaBlockStoreEditor
	{
		void SetMediaScheduleItemAirTime(MediaScheduleItemAirTime airTimeItem);

		void BeginCommitOperation(IEditOperation operationBase);

		void EndCommitOperation(IEditOperation operationBase);

	}
	public interface IMediaBlockStore : IDisposable
	{
		event EventHandler<IMediaScheduleDif> OnBlockChanged;

		event EventHandler<MediaScheduleState> OnScheduleStateChanged;

		IEnumerable<IMediaBlock> Get(DateTime from, DateTime to);

		void Load(DateTime from, DateTime to);

		bool Exists(DateTime from, DateTime to);

		void Clear(DateTime from, DateTime to);
	}
}
