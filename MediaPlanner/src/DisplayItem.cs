/*
 * Holds the name, fore and back colors and three nullable font style flags of an item shown in
 * several grids; subclasses supply the defaults, the presence checks and the reset. Each color or
 * style setter calls UpdateEditingObject, so the subclass can pass the new look on to the object
 * it edits.
 */
namespace MediaPlanner
{
	using System.Drawing;

	#region DisplayItem

	/// <summary>
	/// Used to store design information for item in multiple grids.
	/// </summary>
	internal abstract class DisplayItem
	{
		private string name;
		private Color foreColor;
		private Color backColor;
		private bool? bold;
		private bool? italic;
		private bool? underline;

		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		public Color ForeColor
		{
			get { return this.foreColor; }
			// The color setters notify on every assignment, even when the value does not change.
			set { this.foreColor = value; this.UpdateEditingObject(); }
		}

		public virtual Color DefaultForeColorRepr
		{
			get { return this.ForeColor; }
		}

		public abstract Color DefaultForeColorBase
		{
			get;
		}

        public abstract bool HasForeColor
        {
            get;
        }

		public Color BackColor
		{
			get { return this.backColor; }
			set { this.backColor = value; this.UpdateEditingObject(); }
		}

		/// <summary>
		/// Returns the subclass default, not the current BackColor, while DefaultForeColorRepr
		/// returns the current ForeColor.
		/// </summary>
		public virtual Color DefaultBackColorRepr
		{
			get { return this.DefaultBackColorBase; }
		}

		public abstract Color DefaultBackColorBase
		{
			get;
		}


		public abstract bool HasBackColor
		{
			get;
		}

		public bool? Bold
		{
	
			get { return this.bold; }
			set { 
				// With nullable values, null equals only null, so setting null twice notifies
				// once.
				if (this.bold == value) {
					return;
				}
				this.bold = value;
				this.UpdateEditingObject(); 
			}
		}

		public bool? Italic
		{
            get { return this.italic; }
			set { 
				if (this.italic == value) {
					return;
				}
				this.italic = value;
				this.UpdateEditingObject(); 
			}
		}

		public bool? Underline
		{
            get { return this.underline; }
			set { 
				if (this.underline == value) {
					return;
				}
				this.underline = value;
				this.UpdateEditingObject(); 
			}
		}

		protected abstract void UpdateEditingObject();

        public abstract void ResetSettings();

        public abstract bool HasFont
        {
            get;
        }
    }

	#endregion //DisplayItem
}
