/*
 * Lets the user pair each left-side item with an optional right-side item, changing the caller's
 * MapEntity objects in place. The constructor keeps the caller's list and wraps it in an
 * ObjectListView that feeds the grid. Editing and removing change RightId, which sets Changed, and
 * then rebind the grid. The network combo box filters rows by network name. Rows whose RightId is
 * in the obsolete list are painted gray, and this is redone after each binding and each filter
 * change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JesseJohnston;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;

namespace MediaPlanner.Forms
{
    public sealed class MapEntitiesForm : Form
    {
        /// <summary>
        /// Returns the same list the caller passed in, so after the dialog closes the caller reads
        /// the edited RightId and Changed values from its own objects.
        /// </summary>
        public IReadOnlyList<MapEntity> MapEntities
        {
            get { return _mapEntities; }
        }
        public MapEntitiesForm(List<Network> networks, string form_title, string left_title, string right_title, string select_form_title,
            List<MapEntity> map_entities, List<int> obsolete_right_ids = null, bool right_side_unique = true)
        {
            InitializeComponent();

            Text = form_title;
            nameColumn.HeaderText = left_title;
            mapNameColumn.HeaderText = right_title;

            _networks = networks;
            _selectFormTitle = select_form_title;
            _mapEntities = map_entities;
            _rightSideUnique = right_side_unique;
            // A null list becomes an empty one, so the later Contains checks need no null guard.
            _obsoleteRightIds = obsolete_right_ids ?? new List<int>();
            mapGrid.AutoGenerateColumns = false;
            _mapObjectListView = new ObjectListView<MapEntity>(_mapEntities);

            if(_obsoleteRightIds.Any())
            {
                // UpdateGrid resets DataSource, which rebuilds the rows and drops their styles, so
                // the gray style is applied again after every binding.
                mapGrid.DataBindingComplete += (sender, args) => { ApplyDefaultCellStyle(); };
            }

            UpdateGrid();
        }

        /// <summary>
        /// Only sets the gray style on obsolete rows and never restores the default on other rows.
        /// It relies on the rows being freshly built, and it casts each row's DataBoundItem to
        /// MapEntity.
        /// </summary>
        private void ApplyDefaultCellStyle()
        {
            foreach(var row in mapGrid.Rows.Cast<DataGridViewRow>())
            {
                var mapEntity = (MapEntity) row.DataBoundItem;

                if(mapEntity.RightId == null) continue;

                if(_obsoleteRightIds.Contains(mapEntity.RightId.Value))
                {
                    row.DefaultCellStyle = notActiveTariffCellStyle;
                }

            }
        }

        /// <summary>
        /// One row of the mapping. Names are looked up in the shared dictionaries each time they
        /// are read, so they always match the current ids.
        /// </summary>
        public class MapEntity
        {
            private readonly Dictionary<int, string> _leftNameMap;

            private readonly Dictionary<int, string> _rightNameMap;

            private int? _rightId;
            public int Id { get; set; }
            public int LeftId { get; private set; }
            public Network Network { get; private set; }

            public int? RightId
            {
                get { return _rightId; }
                set
                {
                    // Changed is set only when the value really differs. Setting 5 to 5, or null
                    // to null, leaves it as it was. Nothing in this class clears it again.
                    if(_rightId == value) return;
                    _rightId = value;
                    Changed = true;
                }
            }

            public IReadOnlyDictionary<int, string> RightNameMap
            {
                get { return _rightNameMap; }
            }

            public bool Changed { get; set; }

            public string LeftName
            {
                get { return !_leftNameMap.ContainsKey(LeftId) ? string.Empty : _leftNameMap[LeftId]; }
            }

            public string RightName
            {
                // Returns null when there is no mapping, and an empty string when the id has no
                // name. For example, RightId 7 that is missing from the map gives "".
                get { return RightId == null ? null : (!_rightNameMap.ContainsKey(RightId.Value) ? string.Empty : _rightNameMap[RightId.Value]); }
            }

            public MapEntity(Dictionary<int, string> left_name_map, Dictionary<int, string> right_name_map, int id, int left_id, int? right_id = null, Network network = null)
            {
                if(left_name_map == null)
                    throw new ArgumentNullException("left_name_map");
                if(right_name_map == null)
                    throw new ArgumentNullException("right_name_map");

                _leftNameMap = left_name_map;
                _rightNameMap = right_name_map;
                Id = id;
                LeftId = left_id;
                Network = network;
                // Sets the field directly rather than through RightId, so a new entity starts with
                // Changed false.
                _rightId = right_id;
            }
        }

        private readonly List<Network> _networks;
        private readonly string _selectFormTitle;
        private readonly List<MapEntity> _mapEntities;
        private readonly bool _rightSideUnique;
        private readonly List<int> _obsoleteRightIds;
        private readonly ObjectListView<MapEntity> _mapObjectListView;

        private readonly DataGridViewCellStyle notActiveTariffCellStyle = new DataGridViewCellStyle()
            {
                BackColor = System.Drawing.Color.LightGray,
                ForeColor = System.Drawing.Color.Black,
                SelectionBackColor = System.Drawing.Color.Gray,
                SelectionForeColor = System.Drawing.Color.White
            };

        private void UpdateGrid()
        {
            // Setting null first makes the grid read the view again, so changed RightName values
            // show and DataBindingComplete fires.
            mapGrid.DataSource = null;
            mapGrid.DataSource = _mapObjectListView;
        }

        private void editScaleToolStripButton_Click(object sender, EventArgs e)
        {
            SelectNewMap();
        }

        private void mapGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            SelectNewMap();
        }

        private void removeMapStripButton_Click(object sender, EventArgs e)
        {
            RemoveMap();
        }

        private void SelectNewMap()
        {
            // MultiSelect is off, so index 0 is the only selected row.
            if(mapGrid.SelectedRows.Count <= 0) return;

            var mapEntity = mapGrid.SelectedRows[0].DataBoundItem as MapEntity;

            if(mapEntity == null) return;

            var nameMap = GetNameMapForSelect(mapEntity);

            var form = new SelectStringItemForm(nameMap, mapEntity.RightId, _selectFormTitle);

            // A cancelled dialog leaves the entity as it was.
            if(form.ShowDialog() != DialogResult.OK) return;

            mapEntity.RightId = form.SelectedItemId;

            UpdateGrid();
        }

        private List<KeyValuePair<int, string>> GetNameMapForSelect(MapEntity map_entity)
        {
            List<KeyValuePair<int, string>> nameMap;

            if(_rightSideUnique)
            {
                // Collects ids from every entity, including rows the network filter hides. The
                // current row's own id is kept so it can be picked again. For example, if rows
                // hold 3 and 5 and the row holding 5 is edited, the map {3,5,8} offers 8 then 5.
                var existingIds = _mapEntities.Select(x => x.RightId).Where(x => x != null).Select(x => x.Value).ToList();
                nameMap = map_entity.RightNameMap
                                    .Where(x => !existingIds.Contains(x.Key) || x.Key == map_entity.RightId)
                                    .Select(x => new KeyValuePair<int, string>(x.Key, x.Value))
                                    .OrderByDescending(x => x.Key)
                                    .ToList();
            }
            else
            {
                nameMap = map_entity.RightNameMap
                                    .Select(x => new KeyValuePair<int, string>(x.Key, x.Value))
                                    .OrderByDescending(x => x.Key)
                                    .ToList();
            }

            return nameMap;
        }

        private void RemoveMap()
        {
            if(mapGrid.SelectedRows.Count <= 0) return;
            var mapEntity = mapGrid.SelectedRows[0].DataBoundItem as MapEntity;
            if(mapEntity == null) return;

            // Goes through the setter, so Changed is set only if a mapping existed.
            mapEntity.RightId = null;

            UpdateGrid();
        }

        private void MapEntitiesForm_Load(object sender, EventArgs e)
        {
            channelsComboBox.DataSource = _networks;
            // No filter is applied here, so every row shows until the user commits a choice.
            channelsComboBox.SelectedItem = _networks.FirstOrDefault();

            UpdateGrid();
        }

        private void channelsComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            var selected = (Network)channelsComboBox.SelectedItem;

            // A network with Id -1 clears the filter and shows all rows. Any other network keeps
            // only the rows whose Network.Name equals its name.
            if(selected.Id != -1)
            {
                _mapObjectListView.Filter = string.Format("Network.Name == \"{0}\"", selected.Name);
            }
            else
            {
                _mapObjectListView.Filter = null;
            }

            // Called whether or not there are obsolete ids. With an empty list it changes nothing.
            ApplyDefaultCellStyle();
        }

        private System.ComponentModel.IContainer components;
        private DataGridView mapGrid;
        private ToolTip toolTip;
        private ToolStrip toolStrip1;
        private ToolStripButton editMapStripButton;
        private GridContextMenu tariffScaleContextMenu;
        private Button сancelButton;
        private Button ApplyButton;
        private ToolStripButton removeMapStripButton;
        private DataGridViewTextBoxColumn tariffScaleIdColumn;
        private DataGridViewTextBoxColumn nameColumn;
        private DataGridViewTextBoxColumn mapNameColumn;
        private Label scheduleLabel;
        private ComboBox channelsComboBox;

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid is read-only and allows one full row to be selected at a time. Its columns bind
        /// to Id, LeftName and RightName. Apply closes the dialog with OK and Cancel closes it with
        /// Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapEntitiesForm));
            this.toolStrip1 = new ToolStrip();
            this.editMapStripButton = new ToolStripButton();
            this.removeMapStripButton = new ToolStripButton();
            this.toolTip = new ToolTip(this.components);
            this.сancelButton = new Button();
            this.ApplyButton = new Button();
            this.scheduleLabel = new Label();
            this.channelsComboBox = new ComboBox();
            this.mapGrid = new DataGridView();
            this.tariffScaleIdColumn = new DataGridViewTextBoxColumn();
            this.nameColumn = new DataGridViewTextBoxColumn();
            this.mapNameColumn = new DataGridViewTextBoxColumn();
            this.tariffScaleContextMenu = new GridContextMenu();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mapGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.editMapStripButton,
            this.removeMapStripButton});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // editMapStripButton
            // 
            this.editMapStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.editMapStripButton.Image = Resources.edit_mp;
            resources.ApplyResources(this.editMapStripButton, "editMapStripButton");
            this.editMapStripButton.Name = "editMapStripButton";
            this.editMapStripButton.Click += new EventHandler(this.editScaleToolStripButton_Click);
            // 
            // removeMapStripButton
            // 
            this.removeMapStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.removeMapStripButton.Image = Resources.delete_mp;
            resources.ApplyResources(this.removeMapStripButton, "removeMapStripButton");
            this.removeMapStripButton.Name = "removeMapStripButton";
            this.removeMapStripButton.Click += new EventHandler(this.removeMapStripButton_Click);
            // 
            // сancelButton
            // 
            resources.ApplyResources(this.сancelButton, "сancelButton");
            this.сancelButton.DialogResult = DialogResult.Cancel;
            this.сancelButton.Name = "сancelButton";
            this.сancelButton.UseVisualStyleBackColor = true;
            // 
            // ApplyButton
            // 
            resources.ApplyResources(this.ApplyButton, "ApplyButton");
            this.ApplyButton.DialogResult = DialogResult.OK;
            this.ApplyButton.Name = "ApplyButton";
            this.ApplyButton.UseVisualStyleBackColor = true;
            // 
            // scheduleLabel
            // 
            resources.ApplyResources(this.scheduleLabel, "scheduleLabel");
            this.scheduleLabel.Name = "scheduleLabel";
            // 
            // channelsComboBox
            // 
            resources.ApplyResources(this.channelsComboBox, "channelsComboBox");
            this.channelsComboBox.DisplayMember = "Name";
            this.channelsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.channelsComboBox.FormattingEnabled = true;
            this.channelsComboBox.Name = "channelsComboBox";
            this.channelsComboBox.ValueMember = "Id";
            this.channelsComboBox.SelectionChangeCommitted += new EventHandler(this.channelsComboBox_SelectionChangeCommitted);
            // 
            // mapGrid
            // 
            this.mapGrid.AllowUserToAddRows = false;
            this.mapGrid.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.mapGrid, "mapGrid");
            this.mapGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.mapGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mapGrid.Columns.AddRange(new DataGridViewColumn[] {
            this.tariffScaleIdColumn,
            this.nameColumn,
            this.mapNameColumn});
            this.mapGrid.ContextMenuStrip = this.tariffScaleContextMenu;
            this.mapGrid.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.mapGrid.MultiSelect = false;
            this.mapGrid.Name = "mapGrid";
            this.mapGrid.ReadOnly = true;
            this.mapGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.mapGrid.CellDoubleClick += new DataGridViewCellEventHandler(this.mapGrid_CellDoubleClick);
            // 
            // tariffScaleIdColumn
            // 
            this.tariffScaleIdColumn.DataPropertyName = "Id";
            this.tariffScaleIdColumn.FillWeight = 1F;
            resources.ApplyResources(this.tariffScaleIdColumn, "tariffScaleIdColumn");
            this.tariffScaleIdColumn.Name = "tariffScaleIdColumn";
            this.tariffScaleIdColumn.ReadOnly = true;
            // 
            // nameColumn
            // 
            this.nameColumn.DataPropertyName = "LeftName";
            this.nameColumn.FillWeight = 99.49239F;
            resources.ApplyResources(this.nameColumn, "nameColumn");
            this.nameColumn.Name = "nameColumn";
            this.nameColumn.ReadOnly = true;
            // 
            // mapNameColumn
            // 
            this.mapNameColumn.DataPropertyName = "RightName";
            this.mapNameColumn.FillWeight = 100.5076F;
            resources.ApplyResources(this.mapNameColumn, "mapNameColumn");
            this.mapNameColumn.Name = "mapNameColumn";
            this.mapNameColumn.ReadOnly = true;
            // 
            // tariffScaleContextMenu
            // 
            this.tariffScaleContextMenu.Name = "tariffScaleContextMenu";
            resources.ApplyResources(this.tariffScaleContextMenu, "tariffScaleContextMenu");
            this.tariffScaleContextMenu.ToolStrip = this.toolStrip1;
            // 
            // MapEntitiesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.scheduleLabel);
            this.Controls.Add(this.channelsComboBox);
            this.Controls.Add(this.сancelButton);
            this.Controls.Add(this.ApplyButton);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.mapGrid);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MapEntitiesForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.MapEntitiesForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mapGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
