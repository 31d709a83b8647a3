using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using TORBEVIA.Schedule.Types;

namespace IntegrationAdapter
{
    /// <summary>
    /// The conversion of the Nexus server's schedule into media blocks, which GetSchedule calls and no file held.
    /// The schedule node holds one "hour" per clock hour (airTime: its start) with its "element"s in air order
    /// (historyId: the position in the MusicMaster schedule, songId, title, runTime as mm:ss), and, when GetSchedule asked
    /// for the media base identity field, a "songList" of the scheduled songs with that field. Each hour becomes a
    /// block of the "start-hour" template, as the GSelector adapter makes hours without breaks, one hour long; each
    /// element a schedule item that carries its position, numbered with the media base identity when the song has one,
    /// else with its song id and the station's postfix.
    /// </summary>
    public partial class MusicMasterAdapter
    {
        private IEnumerable<IMediaBlock> MusicMasterScheduleToBlocks(string station_id, XmlNode schedule_node, string postfix)
        {
            var fld_mapping = GetFieldForMdbIdentity(station_id);
            var songs_node = schedule_node.SelectSingleNode("songList");
            var blocks = new List<IMediaBlock>();

            foreach (XmlNode hour_node in schedule_node.SelectNodes("hour"))
            {
                var block = CreateBlockByTemplate("start-hour");
                block.StartTime = DateTime.ParseExact(FindNodeAttributeValue(hour_node, "airTime"), "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                block.Size = TimeSpan.FromHours(1);

                foreach (XmlNode element_node in hour_node.SelectNodes("element"))
                {
                    var song_id = FindNodeAttributeValue(element_node, "songId");
                    var id_number = fld_mapping != null && songs_node != null
                        ? GetMdbIdentityBySongId(songs_node, song_id, fld_mapping.ExternalFieldId)
                        : string.Empty;
                    if (string.IsNullOrEmpty(id_number))
                    {
                        id_number = song_id + postfix;
                    }

                    var runtime = TimeSpan.ParseExact(FindNodeAttributeValue(element_node, "runTime") ?? "00:00", "mm\\:ss", CultureInfo.InvariantCulture);
                    var schedule_item = CreateScheduleInfo(FindNodeAttributeValue(element_node, "title"), id_number,
                        FindNodeAttributeValue(element_node, "historyId"), runtime);
                    schedule_item.DataBaseItem.PartitionType = (int)PartitionEnum.MT_MUSIC;
                    block.AddAndAssignInBlockId(schedule_item);
                }
                blocks.Add(block);
            }
            return blocks;
        }
    }
}
