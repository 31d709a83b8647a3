/*
 * Notifies a plugin when the main station's state changes.
 */
using D23Common;

namespace Solrovan.Plugins
{
    public interface IMainStationPlugin
    {
        void OnMainStationChanged(StationStates state);
    }
}
