/*
 * Helpers that map between a schedule interval's blocks and items and the flat player-item
 * records. GetScheduleItems and GetPlayerItems flatten an interval in block order. GetScheduleItem
 * and GetAirTime go the other way: from a player record, by block Id and in-block id, back to the
 * schedule item and its air-time data. GetAirTimeInfo supplies a stub whose AirTime is
 * DateTime.MinValue when an item has no recorded air time. The index searches treat an air time
 * equal to DateTime.MinValue as not aired.
 */
namespace TORBEVIA.Schedule.Types
{
    using PlayerContract;
    using System;
    using System.Collections.Generic;

    public static class IPlayerContentExtension
    {
        public static List<IScheduleItem> GetScheduleItems(this IMediaScheduleIntervalInfo interval)
        {
            var result = new List<IScheduleItem>();
            foreach (var block in interval.Blocks)
            {
                // Items keep block order and then in-block order. For example, blocks [A1,A2] and
                // [B1] give A1, A2, B1.
                foreach (var item in block.ScheduleItems)
                {
                    result.Add(item);
                }
            }
            return result;
        }

        public static List<IPlayerItemInfo> GetPlayerItems(this IMediaScheduleIntervalInfo interval)
        {
            var result = new List<IPlayerItemInfo>();
            foreach (var block in interval.Blocks)
            {
                foreach (var item in block.ScheduleItems)
                {
                    // A player record holds only the block Id and the in-block id, which is the
                    // key GetScheduleItem later uses to find the item again.
                    var player_item = new PlayerItemInfo
                    {
                        BlockId = block.Id,
                        ScheduleItemId = item.InBlockId
                    };
                    var airtime = item.GetAirTimeInfo();
                    if (airtime != null)
                    {
                        // ItemStatus stays at its default when no air-time info comes back.
                        player_item.ItemStatus = IAirTimeItemExtension.GetAirTimeStatus(airtime);
                    }
                    result.Add(player_item);
                }
            }
            return result;
        }

        /// <summary>
        /// Фильтрация и выдает информацию по играемым и подлежащим проигрыванию элементам для плеера.
        /// </summary>
        public static List<IPlayerItemInfo> GetActivePlayerInfoItems(this IMediaScheduleInfo schedule)
        {
            var result = new List<IPlayerItemInfo>();

            // Only a runtime schedule has calculated items. Any other schedule, or a null anywhere
            // in the chain below, gives an empty list, never null.
            var rt_schedule = schedule as IMediaScheduleRuntimeInfo;
            if (rt_schedule == null)
            {
                return result;
            }

            var calc_items = rt_schedule.CalculatableItems;
            if (calc_items == null)
            {
                return result;
            }

            if (calc_items.CalculatableItem == null)
            {
                return result;
            }

            //это копия и можно не забоиться о блокировках при обращении.
            result.AddRange(calc_items.CalculatableItem.PlayerInfo.PlayerItems);

            return result;
        }

        /// <summary>
        /// Получить расчетный элемент из расписания по информации, касающейся элемента для плеера.
        /// </summary>
        public static IAirTime GetAirTime(this IPlayerItemInfo playerItemInfo, IMediaScheduleIntervalInfo interval)
        {
            if (interval == null)
            {
                return null;
            }
            var schedule_item = GetScheduleItem(playerItemInfo, interval);
            if (schedule_item == null)
            {
                return null;
            }
            return schedule_item.GetAirTimeInfo();
        }

        public static AirTimeItem GetAirTimeInfo(this IScheduleItem schedItem)
        {
            // A null item, or one with no last air time, gets a fresh stub with AirTime =
            // DateTime.MinValue. For an existing item the stub also copies Duration and FadeOut
            // from the media marks.
            if (schedItem == null || (schedItem != null && schedItem.Timing.LastAirTimeItem == null))
            {
                var item_stub_default = new AirTimeItem();
                item_stub_default.AirTime = DateTime.MinValue;
                if (schedItem != null)
                {
                    item_stub_default.Duration = schedItem.MediaItem.Marks.Duration;
                    item_stub_default.FadeOut = schedItem.MediaItem.Marks.FadeOut;
                }
                return item_stub_default;
            }
            else
            {
                return schedItem.Timing.LastAirTimeItem;
            }
        }

        /// <summary>
        /// Найти в сетке интервала расчетный элемент, соответсвующий IPlayerItemInfo.
        /// </summary>
        public static IScheduleItem GetScheduleItem(this IPlayerItemInfo playerItemInfo, IMediaScheduleIntervalInfo interval)
        {
            // interval must also be an IMediaScheduleInterval, or this cast throws
            // InvalidCastException.
            var schedule = ((IMediaScheduleInterval)interval).Schedule;
            foreach (var block in interval.Blocks)
            {
                // The search stops at the first block whose Id matches. It returns null when no
                // block matches or when that block has no item with the in-block id.
                if (block.Id == playerItemInfo.BlockId)
                {
                    return block.ScheduleItems.Find(p => p.InBlockId == playerItemInfo.ScheduleItemId);
                }
            }
            return null;
        }

        public static string GetInScheduleId(this IScheduleItem schedule_item)
        {
            // For example, block Id "B7" and in-block id 3 give "B7_3".
            return schedule_item.Block.Id + "_" + schedule_item.InBlockId;
        }

        /// <summary>
        /// Получить позицию после первого элемента ,который не воспроизведётся
        /// </summary>
        public static int FindIndexFirstNotAirElem(this List<IScheduleItem> schedule_items_interval)
        {
            int length = schedule_items_interval.Count;
            int result = -1;
            int index = 0;
            // Tracks the last index whose air time is not DateTime.MinValue. The scan stops at the
            // first unaired item that starts more than 30 minutes after the list's first item. For
            // example, with starts at 0, 10 and 40 min and only the first aired: index 0 is kept,
            // index 1 passes (10 min), index 2 stops the scan (40 min), and 1 is returned. An
            // empty list, or one with no aired items, gives 0.
            while (index < length)
            {
                var search_item = schedule_items_interval[index];
                var search_item_last_airtime = search_item.GetAirTime();
                if (search_item_last_airtime != DateTime.MinValue)
                {
                    result = index;
                }
                else if ((search_item.EstimateStartTime - schedule_items_interval[0].EstimateStartTime).TotalMinutes > 30) break;
                index += 1;
            };
            return result + 1;
        }

        public static int FindLastAirElem(this List<IScheduleItem> schedule_items_interval)
        {
            int last = schedule_items_interval.Count;
            // With no aired item the result stays at the last index, and an empty list gives -1.
            // For example, aired flags [yes, yes, no] give 1.
            int result = last - 1;
            for (int i = last - 1; i >= 0; --i)
            {
                var search_item = schedule_items_interval[i];
                var search_item_last_airtime = search_item.GetAirTime();
                if (search_item_last_airtime != DateTime.MinValue)
                {
                    result = i;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Найти элемент в расписании по его иденитификаторм.
        /// </summary>
        public static int FindStartIndex(this List<IScheduleItem> schedule_items, string block_id, int in_block_id)
        {
            int length = schedule_items.Count;
            int result = -1;
            int index = 0;

            while (index < length)
            {
                IScheduleItem search_item = schedule_items[index];
                // Matches on Block.UID, unlike GetScheduleItem, which compares Block.Id.
                if ((search_item.Block.UID == block_id) && (search_item.InBlockId == in_block_id))
                {
                    result = index;
                    break;
                }
                ++index;
            };

            // Returns the position after the match, so 0 means not found. For example, a match at
            // index 2 gives 3.
            return result + 1;
        }
    }
}
