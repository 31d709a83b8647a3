/*
 * Captures a form's position, size and maximized flag, persists them in a value container and
 * reapplies them. SaveWndState reads the form with GetFrom and writes the fields under a child
 * node created by name. LoadWndState reads that node back with Load and applies it through SetTo
 * only when the data is usable; otherwise it centres the form on its parent. The bounds are
 * clamped on a copy before use, so the stored values stay unchanged.
 */
using System;
using System.Drawing;
using D3API.Common.ValueContainer;
using System.Xml.Serialization;
using Solrovan;
using System.Windows.Forms;
using D3API.Common.Forms;

namespace D3API.Common.Window {
    public class WindowStateData {

        public int X;
        public int Y;
        public int Width;
        public int Height;
        /// <summary>
        /// Stored under the key "maximazed", spelled the same way, so changing that key would stop
        /// existing data from being read.
        /// </summary>
        public bool Maximazed;

        /// <summary>
        /// Maximazed is left as it was, so a state flagged maximized stays valid after a reset.
        /// </summary>
        public void Reset() {
            X = 0;
            Y = 0;
            Width = 0;
            Height = 0;
        }

        /// <summary>
        /// For example, a 0x0 size with Maximazed true counts as valid, while a 0x0 size with
        /// Maximazed false does not.
        /// </summary>
        public bool IsValid {
            get {
                return ((Width > 0 && Height > 0) || Maximazed);
            }
        }

        /// <summary>
        /// When the node is missing, FindNode gives null, Reset leaves a fresh instance at zero and
        /// not maximized, and LoadWndState then centres the form.
        /// </summary>
        public void Load(IValueContainer cont) {
            if (cont == null) {
                Reset();
                return;
            }
            Width = VCLoader.Load(cont, "width", Width);
            Height = VCLoader.Load(cont, "height", Height);
            X = VCLoader.Load(cont, "x", X);
            Y = VCLoader.Load(cont, "y", Y);
            Maximazed = VCLoader.Load(cont, "maximazed", Maximazed);
        }

        /// <summary>
        /// The keys must match the ones Load reads.
        /// </summary>
        public void Save(IValueContainer cont) {
            cont.SetValue("width", Width);
            cont.SetValue("height", Height);
            cont.SetValue("x", X);
            cont.SetValue("y", Y);
            cont.SetValue("maximazed", Maximazed);
        }

        /// <summary>
        /// When maximized or minimized, RestoreBounds holds the normal rectangle, so restoring
        /// later brings back the pre-maximize size instead of the full screen.
        /// </summary>
        public void GetFrom(Form wnd) {
            if (wnd.WindowState != FormWindowState.Normal) {
                X = wnd.RestoreBounds.Left;
                Y = wnd.RestoreBounds.Top;
                Width = wnd.RestoreBounds.Width;
                Height = wnd.RestoreBounds.Height;
            } else {
                X = wnd.Location.X;
                Y = wnd.Location.Y;
                Width = wnd.Width;
                Height = wnd.Height;
            }
            // A minimized form is recorded as not maximized.
            Maximazed = (wnd.WindowState == FormWindowState.Maximized);
        }

        public void SetTo(Form wnd) {
            if (!IsValid) {
                return;
            }
            // Manual start position is needed, or the form's placement rule would override the
            // Location set below.
            wnd.StartPosition = FormStartPosition.Manual;
            // The clone's fields are passed by reference to Bound, so any adjustment lands on the
            // copy and not on this instance.
            WindowStateData wsd = (WindowStateData)MemberwiseClone();
            DesktopHelper.Bound(ref wsd.X, ref wsd.Y, ref wsd.Width, ref wsd.Height, 16);
            wnd.Location = new Point(wsd.X, wsd.Y);
            wnd.Size = new Size(wsd.Width, wsd.Height);
            // The normal rectangle is set first and then the form is maximized, so un-maximizing
            // returns to the stored bounds.
            if (Maximazed) {
                wnd.WindowState = FormWindowState.Maximized;
            }
        }

        /// <summary>
        /// Missing arguments make the method return silently instead of throwing.
        /// </summary>
        public static void SaveWndState(Form form, IValueContainer root, string node_name) {
            if ((root == null) || (form == null) || String.IsNullOrEmpty(node_name)) {
                return;
            }
            WindowStateData wsd = new WindowStateData();
            wsd.GetFrom(form);
            // The root must support CreateNode and SetValue; a VCXmlLoader root throws
            // NotSupportedException here.
            wsd.Save(root.CreateNode(node_name, ""));
        }

        public static void LoadWndState(Form form, IValueContainer root, string node_name) {
            if ((root == null) || (form == null) || String.IsNullOrEmpty(node_name)) {
                return;
            }
            WindowStateData wsd = new WindowStateData();
            wsd.Load(root.FindNode(node_name));
            if (wsd.IsValid) {
                wsd.SetTo(form);
            } else {
                form.StartPosition = FormStartPosition.CenterParent;
            }
        }

    }

}
