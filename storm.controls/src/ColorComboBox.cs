/*
 * Shows a drop-down list of colors, each drawn as a swatch next to a localized name. The list has
 * a fixed set of named colors. A "default" entry is put first when DefaultColor is not Empty, and
 * a "custom" entry is put last when a color outside the list has been assigned. Changing
 * DefaultColor or DefaultColorRepr rebuilds the items through RefreshColorList. Assigning Color
 * rebuilds them only for an unknown color, then selects the matching entry through Find.
 * Subclasses can override RefreshColorList to supply different items.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using storm.controls;

namespace storm.controls
{
	public class ColorComboBox : System.Windows.Forms.Control
	{
		/// <summary>
		/// When not Empty, a "default" entry is listed first; it is matched by this value, while
		/// its swatch shows defaultColorRepr instead.
		/// </summary>
		private System.Drawing.Color defaultColor;
		private System.Drawing.Color defaultColorRepr;
		/// <summary>
		/// Holds the last color assigned through Color that matched no entry; only one custom entry
		/// exists at a time, so assigning another unknown color replaces it.
		/// </summary>
		private System.Drawing.Color customColor;
		private ColorComboBox.ColorInfo defaultColorInfo;
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.ComboBox comboBox;
		public ColorComboBox()
		{
			this.InitializeComponent();
			this.Text = "";
			this.Width = 120;
			// Starting at -1 leaves the control with no selection, so Color reads Empty until
			// something is chosen.
			this.comboBox.SelectedIndex = -1;
			this.comboBox.DisplayMember = "LocalName";
			this.defaultColor = System.Drawing.Color.Empty;
			this.customColor = System.Drawing.Color.Empty;
			this.RefreshColorList();
		}
		public Color DefaultColor
		{
			get
			{
				return this.defaultColor;
			}
			set
			{
				if (this.defaultColor == value)
				{
					return;
				}
				this.defaultColor = value;
				// Rebuilding clears the items and with them the current selection; only the Color
				// setter reselects afterwards.
				this.RefreshColorList();
			}
		}
		public Color DefaultColorRepr
		{
			get
			{
				return this.defaultColorRepr;
			}
			set
			{
				if (this.defaultColorRepr == value)
				{
					return;
				}
				this.defaultColorRepr = value;
				this.RefreshColorList();
			}
		}
		public Color Color
		{
			get
			{
				// With no selection the getter returns Color.Empty rather than throwing.
				if (this.comboBox.SelectedItem != null)
				{
					return (this.comboBox.SelectedItem as ColorComboBox.ColorInfo).Color;
				}
				return System.Drawing.Color.Empty;
			}
			set
			{
				// For example, assigning Orange, which is not in the fixed list, stores it as
				// customColor and rebuilds with a trailing custom entry, which Find then selects.
				// Assigning Red afterwards finds the existing entry, and the custom entry stays.
				if (!this.Exists(value))
				{
					this.customColor = value;
					this.RefreshColorList();
				}
				this.comboBox.SelectedItem = this.Find(value);
			}
		}
		protected virtual void RefreshColorList()
		{
			// Starts from an empty list so repeated calls never duplicate entries.
			this.comboBox.Items.Clear();
			if (this.defaultColor != System.Drawing.Color.Empty)
			{
				this.defaultColorInfo = new ColorComboBox.ColorInfo(Resources.Str_Default, this.defaultColorRepr, null);
				this.comboBox.Items.Add(this.defaultColorInfo);
			}
			this.comboBox.Items.Add(new ColorComboBox.ColorInfo(Resources.Str_Color_Black, System.Drawing.Color.Black, null));
			this.comboBox.Items.Add(new ColorComboBox.ColorInfo(Resources.Str_Color_White, System.Drawing.Color.White, null));
			this.comboBox.Items.Add(new ColorComboBox.ColorInfo(Resources.Str_Color_Green, System.Drawing.Color.Green, null));
			this.comboBox.Items.Add(new ColorComboBox.ColorInfo(Resources.Str_Color_Olive, System.Drawing.Color.Olive, null));
			this.comboBox.Items.Add(new ColorComboBox.ColorInfo(Resources.Str_Color_Navy, System.Drawing.Color.Navy, null));
			this.comboBox.Items.Add(new ColorComboBox.ColorInfo(Resources.Str_Color_Purple, System.Drawing.Color.Purple, null));
			this.comboBox.Items.Add(new ColorComboBox.ColorInfo(Resources.Str_Color_Silver, System.Drawing.Color.Silver, null));
			this.comboBox.Items.Add(new ColorComboBox.ColorInfo(Resources.Str_Color_Gray, System.Drawing.Color.Gray, null));
			this.comboBox.Items.Add(new ColorComboBox.ColorInfo(Resources.Str_Color_Red, System.Drawing.Color.Red, null));
			this.comboBox.Items.Add(new ColorComboBox.ColorInfo(Resources.Str_Color_Yellow, System.Drawing.Color.Yellow, null));
			this.comboBox.Items.Add(new ColorComboBox.ColorInfo(Resources.Str_Color_Blue, System.Drawing.Color.Blue, null));
			this.comboBox.Items.Add(new ColorComboBox.ColorInfo(Resources.Str_Color_Magenta, System.Drawing.Color.Magenta, null));
			this.comboBox.Items.Add(new ColorComboBox.ColorInfo(Resources.Str_Color_Cyan, System.Drawing.Color.Cyan, null));
			if (this.customColor != System.Drawing.Color.Empty)
			{
				this.comboBox.Items.Add(new ColorComboBox.ColorInfo(Resources.Str_Custom, this.customColor, null));
			}
		}
		private bool Exists(Color color)
		{
			// The default color counts as present even though its entry shows defaultColorRepr, so
			// assigning it never creates a custom entry.
			if (color == this.defaultColor)
			{
				return true;
			}
			foreach (ColorComboBox.ColorInfo colorInfo in this.comboBox.Items)
			{
				if (colorInfo.Color == color)
				{
					return true;
				}
			}
			return false;
		}
		private ColorComboBox.ColorInfo Find(Color color)
		{
			// Returns the stored default entry without scanning, because its displayed color may
			// differ from defaultColor.
			if (color == this.defaultColor)
			{
				return this.defaultColorInfo;
			}
			foreach (ColorComboBox.ColorInfo colorInfo in this.comboBox.Items)
			{
				if (colorInfo.Color == color)
				{
					return colorInfo;
				}
			}
			return null;
		}
		private void comboBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			// An index of -1 means the closed box has no selection, so nothing is painted.
			if (e.Index == -1)
			{
				return;
			}
			ColorComboBox.ColorInfo colorInfo = (ColorComboBox.ColorInfo)this.comboBox.Items[e.Index];
			System.Drawing.SolidBrush solidBrush = new System.Drawing.SolidBrush(colorInfo.Color);
			using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(this.comboBox.BackColor))
			{
				// Clears the item area with the combo's own background before DrawBackground,
				// which paints the highlight when the item is selected.
				e.Graphics.FillRectangle(brush, e.Bounds);
			}
			e.DrawBackground();
			// The outline covers a 20 by 11 pixel box at offset 2, and the fill below covers the
			// 18 by 9 interior starting at offset 3.
			e.Graphics.DrawRectangle(System.Drawing.Pens.Black, e.Bounds.Left + 2, e.Bounds.Top + 2, 19, 10);
			e.Graphics.FillRectangle(solidBrush, e.Bounds.Left + 3, e.Bounds.Top + 3, 18, 9);
			// The text x position of 25 is absolute, not offset by e.Bounds.Left, and the text is
			// white on a selected row and black otherwise.
			e.Graphics.DrawString(colorInfo.LocalName, this.Font, ((e.State & DrawItemState.Selected) == DrawItemState.Selected) ? System.Drawing.Brushes.White : System.Drawing.Brushes.Black, (float)25, (float)e.Bounds.Top);
			solidBrush.Dispose();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Docks the inner combo to fill this control and sets an owner-draw mode, so every item is
		/// painted by comboBox_DrawItem. The drop-down-list style means the user can pick only
		/// listed entries.
		/// </summary>
		private void InitializeComponent()
		{
			this.comboBox = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			this.comboBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.comboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox.FormattingEnabled = true;
			this.comboBox.Location = new System.Drawing.Point(0, 0);
			this.comboBox.Name = "comboBox";
			this.comboBox.Size = new System.Drawing.Size(0, 21);
			this.comboBox.TabIndex = 0;
			this.comboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBox_DrawItem);
			this.Controls.Add(this.comboBox);
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Immutable list item pairing a display name with a color; the base list always passes a
		/// null Tag, while ColorComboBoxEx uses Tag to find items.
		/// </summary>
		protected class ColorInfo
		{
			private readonly string localName;
			private readonly System.Drawing.Color color;
			private readonly object tag;
			public ColorInfo(string localName, System.Drawing.Color color, object tag = null)
			{
				this.localName = localName;
				this.color = color;
				this.tag = tag;
			}
			public string LocalName
			{
				get
				{
					return this.localName;
				}
			}
			public System.Drawing.Color Color
			{
				get
				{
					return this.color;
				}
			}
			public object Tag
			{
				get
				{
					return this.tag;
				}
			}
		}
	}
}
