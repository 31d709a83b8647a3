/*
 * Lists the three ways raw log data can be laid out across tabs: grouped by application, one tab
 * per file, or everything on one tab. Each member has a fixed integer value and a Description
 * attribute holding its Russian display text.
 */
using TORBEVIA.ExpressionFilter;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using TORBEVIA.LogView.Models;
using System.Windows;
using System.ComponentModel;
using TORBEVIA.LogView.Properties;
using System.ComponentModel.DataAnnotations;

namespace TORBEVIA.LogView.ViewModels
{
    /// <summary>
    /// Requested view for raw data.
    /// </summary>
    public enum DataViewVariant
    {
        /// <summary>
        /// The explicit values 0 to 2 tie each member to a number that does not depend on
        /// declaration order.
        /// </summary>
        [Description("Группировать по приложениям")]
        GroupByApp = 0,

        [Description("Один файл одна вкладка")]
        OneFileOneTab = 1,

        [Description("Все данные на одной вкладке")]
        AllFilesOnOneTab = 2,
    }
}
