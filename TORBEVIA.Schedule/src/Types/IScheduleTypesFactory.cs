/*
 * Declares one factory for the schedule-side types: media items, schedule items, blocks,
 * descriptions, files, marks, gains, locked zones, database items, media info and formats, RMT
 * values and beat info. Many types have a bare create method plus variants built from a file url
 * or from another object. The factory also answers known-type queries and holds a readable and
 * writable default RMT.
 */
using DC = TORBEVIA.Core;
using System.ServiceModel;

using TORBEVIA.Media;

namespace TORBEVIA.Schedule.Types
{
  public interface IScheduleTypesFactory
  {
    // Media items

    IMediaItem CreateMediaItem();
    IMediaItem CreateMediaItemAndInit();
    IMediaItem CreateMediaItemFromFile(string url);

    // Sample items

    IScheduleItem CreateScheduleItem(IMediaItem mediaItem = null);
    IScheduleItem CreateScheduleItemFromDataBase(IDataBaseItem data_base_item);
    IScheduleItem CreateScheduleItemFromFile(string url);

    // MediaBlock items

    IMediaBlock CreateMediaBlock(uint revision = 0);

    // Обновить IMediaBlock при изменении ревизии
    // CreateMediaBlock не позволяет обновить IMediaBlock
    void UpdateMediaBlock(IMediaBlock mediaBlock, uint revision);

    IMediaDescription CreateMediaDescription(
      string title = null,
      string comment = null);
    IMediaFile CreateMediaFile(string file = null);
    IMediaFile CreateMediaFileFromFile(string url);
    IMediaMarks CreateMediaMarks(IMediaInfo mediaInfo = null);
    IMediaGain CreateMediaGain();
    IMediaGainElem CreateMediaGainElem();

    ILockedZoneInfo CreateLockedZoneInfo();
    ILockedZoneElem CreateLockedZoneElem();

    // DataBaseItem

    IDataBaseItem CreateDataBaseItem();
    IDataBaseItem CreateDataBaseItemFromFile(string url);
    IDataBaseItem CreateDataBaseItemFromSchedule(IScheduleItem schedule_item);
    IDataBaseItem CreateDataBaseItemFromMediaItem(IMediaItem media_item);

    // MediaInfo

    IMediaInfo CreateMediaInfo();
    TORBEVIA.Media.ScheduleTypes.IMediaAudioFormat CreateMediaAudioFormat();
    TORBEVIA.Media.ScheduleTypes.IMediaVideoFormat CreateMediaVideoFormat();
    IMediaInfo CreateMediaInfoFromFile(string url);

    // KnownTypes
    System.Type[] GetKnownTypes();

    /// <summary>
    /// Generic form of the known-type query that returns one Type for T instead of the whole array.
    /// </summary>
    System.Type GetKnownType<T>();

    // Create RMT parser
    IRmt CreateRmt();
    /// <summary>
    /// Overload of CreateRmt that receives a sequence of IRmtElem values.
    /// </summary>
    IRmt CreateRmt(System.Collections.Generic.IEnumerable<IRmtElem> elems);
    /// <summary>
    /// Takes a string and returns an IRmt; CreateStringFromRmt has the inverse signature.
    /// </summary>
    IRmt CreateRmtFromString(string str);
    string CreateStringFromRmt(IRmt str);
    IRmtElem CreateRmtElem();
    /// <summary>
    /// Unlike the create methods, RmtDefault can be both read and assigned on the factory.
    /// </summary>
    IRmt RmtDefault { get; set; }

    IBeatInfo CreateBeatInfo();
  }
}
