/*
 * Binds the generic filter template selector to PH_HISTORY.
 */
using MdbHistoryBrowser.Models;

namespace MdbHistoryBrowser.Views.Filters
{
    class HistoryFilterDataTemplateSelector : FilterDataTemplateSelector<PH_HISTORY>
    { }
}
