/*
 * Carries one discount for export; plan-level entries fill every field, per-spot entries only
 * Title and Value.
 */
using System;

namespace BPMIntegrationPlugin.Models
{
    class ExportDiscount
    {
        public string Title { get; set; }

        public string Type { get; set; }

        public double Value { get; set; }

        public bool Enabled { get; set; }

        public string Combination { get; set; }

        public string Region { get; set; }
    }
}
