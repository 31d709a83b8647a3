/*
 * Turns the color combo into a list the caller fills. RefreshColorList only clears, so the base
 * constructor leaves the list empty, and items come from AddColor with an optional tag. Selection
 * can be read or set by index or by tag. Selection changes in the inner combo are forwarded to the
 * OnValueChanged delegate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using storm.controls;

namespace storm.controls
{
	public class ColorComboBoxEx : ColorComboBox
	{
		/// <summary>
		/// A public delegate field rather than an event, invoked from OnSelectedValueChanged when
		/// not null.
		/// </summary>
		public System.EventHandler OnValueChanged;
		private System.ComponentModel.IContainer components;
		public ColorComboBoxEx()
		{
			this.InitializeComponent();
			this.comboBox.SelectedValueChanged += new System.EventHandler(this.OnSelectedValueChanged);
		}
		public int SelectedIndex
		{
			get
			{
				return this.comboBox.SelectedIndex;
			}
			set
			{
				this.comboBox.SelectedIndex = value;
			}
		}
		public object SelectedTag
		{
			get
			{
				ColorComboBox.ColorInfo colorInfo = this.comboBox.SelectedItem as ColorComboBox.ColorInfo;
				if (colorInfo != null)
				{
					return colorInfo.Tag;
				}
				return null;
			}
			set
			{
				// A null tag clears the selection, so an item added with a null tag cannot be
				// selected through this setter.
				if (value == null)
				{
					this.SelectedIndex = -1;
					return;
				}
				foreach (ColorComboBox.ColorInfo colorInfo in this.comboBox.Items)
				{
					// The first item whose tag equals the value is selected; if none matches, the
					// selection is cleared.
					if (object.Equals(colorInfo.Tag, value))
					{
						this.comboBox.SelectedItem = colorInfo;
						return;
					}
				}
				this.SelectedIndex = -1;
			}
		}
		public int ItemCount
		{
			get
			{
				if (this.comboBox.Items == null)
				{
					return 0;
				}
				return this.comboBox.Items.Count;
			}
		}
		public void Clear()
		{
			this.comboBox.Items.Clear();
		}
		public void AddColor(string description, Color color, object tag = null)
		{
			this.comboBox.Items.Add(new ColorComboBox.ColorInfo(description, color, tag));
		}
		public void UpdateDropDownWidth(int maxWidth = 500)
		{
			int width = this.comboBox.Width;
			using (System.Drawing.Graphics graphics = this.comboBox.CreateGraphics())
			{
				System.Drawing.Font font = this.comboBox.Font;
				// The scroll bar width is added only when the items exceed MaxDropDownItems, the
				// point at which the drop-down shows one.
				int scrollBarWidth = (this.comboBox.Items.Count > this.comboBox.MaxDropDownItems) ? SystemInformation.VerticalScrollBarWidth : 0;
				foreach (ColorComboBox.ColorInfo colorInfo in this.comboBox.Items)
				{
					// For example, a 100-pixel name with a scroll bar of 17 gives 100 + 44 + 17 =
					// 161, capped at maxWidth. Width never drops below the combo's own width.
					width = Math.Max(width, Math.Min((int)graphics.MeasureString(colorInfo.LocalName, font).Width + 44 + scrollBarWidth, maxWidth));
					if (width == maxWidth)
					{
						// Once the cap is reached no longer name can change the result, so the
						// loop stops early.
						break;
					}
				}
			}
			this.comboBox.DropDownWidth = width;
		}
		protected override void RefreshColorList()
		{
			// Replaces the built-in colors; any rebuild triggered by the base setters leaves the
			// list empty.
			this.comboBox.Items.Clear();
		}
		protected void OnSelectedValueChanged(object sender, EventArgs e)
		{
			if (this.OnValueChanged == null)
			{
				return;
			}
			this.OnValueChanged(sender, e);
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
