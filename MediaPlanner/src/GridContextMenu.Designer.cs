using System.Drawing;
using System.Windows.Forms;

namespace MediaPlanner
{
	public class GridContextMenu : ContextMenuStrip
	{
		private ToolStrip toolStrip;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        public ToolStrip ToolStrip
        {
            get { return this.toolStrip; }
            set { this.toolStrip = value; }
        }

		#region Component Designer generated code

        protected override void OnOpening(System.ComponentModel.CancelEventArgs e)
        {
            this.Items.Clear();

            FillToolStripItemCollection(this.ToolStrip.Items, this.Items);

            e.Cancel = this.Items.Count == 0;

            base.OnOpening(e);
        }

        /// <summary>
        /// Заполняет targetCollection клонами всех элементов sourceCollection, 
        /// которыеимеют тип ToolStrip(MenuItem, Button, Dropdown). Links to 
        /// cloned elements will be replaced to original copies. 
        /// 
        /// Разделители, ToolStripCombinBox, ToolStripLabel, если они  включены 
        /// в набор sourceColection, НЕ будут клонированны.
        /// </summary>
        /// <param name="sourceCollection"></param>
        /// <param name="targetCollection"></param>
        private void FillToolStripItemCollection (ToolStripItemCollection sourceCollection, 
                                                  ToolStripItemCollection targetCollection)
        {
            foreach (ToolStripItem sourceItem in sourceCollection)
            {
                if (sourceItem is ToolStripButton 
                    || sourceItem is ToolStripDropDownButton 
                    || sourceItem is ToolStripMenuItem)
                {
                    ToolStripMenuItem clone = new ToolStripMenuItem(sourceItem.Text, sourceItem.Image);
                    clone.Enabled = sourceItem.Enabled;
                    clone.Tag = sourceItem;

                    if (sourceItem is ToolStripDropDownButton)
                    {
                        FillToolStripItemCollection(
                            ((ToolStripDropDownButton)sourceItem).DropDownItems, 
                            clone.DropDownItems);
                    }
                    else
                    {
                        //Если кнопка является потомком ToolStripMenuItem, но содержит непустую коллекцию ссылок - 
                        //скопируем её в клонированный ToolStripMenuItem
                        if(sourceItem is ToolStripMenuItem 
                            && (sourceItem as ToolStripMenuItem).DropDownItems.Count > 0)
                        {
                            this.FillToolStripItemCollection(
                                ((ToolStripMenuItem)sourceItem).DropDownItems,
                                clone.DropDownItems);
                        }
                        else
                        {
                            clone.Click += (sender, e) =>
                            {
                                ((ToolStripItem)(sender as ToolStripMenuItem).Tag).PerformClick();
                            };
                        }
                    }

                    targetCollection.Add(clone);
                    if (sourceItem is ToolStripMenuItem)
                    {
                        clone.Checked = (sourceItem as ToolStripMenuItem).Checked;
                        targetCollection.Add(clone);
                    }
                    else
                    {
                        clone.Visible = sourceItem.Visible;
                        targetCollection.Insert(0, clone);
                    }
                    clone.Visible = true;
                }
                             
            }
        }
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
		}
	}
}
