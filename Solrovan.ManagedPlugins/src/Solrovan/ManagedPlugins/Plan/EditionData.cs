/*
 * Supplies the metadata editor for an interval: a ReservedChannel bound to the interval and to its
 * parent axis's sources.
 */
namespace Solrovan.ManagedPlugins.Plan {
    using System.Windows.Forms;

    using Solrovan.Base;
    using Solrovan.PlanGrid.RetranslationPlanGrid;
    using Localization;

    public class EditionData : IEditionData {

        #region IEditionData Members

        /// <summary>
        /// Requires MetaData to be an ISourceInfo. Any other type throws InvalidCastException.
        /// </summary>
        public IMetadataControl GetControl(IntervalData interval) {
            return new ReservedChannel() {
                Interval = interval,
                Sources = ((ISourceInfo)interval.MetaData).ParentAxis.Sources,
            };
        }

        #endregion IEditionData Members
    }
}
