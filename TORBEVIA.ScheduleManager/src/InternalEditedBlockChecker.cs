/*
 * Tracks which block ids are marked as edited and stores a revision for each id in a concurrent
 * dictionary.
 */
using System.Collections.Concurrent;

namespace TORBEVIA.ScheduleManager
{
	public class InternalEditedBlockChecker
	{
		ConcurrentDictionary<string, uint> blockEditedDict = new ConcurrentDictionary<string, uint>();

		public InternalEditedBlockChecker()
		{ }

		/// <summary>
		/// An existing id returns true and keeps its first recorded revision; a new id returns the
		/// result of TryAdd.
		/// </summary>
		public bool Add(string blockId, uint blockRevision)
		{
			if (blockEditedDict.ContainsKey(blockId))
			{
				return true;
			}

			return blockEditedDict.TryAdd(blockId, blockRevision);
		}

		public bool Exists(string blockId)
		{
			return blockEditedDict.ContainsKey(blockId);
		}

		public bool Remove(string blockId)
		{
			uint dummy;
			return blockEditedDict.TryRemove(blockId, out dummy);
		}

		public void Clear()
		{
			blockEditedDict.Clear();
		}
	}
}
