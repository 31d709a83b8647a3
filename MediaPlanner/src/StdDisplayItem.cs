/*
 * A display item whose fore and back colors can be tied, through reflection, to Color-typed
 * properties of another object. Binding copies the property's current value into the item and
 * remembers the property and its owner. UpdateEditingObject later writes the item's colors back to
 * whichever owners are bound. ResetSettings restores the stored defaults, and the enabled flags,
 * both true at the start, decide what HasForeColor and HasBackColor report.
 */
using System;
using System.Drawing;
using System.Reflection;
using Solrovan.Sys;

namespace MediaPlanner
{
    class StdDisplayItem : DisplayItem
    {
        /// <summary>
        /// Pushes the current colors back to the bound properties; a color that was never bound is
        /// skipped.
        /// </summary>
        protected override void UpdateEditingObject()
        {
            if (foreColorBindingProperty != null)
            {
                foreColorBindingProperty.SetValue(foreColorBindingObject, ForeColor, null);
            }

            if (backColorBindingProperty != null)
            {
                backColorBindingProperty.SetValue(backColorBindingObject, BackColor, null);
            }
        }

        /// <summary>
        /// Binding again replaces any earlier fore-color binding. The property must be exactly of
        /// type Color, or an ArgumentException is thrown. If no public property has that name,
        /// GetProperty returns null and the type check throws before anything is stored.
        /// </summary>
        public void BindForeColor(object obj, string propertyName)
        {
            Type type = obj.GetType();
            System.Reflection.PropertyInfo pr = type.GetProperty(propertyName);

            if (pr.PropertyType != typeof(Color))
                throw new ArgumentException();

            this.ForeColor = (Color) pr.GetValue(obj, null);
            foreColorBindingProperty = pr;
            foreColorBindingObject = obj;
        }

        PropertyInfo foreColorBindingProperty = null;
        object foreColorBindingObject = null;

        Color defaultForeColor;

        /// <summary>
        /// Follows the same rules as BindForeColor, applied to the back color.
        /// </summary>
        public void BindBackColor(object obj, string propertyName)
        {         
            Type type = obj.GetType();
            System.Reflection.PropertyInfo pr = type.GetProperty(propertyName);

            if (pr.PropertyType != typeof(Color))
                throw new ArgumentException();

            this.BackColor = (Color)pr.GetValue(obj, null);
            backColorBindingProperty = pr;
            backColorBindingObject = obj;
        }

        public Color DefaultBackColor
        {
            get { return defaultBackColor; }
            set { defaultBackColor = value; }
        }

        public Color DefaultForeColor
        {
            get { return defaultForeColor; }
            set { defaultForeColor = value; }
        }

        /// <summary>
        /// Restores the values set through DefaultForeColor and DefaultBackColor; if none were set,
        /// both are the default Color value.
        /// </summary>
        public override void ResetSettings()
        {
            ForeColor = defaultForeColor;
            BackColor = defaultBackColor;
        }

        PropertyInfo backColorBindingProperty = null;
        object backColorBindingObject = null;

        Color defaultBackColor;

        public override bool HasForeColor
        {
            get
            {
                return foreColorEnabled;
            }
        }

        public override bool HasBackColor
        {
            get
            {
                return backColorEnabled;
            }
        }

        public bool ForeColorEnabled
        {
            get
            {
                return foreColorEnabled;
            }
            set
            {
                foreColorEnabled = value;
            }
        }

        public bool BackColorEnabled
        {
            get
            {
                return backColorEnabled;
            }
            set
            {
                backColorEnabled = value;
            }
        }
        /// <summary>
        /// This item never offers a font setting.
        /// </summary>
        public override bool HasFont
        {
            get
            {
                return false;
            }
        }

        public override Color DefaultBackColorBase
        {
            get { return defaultBackColor; }
        }

        public override Color DefaultForeColorBase
        {
            get { return defaultForeColor; }
        }
        bool foreColorEnabled = true;
        bool backColorEnabled = true;
    }
}
