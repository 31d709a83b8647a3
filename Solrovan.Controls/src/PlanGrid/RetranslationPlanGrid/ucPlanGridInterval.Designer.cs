namespace Solrovan.PlanGrid.RetranslationPlanGrid {
    public class ucPlanGridInterval : System.Windows.Forms.UserControl {

        private System.Random rnd = new System.Random();

        public ucPlanGridInterval() {
            InitializeComponent();
            
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.DoubleBuffer, true);

            if (font_10 == null) { font_10 = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10); }
            if (font_8 == null) { font_8 = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8); }
            if (font_6 == null) { font_6 = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 6); }
            if (pen_gary_1 == null) { pen_gary_1 = new System.Drawing.Pen(System.Drawing.Color.Gray, 1); }
            if (pen_black == null) { pen_black = new System.Drawing.Pen(System.Drawing.Color.Black, 2); }
            if (pen_white == null) { pen_white = new System.Drawing.Pen(System.Drawing.Color.White, 2); }
            if (solid_black == null) { solid_black = new System.Drawing.SolidBrush(System.Drawing.Color.Black); }
            if (solid_white == null) { solid_white = new System.Drawing.SolidBrush(System.Drawing.Color.White); }
        }
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private LineIntervalData _LineIntervalData;
        private IDrawInterval _DrawIntervalObject;
        private IntervalData _IntervalData;

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
            LineIntervalData lid = LineIntervalData;
            e.Graphics.Clear(lid.BackColor);
            e.Graphics.DrawLine(pen_gary_1, 0, 0, this.Width, 0);
            e.Graphics.DrawLine(pen_gary_1, 0, this.Height - 1, this.Width, this.Height - 1);

            System.Drawing.Color frcolor = Solrovan.Base.StaticFunctions.ForeColorByBackColor(lid.BackColor);

            e.Graphics.DrawLine(frcolor == System.Drawing.Color.White ? pen_white : pen_black, 1, 0, 1, this.Height);
            e.Graphics.DrawLine(frcolor == System.Drawing.Color.White ? pen_white : pen_black, 1, 1, 5, 1);
            e.Graphics.DrawLine(frcolor == System.Drawing.Color.White ? pen_white : pen_black, 1, this.Height - 1, 5, this.Height - 1);

            System.Windows.Forms.Control plandayctrl = this.Parent.Parent.Parent.Parent;
            System.Drawing.Point punt = plandayctrl.Location;

            int visx = (punt.X + this.Location.X) * -1;
            if (visx < 0) { visx = 0; }
            int visy = (punt.Y + this.Location.Y) * -1;
            if (visy < 0) { visy = 0; }
            punt = new System.Drawing.Point(visx, visy);
            
            e.Graphics.DrawString(lid.Begin.ToString(), this.Height >= 24 ? font_10 : this.Height >= 18 ? font_8 : font_6, frcolor == System.Drawing.Color.White ? solid_white : solid_black, punt.X + 5, 3);
            base.Update();

            if (_DrawIntervalObject != null) {
                _DrawIntervalObject.Draw(e.Graphics, new System.Drawing.Rectangle(0, 0, this.Width, this.Height), punt, e.ClipRectangle, this.IntervalData, lid);
            }
        }

        public void ResetLineIntervalData() {
            if (this.IntervalData == null || _LineIntervalData == null) { return; }
            this.IntervalData.MetaData = (IMetaData)this.LineIntervalData.Tag;
        }

        public LineIntervalData LineIntervalData {
            get {
                return _LineIntervalData;
            }
            set {
                _LineIntervalData = value;
                ResetLineIntervalData();
            }
        }

        public IntervalData IntervalData {
            get {
                return _IntervalData;
            }
            set {
                _IntervalData = value;
            }
        }

        public IDrawInterval DrawIntervalObject {
            get {
                return _DrawIntervalObject;
            }
            set {
                _DrawIntervalObject = value;
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // ucPlanGridInterval
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ucPlanGridInterval";
            this.Size = new System.Drawing.Size(429, 62);
            this.ResumeLayout(false);

        }

        private static System.Drawing.Font font_10;
        private static System.Drawing.Font font_8;
        private static System.Drawing.Font font_6;
        private static System.Drawing.Pen pen_gary_1;
        private static System.Drawing.Pen pen_black;
        private static System.Drawing.Pen pen_white;
        private static System.Drawing.Brush solid_black;
        private static System.Drawing.Brush solid_white;
        private System.ComponentModel.IContainer components;

        #endregion 
    }
}
