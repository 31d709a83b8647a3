using System;
using System.Drawing;
using System.Reflection;
using storm.controls.planningGrid;

namespace MediaPlanner
{
    /// <summary>
    /// An element of the options' display list that edits a spot style of the planning grid (its colour
    /// and font flags), bound to a PlanningGridTrailerStyle property of the settings.
    /// </summary>
    class TrailerDisplayItem : DisplayItem
    {
        private PropertyInfo property;
        private object boundObject;
        private bool binding;

        public PlanningGridTrailerStyle DefaultTrailerStyle { get; set; }

        public void BindToProperty(object obj, string propertyName)
        {
            PropertyInfo pr = obj.GetType().GetProperty(propertyName);
            if (pr.PropertyType != typeof(PlanningGridTrailerStyle))
                throw new ArgumentException();

            binding = true;
            var style = (PlanningGridTrailerStyle)pr.GetValue(obj, null);
            if (style != null)
            {
                ForeColor = style.Color;
                Bold = style.Bold;
                Italic = style.Italic;
                Underline = style.Underline;
            }
            binding = false;
            property = pr;
            boundObject = obj;
        }

        protected override void UpdateEditingObject()
        {
            if (binding || property == null)
                return;
            property.SetValue(boundObject, new PlanningGridTrailerStyle(ForeColor, Bold, Italic, Underline), null);
        }

        public override void ResetSettings()
        {
            if (DefaultTrailerStyle == null)
                return;
            ForeColor = DefaultTrailerStyle.Color;
            Bold = DefaultTrailerStyle.Bold;
            Italic = DefaultTrailerStyle.Italic;
            Underline = DefaultTrailerStyle.Underline;
        }

        public override bool HasForeColor { get { return true; } }

        public override bool HasBackColor { get { return false; } }

        public override bool HasFont { get { return true; } }

        public override Color DefaultForeColorBase
        {
            get { return DefaultTrailerStyle != null ? DefaultTrailerStyle.Color : Color.Black; }
        }

        public override Color DefaultBackColorBase { get { return Color.Empty; } }
    }
}
