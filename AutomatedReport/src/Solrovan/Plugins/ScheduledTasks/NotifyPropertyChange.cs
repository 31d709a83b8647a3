/*
 * Base class that raises the standard property-changing and property-changed events. Setters call
 * NotifyPropertyChanging before storing a value and NotifyPropertyChanged after it, and
 * CallerMemberName fills in the calling property's name.
 */
#region Using directives

using D3API.Common;
using D3API.Common.ValueContainer;
using Solrovan.Actions;
using Solrovan.Helpers;
using NetHelpers;
using System.ComponentModel;
using System.Runtime.CompilerServices;

#endregion

namespace Solrovan.Plugins.ScheduledTasks
{
	public class NotifyPropertyChange : INotifyPropertyChanging, INotifyPropertyChanged
	{
        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When called from a setter, property is that property's name; other callers pass a name
        /// explicitly, as Recalculate does with "DataSource".
        /// </summary>
        protected void NotifyPropertyChanging([CallerMemberName] string property = "")
        {
            // With no subscribers the event field is null, so nothing is raised.
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(property));
            }
        }

        protected void NotifyPropertyChanged([CallerMemberName] string property = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}
