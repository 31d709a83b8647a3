/*
 * Signalogram item that also carries a player item's information alongside it.
 */
using Controls.Signalogram.Models;
using TORBEVIA.Schedule.Types;

namespace SignalogramOutput.ViewModels
{
    internal class PlayerSignalogramItemModel : SignalogramItemModel
    {
        public IPlayerItemInfo player_item_info;
    }
}
