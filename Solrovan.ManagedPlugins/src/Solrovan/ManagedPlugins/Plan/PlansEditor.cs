/*
 * Hosts the retranslation plan grid as a window plugin. SetSite restores view settings from the
 * plugin-shared settings node and subscribes to events on "MAIN_THREAD", and DestroyWindow writes
 * the settings back before disposing. Each AXIA_COMM_CONFIG_CHANGED event builds a SwitchPlanInfo,
 * applies the colours stored in the "plansettings" XML file in the plan's store folder, and passes
 * it to the grid with the drawing and editing objects it carries. The colour-scheme save and
 * upload hooks write and reread that file through the plan info of the last event, so they need an
 * event to have arrived first.
 */
namespace Solrovan.ManagedPlugins.Plan {
    using System;
    using System.IO;
    using System.Xml.Linq;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using Solrovan.Plugins;
    using Solrovan.Events;
    using Solrovan.Base;
    using Solrovan.PlanGrid.RetranslationPlanGrid;
    using Solrovan.PlanGrid;
    using Solrovan.Sys;
    using Solrovan.Unisex;

    [Solrovan.Helpers.LocalizedCategory("txt_Axia_commutation", typeof(Solrovan.ManagedPlugins.Properties.Resources))]
    [NetHelpers.Localized.LocalizedDisplayName("txt_PlansEditor", typeof(Solrovan.ManagedPlugins.Properties.Resources))]
    [Solrovan.Helpers.LocalizedDescription("txt_PlansEditor_descr", typeof(Solrovan.ManagedPlugins.Properties.Resources))]
    public class PlansEditor : RetranslationPlan, IBasePlugin, IWindowPlugin, IWindow, IConfigMember, IConfigPart, IEventEndPoint {
        #region Fields

        /// <summary>
        /// This is the plugin-shared settings node obtained in SetSite. DestroyWindow writes to it,
        /// so SetSite must run first.
        /// </summary>
        private IValueContainer valueContainer;

        #endregion fields

        #region Constructors

        public PlansEditor() : base(Configuration.GetCurrentCulture()) {
            InitializeComponent();
        }

        #endregion Constructors

        #region IEventEndPoint

        /// <summary>
        /// Created by EventManager.Connect in SetSite and released in Shutdown.
        /// </summary>
        IEventServerConnection EventSubscription;

        /// <summary>
        /// Holds the plan info from the most recent config-changed event. It stays null until such
        /// an event arrives, and the colour-scheme methods dereference it.
        /// </summary>
        SwitchPlanInfo pi;        

        /// <summary>
        /// Taken from the plugin site, so it is only available after SetSite.
        /// </summary>
        public string EventEndPointName {
            get {
                return PluginSite.UniqueId;
            }
        }

        /// <summary>
        /// Only events whose type starts with "AXIA_COMM_CONFIG_CHANGED" are accepted, the only
        /// types OnEvent reacts to.
        /// </summary>
        public bool OnAcceptEvent(IEvent evt) {
            return evt.Type.StartsWith("AXIA_COMM_CONFIG_CHANGED");
        }

        /// <summary>
        /// Stored colours are read into the axis and source objects before Set receives the plan
        /// info, and the draw and edit objects are installed after it. Every event gets a null
        /// reply.
        /// </summary>
        public IEvent OnEvent(IEvent evt) {
            if (evt.Type.StartsWith("AXIA_COMM_CONFIG_CHANGED")) {
                pi = SwitchPlanInfo.CreateFromEvent(evt);
                GetColorsSettings(pi);
                Set(pi);
                SetDrawIntervalObject(pi.DrawInterval);
                SetEditionDataObject(pi.EditionData);
            }

            return null;
        }

        #endregion IEventEndPoint

        #region IBasePlugin Members

        IPluginSite PluginSite;

        public void SetSite(IPluginSite site) {
            PluginSite = site;

            // The site must implement IPluginSitePersist, or this cast throws.
            IPluginSitePersist settings = (IPluginSitePersist)PluginSite;
            // Получили глобальные настройки
            valueContainer = settings.GetSettingsNode(SettingsScope.PluginShared);

            object val;

            // Получаем значения
            val = valueContainer.GetValue("step");
            if (val != null)
                Step = TimeSpan.FromMilliseconds((double)val);

            val = valueContainer.GetValue("zoom");
            if (val != null)
                Zoom = Convert.ToInt32(val);

            val = valueContainer.GetValue("rowheight");
            if (val != null)
                RowHeigth = Convert.ToInt32(val);

            val = valueContainer.GetValue("spliter");
            if (val != null)
                Splitter = Convert.ToInt32(val);

            val = valueContainer.GetValue("editors_spliter");
            if (val != null)
                EditorsSplitter = Convert.ToInt32(val);

            val = valueContainer.GetValue("view_tree_editor");
            if (val != null)
                ViewTreeEditor = Convert.ToBoolean(val);

            val = valueContainer.GetValue("view_visual_editor");
            if (val != null)
                ViewVisualEditor = Convert.ToBoolean(val);

            // The subscription comes after the settings are applied.
            EventSubscription = EventManager.Connect(this, "MAIN_THREAD");
        }

        /// <summary>
        /// Requires a prior SetSite, because EventSubscription must be non-null here.
        /// </summary>
        public void Shutdown() {
            EventSubscription.Disconnect();
            EventSubscription = null;
            PluginSite = null;
        }

        #endregion IBasePlugin Members

        #region IWindowPlugin Members

        /// <summary>
        /// Any exception while creating the control or reparenting it is reported as false.
        /// </summary>
        public bool CreateChildWnd(object parent_window) {
            try {
                CreateControl();
                WindowRelator.SetParent(this, parent_window);
            } catch (Exception) {
                return false;
            }

            return true;
        }

        public void SetWindowPosSize(int x, int y, int cx, int cy) {
            Location = new Point(x, y);
            Size = new Size(cx, cy);
            // Passing true repaints child controls as well.
            Invalidate(true);            
        }

        /// <summary>
        /// Returns false when ClosePlan reports cancellation, which keeps the window alive.
        /// </summary>
        public bool CanDestroyWindow() {
            bool canceled = false;
            base.ClosePlan(true, out canceled);
            return !canceled;
        }

        #region color scheme

        /// <summary>
        /// The base class handles the scheme first, then the colours are persisted to the
        /// plansettings file.
        /// </summary>
        protected override void OnSaveColorScheme() {
            base.OnSaveColorScheme();
            UpdateColorsSettings();
        }

        /// <summary>
        /// The base upload runs first, then the file's colours are reread into the current plan's
        /// axes and sources.
        /// </summary>
        protected override void OnUploadColorScheme() {
            base.OnUploadColorScheme();
            GetColorsSettings(pi);
        }

        /// <summary>
        /// Returns without changes when the file is missing, fails to load or has no Colors
        /// element. The expected layout is Settings, then Colors, then axis_&lt;Type&gt; with
        /// backcolor "R,G,B", then source elements carrying id and backcolor.
        /// </summary>
        private void GetColorsSettings(SwitchPlanInfo pi) {
            string filename = Path.Combine(pi.PlanStoreFolder, "plansettings");
            if (!File.Exists(filename)) {
                return;
            }

            XDocument doc = null;
            try {
                doc = XDocument.Load(filename);
            } catch {
                doc = null;
            }

            if (doc == null) {
                return;
            }

            XElement docroot = doc.Root;
            XElement colors = docroot.Element("Colors");
            // Нет настроек
            if (colors == null) {
                return;
            }

            List<AxisInfo> axises = pi.GetAxises();
            foreach (AxisInfo axis in axises) {
                // For example, an axis of type "input" is looked up as element "axis_input".
                string type = "axis_" + axis.Type;
                XElement xaxis = colors.Element(type);
                // Нет настроек оси
                if (xaxis == null) {
                    continue;
                }
                XAttribute xattr = xaxis.Attribute("backcolor");
                // Нет атрибута цвета фона
                if (xattr == null) {
                    continue;
                }
                string colorstring = xattr.Value;
                // "255,128,0" becomes an opaque Color.FromArgb(255,128,0). A malformed number or a
                // value outside 0–255 throws out of this method.
                if (colorstring != null) {
                    string[] s = colorstring.Split(',');
                    axis.BackgroundColor = Color.FromArgb(int.Parse(s[0]), int.Parse(s[1]), int.Parse(s[2]));
                }

                // Sources are matched by UID, which is SourceId or else the user name. The first
                // element with an equal id attribute wins, and a source element without an id
                // throws inside the lambda.
                foreach (SwitchInterval interval in axis.Sources) {
                    string source_id = interval.UID;
                    XElement xsource =
                        xaxis
                        .Elements("source")
                        .Where(e => e.Attribute("id").Value == source_id)
                        .FirstOrDefault();

                    if (xsource == null) {
                        continue;
                    }

                    XAttribute xattrsource = xsource.Attribute("backcolor");
                    if (xattrsource == null) {
                        continue;
                    }

                    string sourcecolorstring = xattrsource.Value;
                    if (sourcecolorstring != null) {
                        string[] s = sourcecolorstring.Split(',');
                        interval.BackgroundColor = Color.FromArgb(int.Parse(s[0]), int.Parse(s[1]), int.Parse(s[2]));
                    }
                }
            }
        }

        /// <summary>
        /// Merges the current colours into the existing file, creating the document or its Colors
        /// element when missing. An existing file that fails to load aborts the method without
        /// writing, and the file is written only when something changed.
        /// </summary>
        private void UpdateColorsSettings() {
            string filename = Path.Combine(pi.PlanStoreFolder, "plansettings");
            XDocument doc = null;
            // По возможности читаем исходных текст
            if (File.Exists(filename)) {
                try {
                    doc = XDocument.Load(filename);
                } catch {
                    return;
                }
            }

            // doc is still null here only when the file did not exist.
            XElement colors = null;
            // Создаём новый документ
            if (doc == null) {
                colors = new XElement("Colors");
                doc = new XDocument(new XElement("Settings", colors));
            }

            XElement docroot = doc.Root;
            if (colors == null) {
                colors = docroot.Element("Colors");
            }

            if (colors == null) {
                colors = new XElement("Colors");
                docroot.Add(colors);
            }

            // Set when an axis or source element is added or its stored backcolor string differs,
            // for example "255,0,0" against "255,0,1".
            bool writenessary = false;

            List<AxisInfo> axises = pi.GetAxises();
            foreach (AxisInfo axis in axises) {
                string type = "axis_" + axis.Type;
                // Alpha is not stored, so colours read back are opaque.
                string value = string.Format("{0},{1},{2}", axis.BackgroundColor.R, axis.BackgroundColor.G, axis.BackgroundColor.B);
                XElement xaxis = colors.Element(type);
                if (xaxis == null) {
                    xaxis = new XElement(type);
                    colors.Add(xaxis);
                    writenessary = true;
                } else {
                    XAttribute attr = xaxis.Attribute("backcolor");
                    if (attr == null || attr.Value != value) {
                        writenessary = true;
                    }
                }

                xaxis.SetAttributeValue("backcolor", value);

                // источники
                foreach (SwitchInterval interval in axis.Sources) {
                    string source_id = interval.UID;
                    string sourcecolor = string.Format("{0},{1},{2}", interval.BackgroundColor.R, interval.BackgroundColor.G, interval.BackgroundColor.B);
                    XElement xsource =
                        xaxis
                        .Elements("source")
                        .Where(e => e.Attribute("id").Value == source_id)
                        .FirstOrDefault();

                    if (xsource == null) {
                        xsource = new XElement("source");
                        xsource.SetAttributeValue("id", source_id);
                        xaxis.Add(xsource);
                        writenessary = true;
                    } else {
                        XAttribute attr = xsource.Attribute("backcolor");
                        if (attr == null || attr.Value != sourcecolor) {
                            writenessary = true;
                        }
                    }

                    xsource.SetAttributeValue("backcolor", sourcecolor);
                }
            }

            // The old file is deleted and recreated with CreateNew, written indented with "\n"
            // line endings. On any failure the user is asked, and the loop repeats until the save
            // succeeds or something other than Retry is chosen.
            if (writenessary) {
                while (true) {
                    try {
                        System.Xml.XmlWriterSettings set = new System.Xml.XmlWriterSettings();
                        set.Indent = true;
                        set.NewLineChars = "\n";
                        if (File.Exists(filename)) {
                            File.Delete(filename);
                        }

                        using (FileStream fs = File.Open(filename, FileMode.CreateNew, FileAccess.Write, FileShare.Read))
                        using (System.Xml.XmlWriter wr = System.Xml.XmlWriter.Create(fs, set)) {
                            doc.Save(wr);
                        }

                        break;
                    } catch {
                        if (MessageBox.Show(
                            Localization.Getting.EO(
                                "Could not save the color scheme of switching plans, try again?",
                                "Не удалось сохранить цветовую схему планов коммутации, повторить попытку?"
                            ),
                            Localization.Getting.EO("Warning", "Внимание"),
                            MessageBoxButtons.RetryCancel,
                            MessageBoxIcon.Warning
                        ) != System.Windows.Forms.DialogResult.Retry) {
                            break;
                        }
                    }
                }
            }
        }

        #endregion color scheme

        /// <summary>
        /// Booleans are stored as "True"/"False", which Convert.ToBoolean reads back in SetSite,
        /// and step as total milliseconds to match its double cast. Dispose makes the control
        /// unusable afterwards.
        /// </summary>
        public void DestroyWindow() {
            this.valueContainer.SetValue("step", this.Step.TotalMilliseconds);
            this.valueContainer.SetValue("zoom", this.Zoom);
            this.valueContainer.SetValue("rowheight", this.RowHeigth);
            this.valueContainer.SetValue("spliter", this.Splitter);
            this.valueContainer.SetValue("editors_spliter", this.EditorsSplitter);
            this.valueContainer.SetValue("view_tree_editor", this.ViewTreeEditor.ToString());
            this.valueContainer.SetValue("view_visual_editor", this.ViewVisualEditor.ToString());

            Dispose();
        }

        #endregion IWindowPlugin Members

        #region IConfigMember Members

        public void ConfigFinished() {
        }

        /// <summary>
        /// Every configuration is accepted without inspection.
        /// </summary>
        public bool ProcessConfig(string[] strings) {
            return true;
        }

        #endregion

        /// <summary>
        /// Null messages are ignored. Others are logged as errors under "Switch plan".
        /// InitializeComponent attaches this method to Error.
        /// </summary>
        private void PlansEditor_Error(string message) {
            if (message != null) {
                Solrovan.Sys.DebugLog.DoDbgLog("ERR_MSG", "Switch plan", message, Solrovan.Sys.EVT_LOG_TYPE.DL_ERROR);
            }
        }
        private void InitializeComponent() {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            // 
            // PlansEditor
            // 
            this.Name = "PlansEditor";
            this.Error += new Solrovan.PlanGrid.MessageHandler(this.PlansEditor_Error);
            this.ResumeLayout(false);
            
        }
    }
}
