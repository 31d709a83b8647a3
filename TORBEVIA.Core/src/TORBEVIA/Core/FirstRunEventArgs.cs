/*
 * Event data that hands an InstallationSettings object to first-run handlers.
 */
using System;

namespace TORBEVIA.Core
{
    public class FirstRunEventArgs : EventArgs
    {
        public InstallationSettings InstallationSettings { get; set; }
    }
}
