using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace RichTextModules.Helpers
{
    /// <summary>
    /// Each call starts with an empty list, so results reflect only the current point.
    /// </summary>
    public class HitTestFor
    {
        private List<HitTestResult> hitResultsList = new List<HitTestResult>();

        public List<HitTestResult> HitTestForControl(Point p, Visual visual)
        {
            hitResultsList = new List<HitTestResult>();
            VisualTreeHelper.HitTest(visual, null,
                 new HitTestResultCallback(MyHitTestResult),
                 new PointHitTestParameters(p));
            return hitResultsList;
        }

        /// <summary>
        /// The callback never gets null, so every hit is added and the walk visits all visuals
        /// under the point.
        /// </summary>
        private HitTestResultBehavior MyHitTestResult(HitTestResult result)
        {
            if (result != null)
            {
                hitResultsList.Add(result);
                return HitTestResultBehavior.Continue;
            }
            else return HitTestResultBehavior.Stop;
        }




        private Type _searchType;
        private HitTestResult _searchObject;

        /// <summary>
        /// Returns the first hit, topmost first, whose visual is of TControl. A miss returns
        /// null, because _searchObject is reset on each call.
        /// </summary>
        public HitTestResult HitTestForControl(Point p, Visual visual, Type TControl)
        {
            _searchType = TControl;
            _searchObject = null;
            VisualTreeHelper.HitTest(visual, null,
                 new HitTestResultCallback(FilterHitTest),
                 new PointHitTestParameters(p));
            return _searchObject;
        }

        private HitTestResultBehavior FilterHitTest(HitTestResult result)
        {
            if (result != null && _searchType.IsInstanceOfType(result.VisualHit))
            {
                _searchObject = result;
                return HitTestResultBehavior.Stop;
            }
            else return HitTestResultBehavior.Continue;
        }

    }
}
