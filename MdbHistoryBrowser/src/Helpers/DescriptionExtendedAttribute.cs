/*
 * Adds to a localized description attribute an integer order, fixed when the attribute is built
 * and exposed read-only. It also caches the base description the first time it is read, so later
 * reads return the stored string.
 */
using System;
using System.ComponentModel;

namespace MdbHistoryBrowser.Helpers
{
    internal class DescriptionExtendedAttribute : Solrovan.Helpers.LocalizedDescriptionAttribute
    {
        private int _order = 0;
        private string _description;

        public DescriptionExtendedAttribute(string resourceKey, Type resourceType, int order)
            : base(resourceKey, resourceType)
        {
            _order = order;
        }

        public int Order
        {
            get
            {
                return _order;
            }
        }

        public override string Description
        {
            get
            {
                // A null or empty base result is not cached, so the base description is asked for
                // again on the next read.
                if (string.IsNullOrEmpty(_description))
                {
                    _description = base.Description;
                }

                return _description;
            }
        }
    }
}
