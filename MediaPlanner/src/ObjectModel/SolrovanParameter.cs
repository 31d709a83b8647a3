using System;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Named typed string setting with a modification date.
    /// </summary>
    public class SolrovanParameter : BusinessEntity, ICloneable
    {
        /// <summary>
        /// Name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Value.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Type.
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// Date.
        /// </summary>
        public DateTime ModifyDate { get; set; }

        public SolrovanParameter() { }

        public SolrovanParameter(int id):base(id) { }

        /// <summary>
        /// Clone object.
        /// </summary>
        /// <returns>Clone object.</returns>
        public object Clone()
        {
            // Shallow copy. All members are strings, an int and a DateTime, so the copy shares
            // nothing mutable.
            return this.MemberwiseClone();
        }
    }
}
