/*
 * Records the air times of schedule items as fixed 16-byte entries appended to a protected file,
 * and reads them back. Each entry holds the element id, the block's short id parsed as a hex uint,
 * and the air time in file-time ticks. When reading, the full block id is rebuilt from the file's
 * directory through BlockReaderHepler.BlockIdFromFilePath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BELTEZO;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Core;
using MediaScheduleServerManager = TORBEVIA.ScheduleManager.MediaScheduleServerManager;
using NetHelpers.Serialization;

namespace TORBEVIA.ScheduleManager.CatalogManager
{
  public class ScheduleItemAirTimeHelper
  {
    /// <summary>
    /// The field sizes 4 + 4 + 8 add up to the 16 bytes the reader steps by.
    /// </summary>
    private struct ScheduleItemEntry
    {
      public Int32 elemId;
      public UInt32 blockId;
      public Int64 airTime;
    }

    /// <summary>
    /// ShortBlockId is written as eight uppercase hex digits, e.g. 255 becomes "000000FF".
    /// Convert.ToUInt32 throws OverflowException for a negative elemId.
    /// </summary>
    private static MediaScheduleItemAirTime ScheduleItemEntryConvertTo(ScheduleItemEntry entry)
    {
      return new MediaScheduleItemAirTime()
        {
            ElemId = Convert.ToUInt32(entry.elemId), 
            ShortBlockId = entry.blockId.ToString("X8"),
            AirTime = new DateTime(TimeConverter.FromFileTimeTicksToTicks(entry.airTime))
        };
    }

    /// <summary>
    /// ShortBlockId must parse as hex. An ElemId above Int32.MaxValue makes Convert.ToInt32 throw
    /// OverflowException.
    /// </summary>
    private static ScheduleItemEntry ScheduleItemEntryConvertFrom(MediaScheduleItemAirTime airTimeItem)
    {
      return new ScheduleItemEntry()
      {
          elemId = Convert.ToInt32(airTimeItem.ElemId),
          blockId = UInt32.Parse(airTimeItem.ShortBlockId, System.Globalization.NumberStyles.HexNumber),
          airTime = TimeConverter.FromTicksToFileTimeTicks(airTimeItem.AirTime.Value.Ticks)
      };
    }

      public static List<MediaScheduleItemAirTime> ReadScheduleItemAirTimeFromFile(FileInfo file)
      {
          return ReadScheduleItemAirTimeFromFileWithOffset(file);
      }

    /// <summary>
    /// withBytesOffset is the position in the file content where reading starts.
    /// </summary>
    public static List<MediaScheduleItemAirTime> ReadScheduleItemAirTimeFromFile(FileInfo file, Int64 withBytesOffset = 0)
    {
        return ReadScheduleItemAirTimeFromFileWithOffset(file, withBytesOffset);
    }

      /// <summary>
      /// If the directory is missing, a fatal entry is logged and nothing is written. All
      /// exceptions are logged and none are rethrown, so callers get no sign of failure.
      /// </summary>
      public static void WriteScheduleItemAirTimeToFile(FileInfo file, MediaScheduleItemAirTime airTimeItem)
      {
          try
          {
              MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, string.Format("File:{0}, AirTimeItem:[{1}]", file.FullName,airTimeItem), "WriteScheduleItemAirTimeToFile");
              var entry = ScheduleItemEntryConvertFrom(airTimeItem);
              byte[] arr = StructHelper.StructToByte(entry);
              if (!file.Directory.Exists)
              {
                  MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Fatal, string.Format("Directory {0} for start_time.fix is not exists",file.Directory.FullName), "WriteScheduleItemAirTimeToFile");
                  return;
              }
              SimpleProtectedFile.WriteContentToEnd(file.FullName, arr);
          }
          catch (Exception ex)
          {
              MediaScheduleServerManager.DebugStream.WriteException(ex, null, "WriteScheduleItemAirTimeToFile");
          }
      }

      /// <summary>
      /// Returns an empty list when the path is empty or the content is null. If an exception
      /// occurs part way, the entries parsed before it are still returned.
      /// </summary>
      private static List<MediaScheduleItemAirTime> ReadScheduleItemAirTimeFromFileWithOffset(FileInfo file, Int64 seekOffset = 0)
      {
          var itemAirTimes = new List<MediaScheduleItemAirTime>();
          try
          {
              var filepath= SafeFileAccess.FullName(file);
              if(string.IsNullOrEmpty(filepath)) return itemAirTimes;
              var arr = SimpleProtectedFile.ReadContent(filepath, seekOffset);
              if (arr == null)
                  return itemAirTimes;

              var progress = 0;
              while (progress < arr.Length)
              {
                  var entry = StructHelper.ByteToStruct<ScheduleItemEntry>(arr.Skip(progress).Take(16).ToArray());
                  progress += 16;
                  var item = ScheduleItemEntryConvertTo(entry);
                  // The path is built only to get the last three segments: directory
                  // "X:\a\ch1\day" with short id "000000FF" gives "CH1/DAY/000000FF.BLK".
                  item.BlockId = CatalogManager.BlockReaderHepler.BlockIdFromFilePath(file.DirectoryName + "\\" + item.ShortBlockId + ".blk");
                  itemAirTimes.Add(item);
              }
          }
          catch (Exception ex)
          {
              MediaScheduleServerManager.DebugStream.WriteException(ex, null, "ReadScheduleItemAirTimeFromFileWithOffset");
          }
          return itemAirTimes;
      }
  }
}
