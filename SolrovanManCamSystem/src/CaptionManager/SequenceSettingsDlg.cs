/*
 * Edits the caption settings' action sequences in two linked grids. The upper grid lists the
 * TitrationActionSequence rules held by Settings.SequenceManager, and the lower grid lists the
 * SequenceAction entries of whichever rule is selected, so a change of rule selection rebuilds the
 * lower grid. Both grids are bound to new List copies, so each edit first changes the underlying
 * objects or managers and then rebinds or repaints the grid. Actions are added by dropping a
 * TitrationAction onto the lower grid and reordered by dragging a row within it. Context menu
 * items write enum values from their Tag into the selected rule or action.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Solrovan.ManCamSystem;
using Solrovan.ManCamSystem.Objects;
using Solrovan.ManCamSystem.Properties;
using Solrovan.Sys;

namespace Solrovan.ManCamSystem.CaptionManager
{
    public partial class SequenceSettingsDlg : UserControl
    {
        /// <summary>
        /// Supplies SequenceManager, which holds the rules, and ActionManager, which is used to
        /// look up action names; it is read by almost every handler and is assigned once in the
        /// constructor.
        /// </summary>
        private CaptionSettings Settings;

        /// <summary>
        /// Each menu item carries its enum value in Tag, and OnToolStripItemClick dispatches on the
        /// Tag's type. A new item therefore needs a Tag of one of the four handled enum types. The
        /// Reset items set the MT_UNDEFINED or UNDEFINED value.
        /// </summary>
        public SequenceSettingsDlg( CaptionSettings settings )
        {
            // Must run first, because the menu items filled in below are created there.
            InitializeComponent();

            // Element type submenu: five media types, then a Reset item.
            var toolStripItem = ElementTypeMenuItem.DropDownItems.Add( Resources.Str_AdvertisingStr );
            toolStripItem.Tag = MediaType.MT_COMMERCIALS;
            toolStripItem.Click += OnToolStripItemClick;

            toolStripItem = ElementTypeMenuItem.DropDownItems.Add( Resources.Str_JinglesStr );
            toolStripItem.Tag = MediaType.MT_JINGLES;
            toolStripItem.Click += OnToolStripItemClick;

            toolStripItem = ElementTypeMenuItem.DropDownItems.Add( Resources.Str_MusicStr );
            toolStripItem.Tag = MediaType.MT_MUSIC;
            toolStripItem.Click += OnToolStripItemClick;

            toolStripItem = ElementTypeMenuItem.DropDownItems.Add( Resources.Str_BroadcastsStr );
            toolStripItem.Tag = MediaType.MT_PROMOS;
            toolStripItem.Click += OnToolStripItemClick;

            toolStripItem = ElementTypeMenuItem.DropDownItems.Add( Resources.Str_NewsStr );
            toolStripItem.Tag = MediaType.MT_NEWS;
            toolStripItem.Click += OnToolStripItemClick;

            toolStripItem = ElementTypeMenuItem.DropDownItems.Add( Resources.Str_Reset );
            toolStripItem.Tag = MediaType.MT_UNDEFINED;
            toolStripItem.Click += OnToolStripItemClick;

            // Block type submenu: five block types, then a Reset item.
            toolStripItem = BlockTypeMenuItem.DropDownItems.Add( Resources.Str_AdvertisingStr );
            toolStripItem.Tag = BlockMediaType.COMMERCIALS;
            toolStripItem.Click += OnToolStripItemClick;

            toolStripItem = BlockTypeMenuItem.DropDownItems.Add( Resources.Str_NewsStr );
            toolStripItem.Tag = BlockMediaType.NEWS;
            toolStripItem.Click += OnToolStripItemClick;

            toolStripItem = BlockTypeMenuItem.DropDownItems.Add( Resources.Str_ProgramStr );
            toolStripItem.Tag = BlockMediaType.PROGRAM;
            toolStripItem.Click += OnToolStripItemClick;

            toolStripItem = BlockTypeMenuItem.DropDownItems.Add( Resources.Str_MusicStr );
            toolStripItem.Tag = BlockMediaType.MUSIC;
            toolStripItem.Click += OnToolStripItemClick;

            toolStripItem = BlockTypeMenuItem.DropDownItems.Add( Resources.Str_BlockStr );
            toolStripItem.Tag = BlockMediaType.BLOCK;
            toolStripItem.Click += OnToolStripItemClick;

            toolStripItem = BlockTypeMenuItem.DropDownItems.Add( Resources.Str_Reset );
            toolStripItem.Tag = BlockMediaType.UNDEFINED;
            toolStripItem.Click += OnToolStripItemClick;

            // Items under BeginExecuteMenuItem carry ExecuteElementType values, and items under
            // EndExecuteMenuItem carry CommandStatus values; their captions come from
            // EnumNameUtils rather than from resources.
            toolStripItem = BeginExecuteMenuItem.DropDownItems.Add( EnumNameUtils.GetExecuteElementTypeText( ExecuteElementType.BeginElement ) );
            toolStripItem.Tag = ExecuteElementType.BeginElement;
            toolStripItem.Click += OnToolStripItemClick;

            toolStripItem = BeginExecuteMenuItem.DropDownItems.Add( EnumNameUtils.GetExecuteElementTypeText( ExecuteElementType.EndElement ) );
            toolStripItem.Tag = ExecuteElementType.EndElement;
            toolStripItem.Click += OnToolStripItemClick;

            toolStripItem = EndExecuteMenuItem.DropDownItems.Add( EnumNameUtils.GetCommandStatusText( CommandStatus.Execute ) );
            toolStripItem.Tag = CommandStatus.Execute;
            toolStripItem.Click += OnToolStripItemClick;

            toolStripItem = EndExecuteMenuItem.DropDownItems.Add( EnumNameUtils.GetCommandStatusText( CommandStatus.NotExecute ) );
            toolStripItem.Tag = CommandStatus.NotExecute;
            toolStripItem.Click += OnToolStripItemClick;

            // Must be assigned before UpdateSequenceDataGridView, which reads
            // Settings.SequenceManager.
            Settings = settings;
            UpdateSequenceDataGridView();
        }

        /// <summary>
        /// A rule must be selected even for action-side tags, because the method returns early
        /// without one. MediaType and BlockMediaType tags are applied before the actions grid is
        /// checked, so they take effect even when no action is selected. ExecuteElementType and
        /// CommandStatus tags need both a rule and an action to be selected. The grids are not
        /// rebound here; Invalidate only repaints them so the bound objects' new values show.
        /// </summary>
        private void OnToolStripItemClick( object sender, EventArgs e )
        {
            var toolStripItem = sender as ToolStripItem;
            if( null == toolStripItem )
            {
                return;
            }

            if( 0 == sequenceDataGridView.SelectedRows.Count )
            {
                return;
            }

            // The cast holds because UpdateSequenceDataGridView binds this grid only to a List of
            // TitrationActionSequence.
            var titrationAction = ( TitrationActionSequence )sequenceDataGridView.SelectedRows[ 0 ].DataBoundItem;
            if( null == titrationAction )
            {
                return;
            }

            if( toolStripItem.Tag is MediaType )
            {
                titrationAction.ElementMediaType = ( MediaType )toolStripItem.Tag;
                sequenceDataGridView.Invalidate();
            }

            if( toolStripItem.Tag is BlockMediaType )
            {
                titrationAction.BlockMediaType = ( BlockMediaType )toolStripItem.Tag;
                sequenceDataGridView.Invalidate();
            }

            // Only the two action-side tag types can still have an effect beyond this point.
            if( 0 == actionsDataGridView.SelectedRows.Count )
            {
                return;
            }

            var sequenceAction = ( SequenceAction )actionsDataGridView.SelectedRows[ 0 ].DataBoundItem;
            if( null == sequenceAction )
            {
                return;
            }

            if( toolStripItem.Tag is ExecuteElementType )
            {
                sequenceAction.ExecuteElementType = ( ExecuteElementType )toolStripItem.Tag;
                actionsDataGridView.Invalidate();
            }

            if( toolStripItem.Tag is CommandStatus )
            {
                sequenceAction.CmdStatus = ( CommandStatus )toolStripItem.Tag;
                actionsDataGridView.Invalidate();
            }
        }

        /// <summary>
        /// Builds a new list on each call, so DataSource always receives a different reference and
        /// the grid rebuilds its rows from the manager's current contents. Rules added to the
        /// manager later do not appear until this method runs again.
        /// </summary>
        private void UpdateSequenceDataGridView()
        {
            var actionSequence = new List< TitrationActionSequence >();
            actionSequence.AddRange( Settings.SequenceManager.ActionSequence );

            sequenceDataGridView.DataSource = actionSequence;
            sequenceDataGridView.Invalidate();
        }

        /// <summary>
        /// With no row selected, null is passed on, and UpdateActionsGridView then shows an empty
        /// actions grid.
        /// </summary>
        private void OnSequenceDataGridSelectionChanged( object sender, EventArgs e )
        {
            UpdatenSequenceDataGridContextMenu();
            TitrationActionSequence actionSequence = null;
            if( 0 < sequenceDataGridView.SelectedRows.Count )
            {
                actionSequence = ( TitrationActionSequence )sequenceDataGridView.SelectedRows[ 0 ].DataBoundItem;
            }

            UpdateActionsGridView( actionSequence );
        }

        /// <summary>
        /// Disables every rule command first, then enables them only when a bound rule is selected,
        /// so that every early return leaves them disabled.
        /// </summary>
        private void UpdatenSequenceDataGridContextMenu()
        {
            EditSequenceItem.Enabled = RemoveSequenceItem.Enabled = EditToolStripMenuItem.Enabled =
            RemoveToolStripMenuItem.Enabled = ElementTypeMenuItem.Enabled = BlockTypeMenuItem.Enabled = false;

            if( 0 == sequenceDataGridView.SelectedRows.Count )
            {
                return;
            }

            var titrationAction = ( TitrationActionSequence )sequenceDataGridView.SelectedRows[ 0 ].DataBoundItem;
            if( null == titrationAction )
            {
                return;
            }

            EditSequenceItem.Enabled = RemoveSequenceItem.Enabled = EditToolStripMenuItem.Enabled =
            RemoveToolStripMenuItem.Enabled = ElementTypeMenuItem.Enabled = BlockTypeMenuItem.Enabled = true;
        }

        /// <summary>
        /// A right click selects the row under the pointer, so the context menu acts on that row
        /// and not on the previous selection. HitTest gives RowIndex -1 over headers or empty
        /// space, and such clicks are ignored.
        /// </summary>
        private void OnSequenceGridMouseDown( object sender, MouseEventArgs e )
        {
            if( e.Button == MouseButtons.Right )
            {
                var info = sequenceDataGridView.HitTest( e.X, e.Y );
                if( info.RowIndex >= 0 && sequenceDataGridView.Rows.Count > info.RowIndex )
                {
                    DataGridViewHelper.SelectRow( sequenceDataGridView, info.RowIndex, true );
                }
            }
        }

        /// <summary>
        /// Any dialog result other than Cancel counts as acceptance: the new rule is added to the
        /// manager, and the grid is then rebound so that it appears.
        /// </summary>
        private void AddSequenceItemButton_Click(object sender, EventArgs e)
        {
            var actionSequence = new TitrationActionSequence();
            var editorDlg = new SequenceEditor( actionSequence );
            if( DialogResult.Cancel == editorDlg.ShowDialog() )
            {
                return;
            }

            Settings.SequenceManager.AddAction( actionSequence );
            UpdateSequenceDataGridView();
        }

        /// <summary>
        /// SequenceEditor receives the selected object itself, and the grid is rebound only when
        /// the dialog is not cancelled.
        /// </summary>
        private void EditSequenceItem_Click( object sender, EventArgs e )
        {
            if( 0 == sequenceDataGridView.SelectedRows.Count )
            {
                return;
            }

            var actionSequence = ( TitrationActionSequence )sequenceDataGridView.SelectedRows[ 0 ].DataBoundItem;
            if( null == actionSequence )
            {
                return;
            }

            var editorDlg = new SequenceEditor( actionSequence );
            if( DialogResult.Cancel == editorDlg.ShowDialog() )
            {
                return;
            }

            UpdateSequenceDataGridView();
        }

        /// <summary>
        /// Removal happens only after the user confirms it with OK.
        /// </summary>
        private void RemoveSequenceItem_Click(object sender, EventArgs e)
        {
            if( 0 == sequenceDataGridView.SelectedRows.Count )
            {
                return;
            }

            var actionSequence = ( TitrationActionSequence )sequenceDataGridView.SelectedRows[ 0 ].DataBoundItem;
            if( null == actionSequence )
            {
                return;
            }

            if( DialogResult.Cancel == MessageBox.Show( Resources.Str_RemoveSequenceQuestion, Resources.Str_Warning, MessageBoxButtons.OKCancel, MessageBoxIcon.Question ) )
            {
                return;
            }

            // Clears the actions grid before the rule is removed, so that it does not keep showing
            // the removed rule's actions.
            UpdateActionsGridView( null );
            Settings.SequenceManager.RemoveAction( actionSequence );
            UpdateSequenceDataGridView();
        }

        /// <summary>
        /// Any mouse move with the left button held starts a Move drag of the selected action,
        /// which OnActionsGridDragOver and OnActionsGridDragDrop use to reorder actions.
        /// </summary>
        private void OnActionsGridMouseMove( object sender, MouseEventArgs e )
        {
            if( MouseButtons.Left != e.Button )
            {
                return;
            }

            if( 0 == actionsDataGridView.SelectedRows.Count )
            {
                return;
            }

            var sequenceAction = ( SequenceAction )actionsDataGridView.SelectedRows[ 0 ].DataBoundItem;
            if( null == sequenceAction )
            {
                return;
            }

            actionsDataGridView.DoDragDrop( sequenceAction, DragDropEffects.Move );
        }

        /// <summary>
        /// Two payloads are accepted. A SequenceAction, which is a reorder within this grid, is
        /// always accepted. A TitrationAction, which is a new action dropped from elsewhere, is
        /// accepted only while a rule is selected to receive it. GetData returns null when the data
        /// lacks that format, and that is how the payload type is told apart.
        /// </summary>
        private void OnActionsGridDragOver( object sender, DragEventArgs e )
        {
            var titrationAction = ( TitrationAction )e.Data.GetData( typeof( TitrationAction ) );
            if( null == titrationAction )
            {
                var sequenceAction = ( SequenceAction )e.Data.GetData( typeof( SequenceAction ) );
                if( sequenceAction != null )
                {
                    e.Effect = DragDropEffects.Move;
                    return;
                }

                e.Effect = DragDropEffects.None;
                return;
            }

            if( 0 == sequenceDataGridView.SelectedRows.Count )
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            var sequence = ( TitrationActionSequence )sequenceDataGridView.SelectedRows[ 0 ].DataBoundItem;
            if( null == sequence )
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Both kinds of drop need a selected rule, because the rule's ActionSequence list is what
        /// gets changed.
        /// </summary>
        private void OnActionsGridDragDrop( object sender, DragEventArgs e )
        {
            if( 0 == sequenceDataGridView.SelectedRows.Count )
            {
                return;
            }

            var sequence = ( TitrationActionSequence )sequenceDataGridView.SelectedRows[ 0 ].DataBoundItem;
            if( null == sequence )
            {
                return;
            }

            // A new TitrationAction is appended to the end of the rule as a SequenceAction that
            // refers to it by Id.
            var titrationAction = ( TitrationAction )e.Data.GetData( typeof( TitrationAction ) );
            if( titrationAction != null )
            {
                var sequenceAction = new SequenceAction( titrationAction.Id );
                sequence.ActionSequence.Add(sequenceAction);

                UpdateActionsGridView( sequence );
                return;
            }

            // A reorder removes the action and then inserts it at the row under the pointer.
            // Example: with [A,B,C], dropping A on row 2 gives [B,C] and then [B,C,A]; dropping C
            // on row 0 gives [A,B] and then [C,A,B]. RowIndex is below the row count, so after the
            // removal the index is at most the list's count, which Insert accepts.
            var action = ( SequenceAction )e.Data.GetData( typeof( SequenceAction ) );
            if( null != action )
            {
                // DragEventArgs carries screen coordinates, so they are converted to client
                // coordinates before the hit test.
                var pt = actionsDataGridView.PointToClient( new Point( e.X, e.Y ) );
                var info = actionsDataGridView.HitTest( pt.X, pt.Y );
                if( info.RowIndex >= 0 )
                {
                    // Drops on column headers or empty space are ignored, and only cells or row
                    // headers give a target row.
                    if( DataGridViewHitTestType.RowHeader == info.Type || DataGridViewHitTestType.Cell == info.Type )
                    {
                        sequence.ActionSequence.Remove( action );
                        sequence.ActionSequence.Insert( info.RowIndex, action );

                        UpdateActionsGridView( sequence );
                        // Selects the moved action at its new position after the rebind.
                        DataGridViewHelper.SelectRow( actionsDataGridView, info.RowIndex, true );
                    }
                }
            }
        }

        /// <summary>
        /// Fills in ActionName on each SequenceAction in place before binding it. The name comes
        /// from the first action in ActionManager whose Id or Name equals TitrationActionId, and it
        /// is an empty string when none matches. Passing null binds an empty list and clears the
        /// grid.
        /// </summary>
        private void UpdateActionsGridView( TitrationActionSequence actionSequence )
        {
            var actions = new List< SequenceAction >();
            if( null != actionSequence )
            {
                foreach( var action in actionSequence.ActionSequence )
                {
                    var titrationAction = Settings.ActionManager.Actions.Find( actionItem => actionItem.Id == action.TitrationActionId || actionItem.Name == action.TitrationActionId );
                    action.ActionName = titrationAction != null ? titrationAction.Name : "";
                    actions.Add( action );
                }
            }

            actionsDataGridView.DataSource = actions;
            actionsDataGridView.Invalidate();
        }

        /// <summary>
        /// Removes the selected action from the selected rule and then rebinds the grid; when
        /// either row has no bound item, an error is logged and nothing is changed.
        /// </summary>
        private void RemoveSequenceActionItem_Click( object sender, EventArgs e )
        {
            if( 0 == sequenceDataGridView.SelectedRows.Count )
            {
                return;
            }

            var actionSequence = ( TitrationActionSequence )sequenceDataGridView.SelectedRows[ 0 ].DataBoundItem;
            if( null == actionSequence )
            {
                DebugLog.DoDbgLog( "ManCamSystem", "OnActionsGridRowsRemoved", "Can`t find actionSequence.", EVT_LOG_TYPE.DL_ERROR );
                return;
            }

            if( 0 == actionsDataGridView.SelectedRows.Count )
            {
                return;
            }

            var action = ( SequenceAction )actionsDataGridView.SelectedRows[ 0 ].DataBoundItem;
            if( null == action )
            {
                DebugLog.DoDbgLog( "ManCamSystem", "OnActionsGridRowsRemoved", "Can`t find action", EVT_LOG_TYPE.DL_ERROR );
                return;
            }

            actionSequence.ActionSequence.Remove( action );
            UpdateActionsGridView( actionSequence );
        }

        /// <summary>
        /// Same right-click selection as OnSequenceGridMouseDown, so ActionContextMenu acts on the
        /// row that was clicked.
        /// </summary>
        private void OnActionsGridMouseDown( object sender, MouseEventArgs e )
        {
            if( e.Button == MouseButtons.Right )
            {
                var info = actionsDataGridView.HitTest( e.X, e.Y );
                if( info.RowIndex >= 0 && actionsDataGridView.Rows.Count > info.RowIndex )
                {
                    DataGridViewHelper.SelectRow( actionsDataGridView, info.RowIndex, true );
                }
            }
        }

        private void OnActionsGridSelectionChanged( object sender, EventArgs e )
        {
            UpdateActionsDataGridContextMenu();
        }

        /// <summary>
        /// Uses the same disable-then-enable pattern as the rule menu, which keeps the action
        /// commands disabled unless a bound action row is selected.
        /// </summary>
        private void UpdateActionsDataGridContextMenu()
        {
            RemoveSequenceActionMenuItem.Enabled = RemoveSequenceActionItem.Enabled = false;
            ExecuteMomentMenuItem.Enabled = BeginExecuteMenuItem.Enabled = EndExecuteMenuItem.Enabled = false;

            if( 0 == actionsDataGridView.SelectedRows.Count )
            {
                return;
            }

            var action = ( SequenceAction )actionsDataGridView.SelectedRows[ 0 ].DataBoundItem;
            if( null == action )
            {
                return;
            }

            ExecuteMomentMenuItem.Enabled = BeginExecuteMenuItem.Enabled = EndExecuteMenuItem.Enabled = true;
            RemoveSequenceActionMenuItem.Enabled = RemoveSequenceActionItem.Enabled = true;
        }

        /// <summary>
        /// Reads SelectedRows[0] directly and depends on UpdateActionsDataGridContextMenu having
        /// enabled this item only while an action is selected. The editor is filled with the
        /// action's current offset and offset type, and the action is updated only when the dialog
        /// is not cancelled.
        /// </summary>
        private void ExecuteMomentMenuItem_Click( object sender, EventArgs e )
        {
            var action = ( SequenceAction )actionsDataGridView.SelectedRows[ 0 ].DataBoundItem;
            if( null == action )
            {
                return;
            }

            var moment = new OffsetValueEditor();
            moment.TimeOffset = action.OffsetValue;
            moment.OffsetTypeSeconds = action.IsSecondsOffset;

            if( DialogResult.Cancel == moment.ShowDialog() )
            {
                return;
            }

            action.OffsetValue = moment.TimeOffset;
            action.IsSecondsOffset = moment.OffsetTypeSeconds;
            actionsDataGridView.Invalidate();
        }
    }
}
