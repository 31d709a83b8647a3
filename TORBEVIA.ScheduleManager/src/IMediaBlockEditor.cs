/*
 * Declares the block editing contract in two families of calls: one takes file changes
 * (IFileInfoChange), the other takes edit commands. Most calls return one block difference. Split
 * and block-to-block moves return a list of block differences, and the air-time calls return a
 * whole schedule difference.
 */
using System.Collections.Generic;
using TORBEVIA.Schedule.Types;
using TORBEVIA.ScheduleManager.CatalogManager;
using TORBEVIA.ScheduleManager.Editor;

namespace TORBEVIA.ScheduleManager
{
	public interface IMediaBlockEditor
	{
		IMediaBlockDif AddBlock(IFileInfoChange fileInfoChange);

		IMediaBlockDif UpdateBlock(IFileInfoChange fileInfoChange);

		IMediaBlockDif RemoveBlock(IFileInfoChange fileInfoChange);

		IMediaScheduleDif ApplyAirTimeItems(IFileInfoChange fileInfoChange);

		IMediaBlockDif AddBlock(IEditCommand cmd);

		IMediaBlockDif UpdateBlock(IEditCommand cmd);

		IMediaBlockDif RemoveBlock(IEditCommand cmd);

		/// <summary>
		/// Returns a list, unlike AddBlock, UpdateBlock and RemoveBlock, which each return one
		/// difference.
		/// </summary>
		List<IMediaBlockDif> SplitBlock(IEditCommand cmd);

		IMediaBlockDif InsertScheduleItem(InsertScheduleItemCmd cmd);

		IMediaBlockDif UpdateScheduleItem(UpdateScheduleItemCmd cmd);

		IMediaBlockDif RemoveScheduleItem(RemoveScheduleItemCmd cmd);

		IMediaBlockDif MoveScheduleItemInsideBlock(MoveScheduleItemCmd cmd);

		List<IMediaBlockDif> MoveScheduleItemFromBlockToBlock(MoveScheduleItemCmd cmd);

		IMediaScheduleDif ApplyAirTimeItem(MediaScheduleItemAirTime airTimeItem);
	}
}
