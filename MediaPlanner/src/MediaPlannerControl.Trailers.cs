/*
 * Drives the trailers tab, which lists phonograms for the selected covenantee or media plan and
 * lets the user add, edit, delete and play them. UpdateTrailersGrid rebuilds a DataTable from the
 * data accessor, rebinds it while keeping the selected row and sort order, and starts the content
 * checker on the same list. Selection changes feed UpdateTrailersGridSelection, which sets button
 * states; UpdatePlayBtnState then applies the rule for sponsoring spots. Adding and deleting keep
 * PlanNumber consecutive within a media plan or among a covenantee's phonograms that have no plan,
 * and every change ends with a grid refresh.
 */
using System;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Diagnostics;

namespace MediaPlanner
{
    public partial class MediaPlannerControl
    {
        #region Trailers

        /// <summary>
        /// With no media plan selected, the grid is bound to an empty table and the buttons are
        /// updated.
        /// </summary>
        private void UpdateTrailersGrid()
        {
            MediaPlan mediaPlan = GetSelectedMediaPlan();
            if (mediaPlan == null)
            {
                this.trailersBindingSource.DataSource = new DataTable();
                this.UpdateTrailersGridSelection();
                return;
            }

            int? coventeeId = GetSelectedCovenanteeId();
            // When phonogramsFilter is off, the list comes from the covenantee instead of the
            // plan: for example, covenantee 7 selected with unselectContractorBtn checked loads
            // GetPhonograms(7), while no selection or an unchecked button loads GetPhonograms(-1).
            if (!phonogramsFilter)
            {
                coventeeId = coventeeId == null || !unselectContractorBtn.Checked ? -1 : coventeeId;
                _phonograms = new List<Phonogram>(component.DataAccessor.GetPhonograms(coventeeId.Value));                
            }
            else
                _phonograms = mediaPlan != null ? new List<Phonogram>(mediaPlan.Phonograms) : new List<Phonogram>();

            // Each row's values below are added in the same order as these columns.
            var dataSource = new DataTable();
            dataSource.Columns.Add(new DataColumn("id", typeof(int)));
            dataSource.Columns.Add(new DataColumn("CovenanteeName", typeof(string)));            
            dataSource.Columns.Add(new DataColumn("Text", typeof(string)));
            dataSource.Columns.Add(new DataColumn("Type", typeof(string)));
            dataSource.Columns.Add(new DataColumn("TypeTemplateName", typeof(string)));
            dataSource.Columns.Add(new DataColumn("Duration", typeof(int)));
            dataSource.Columns.Add(new DataColumn("MediaPlanName", typeof(string)));
            dataSource.Columns.Add(new DataColumn("Category", typeof(string)));
            dataSource.Columns.Add(new DataColumn("Cast", typeof(string)));
            dataSource.Columns.Add(new DataColumn("Voice", typeof(string)));

            foreach (Phonogram item in _phonograms)
                dataSource.Rows.Add(new object[] { item.Id, item.CovenanteeName, item.Text, item.Type, item.TypeTemplateName, item.Duration, item.MediaPlanName, item.Category, item.Cast, item.Voice });

            // The selected row index is taken before rebinding and reapplied afterwards, followed
            // by the saved sort order.
            int trailerRowIndex = trailersGrid.GetFirstSelectedRowIndex();
            this.trailersBindingSource.DataSource = dataSource;
            trailersGrid.SelectRow(trailerRowIndex);
            UpdateTrailersGridSelection();
            this.trailersGrid.RestoreSortOrder();

            // The content checker receives the same list the grid was built from.
            contentChecker.StartCheck(_phonograms);
            Debug.WriteLine("CChecker.UpdateGridState = true");
        }

        /// <summary>
        /// Add depends on a media plan being selected, while edit, delete and play depend on a
        /// trailer being selected.
        /// </summary>
        private void UpdateTrailersGridSelection()
        {
            bool haveSelectedRow = this.trailersGrid.SelectedRows.Count > 0;

            addTrailerBtn.Enabled = this.mediaplansGrid.SelectedRows.Count > 0;
            editTrailerBtn.Enabled = haveSelectedRow;
            deleteTrailerBtn.Enabled = haveSelectedRow;
            playTrailerBtn.Enabled = haveSelectedRow;

            UpdatePlayBtnState();
        }

        /// <summary>
        /// Returns true when at least one phonogram was saved; a selected covenantee is required in
        /// every case.
        /// </summary>
        internal bool addTrailer(SpotShowType spotShowType)
        {
            Covenantee curCovenantee = Getcovenantee();
            if (curCovenantee == null)
            {
                MessageBox.Show(MediaPlanner.Properties.Resources.Str_SelectCovenantee);
                return false;
            }

            // Standard spots are built from external phonograms inside the selected media plan,
            // which must not be open in an editor.
            if (spotShowType.Template == SpotType.Standard)//add trailer from mediaplan
            {
                //блокировка медиаплана
                MediaPlan mediaPlan = GetSelectedMediaPlan();
                if (mediaPlan == null)
                    return false;
                if (mediaPlan != null && openedMediaPlanForms.Contains(mediaPlan))
                {
                    MessageBox.Show(MediaPlanner.Properties.Resources.Str_TrailerNotAddMediaplanBlocked);
                    return false;
                }

                // The lock name combines plan name and id, e.g. plan "Spring" with id 12 gives
                // "Spring_12".
                LockEditor lock_editor = new LockEditor(this, String.Format("{0}_{1}", mediaPlan.Name, mediaPlan.Id));
                // Only a lock held by another user blocks adding; any other lock failure lets the
                // add continue.
                if (!lock_editor.Lock() && lock_editor.Error == LockEditor.ErrorType.UserLocked)
                {
                    MessageBox.Show(String.Format("{0}\n{1}", lock_editor.ErrorText, MediaPlanner.Properties.Resources.Str_MpOnlyForReading), MediaPlanner.Properties.Resources.Str_Alert,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                //eof блокировка медиаплана

                List<ExternalPhonogram> phonograms = component.DataAccessor.GetExternalPhonograms(this);
                // Numbers continue after the plan's current maximum: with a maximum of 4, three
                // picked items get 5, 6 and 7.
                short nextPlanNumber = (short)(component.DataAccessor.GetMaxPlanNumber(mediaPlan) + 1);

                foreach (IPhonogramItem item in phonograms)
                {
                    // create new phonogram
                    Phonogram phonogram = new Phonogram(component);
                    // Each external item becomes its own phonogram with exactly one inner
                    // reference.
                    ReferenceSet<IPhonogramItem>.ReferenceItem refItem =
                        new ReferenceSet<IPhonogramItem>.ReferenceItem(item, null, null, phonogram.InnerPhonograms.GetNewNumber());
                    phonogram.InnerPhonograms.Add(refItem);
                    phonogram.PlanNumber = nextPlanNumber++;
                    phonogram.MediaPlan = mediaPlan;
                    phonogram.CovenanteeID = curCovenantee.Id;
                    phonogram.Type = spotShowType;                    
                    
                    component.DataAccessor.UpdatePhonogram(phonogram);    
                }

                // The plan is reloaded after all phonograms are saved, and the lock is released
                // after the grid refresh.
                if (mediaPlan != null)
                    mediaPlan = component.DataAccessor.ReloadMediaPlan(mediaPlan.Id);
                
                UpdateTrailersGrid();

                //lock end
                lock_editor.Unlock();
                //end lock

                return true;
            }
            else 
            {
                // Other templates are entered through PhonogramInput; a null result means nothing
                // was entered and false is returned.
                Phonogram phonogram = PhonogramInput.Get(component, spotShowType.Template, spotShowType.ShowType);
                if (phonogram != null)
                {
                    MediaPlan mediaPlan = null;
                    // The new phonogram joins the selected media plan if there is one, otherwise
                    // it has no plan.
                    if (this.mediaplansGrid.SelectedRows.Count > 0)
                    {
                        int id = (int)this.mediaplansGrid.SelectedRows[0].Cells[mediaPlanIdColumn.Name].Value;
                        mediaPlan = component.DataAccessor.GetMediaPlan(id, true);
                    }

                    phonogram.MediaPlan = mediaPlan;
                    phonogram.CovenanteeID = curCovenantee.Id;
                    // Here the number comes from the parameterless GetMaxPlanNumber, not a
                    // per-plan maximum.
                    phonogram.PlanNumber = (short)(component.DataAccessor.GetMaxPlanNumber() + 1);
                
                    component.DataAccessor.UpdatePhonogram(phonogram);
                    // The media plan cache is cleared after saving, so later plan reads do not use
                    // cached plan data.
                    component.DataAccessor.ClearMediaPlanCache();                
                
                    UpdateTrailersGrid();
                    return true;
                }
                return false;
            }
        } 

        /// <summary>
        /// The number column shows the displayed position, row index 0 showing 1, so it follows the
        /// current sort rather than PlanNumber.
        /// </summary>
        private void trailersGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridViewColumn column = trailersGrid.Columns[e.ColumnIndex];
            if (column == trailerNumberColumn)
            {
                e.Value = e.RowIndex + 1;               
            }            
        }

        /// <summary>
        /// With nothing selected the method returns, leaving the play button as the caller set it;
        /// sponsoring spots can never be played.
        /// </summary>
        private void UpdatePlayBtnState()
        {
            Phonogram phonogram = GetSelectedTrailer();

            if (phonogram == null)
                return;

            if (phonogram.Type.Template == SpotType.SponsoringSpot)
                playTrailerBtn.Enabled = false;
            else
                playTrailerBtn.Enabled = true;
        }

        private void trailersGrid_SelectionChanged(object sender, EventArgs e)
        {
            UpdateTrailersGridSelection();
        }

        /// <summary>
        /// Keys act only without Ctrl, Alt or Shift.
        /// </summary>
        private void trailersGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Control && !e.Alt && !e.Shift)
            {
                switch(e.KeyValue)
                {
                    case 36: // HOME
                        {                            
                            SetCurrentGridRow(trailersGrid, 0);
                            break;
                        }
                    case 35: // END
                        {
                            // Passes the row count rather than the last index to
                            // SetCurrentGridRow.
                            SetCurrentGridRow(trailersGrid, this.trailersGrid.Rows.Count);
                            break;
                        }
                    case 45: // INSERT
                        {
                            addTrailerBtn.ShowDropDown();
                            break;
                        }
                    case 46: // DEL
                        {
                            deleteTrailerBtn_Click(null, null);
                            break;
                        }
                    // Enter opens the selected trailer for editing, like a double click.
                    case 13:
                        editTrailerBtn_Click(null, null);
                        break;
                }
            }
        }

        private void trailersGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            editTrailerBtn_Click(null, null);
        }

        /// <summary>
        /// Every inner item is checked for the removed flag before any item is played, so a single
        /// removed item blocks playback of all of them.
        /// </summary>
        private void playTrailerBtn_Click(object sender, EventArgs e)
        {
            Phonogram phonogram = GetSelectedTrailer();
            if (phonogram != null)
            {
                // Check for deleted phonogram items
                foreach (IPhonogramItem item in phonogram.InnerPhonograms.Items)
                {
                    if (item is ExternalPhonogram)
                    {
                        // Phonogram deleted
                        ExternalPhonogram externalItem = (ExternalPhonogram)item;
                        if (externalItem.RemovedFlag)
                        {
                            MessageBox.Show(MediaPlanner.Properties.Resources.Str_PhonogramDeleted,
                                MediaPlanner.Properties.Resources.Str_Warning);
                            return;
                        }
                    }
                }
                // Play phonogram
                foreach (IPhonogramItem item in phonogram.InnerPhonograms.Items)
                {
                    // Only external phonogram items are played; other item kinds are skipped.
                    ExternalPhonogram extPhonogram = item as ExternalPhonogram;
                    if (extPhonogram == null)
                    {
                        continue;
                    }
                    // A null file name becomes an empty string, which File.Exists reports as
                    // missing; the first missing file stops the remaining items.
                    string fileName = extPhonogram.FileName == null? string.Empty: extPhonogram.FileName.Trim();
                    if (!System.IO.File.Exists(fileName))
                    {
                        MessageBox.Show(MediaPlanner.Properties.Resources.Str_SpotNotExist, MediaPlanner.Properties.Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // The host plays the item by id, with this control's window handle passed as a
                    // 32-bit value.
                    component.CallbackTable.PlayTrailer(this.Handle.ToInt32(), extPhonogram.Id);
                }
            }
        }

        /// <summary>
        /// Deletion is refused if the phonogram is in use, then needs confirmation, and closes the
        /// numbering gap it leaves.
        /// </summary>
        private void deleteTrailerBtn_Click(object sender, EventArgs e)
        {
            Phonogram phonogram = GetSelectedTrailer();
            if (phonogram != null)
            {
                if (component.DataAccessor.CheckPhonogramInUse(phonogram))
                {
                    MessageBox.Show(MediaPlanner.Properties.Resources.Str_PhonogramIsInUse, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (MessageBox.Show(MediaPlanner.Properties.Resources.Str_PhonogramRemoveConfirmation,
                    MediaPlanner.Properties.Resources.Str_Confirmation,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {                    
                    // The siblings that share the numbering are the plan's phonograms, or, for a
                    // phonogram with no plan, the covenantee's phonograms that also have no plan.
                    List<Phonogram> phonograms = new List<Phonogram>();
                    if (phonogram.MediaPlan != null)
                        phonograms.AddRange(phonogram.MediaPlan.Phonograms);
                    else if (phonogram.Covenantee != null)
                    {
                        List<Phonogram> allPhonograms = component.DataAccessor.GetPhonograms(phonogram.Covenantee.Id);
                        foreach (Phonogram item in allPhonograms)
                        {
                            if (item.MediaPlan == null)
                                phonograms.Add(item);
                        }
                    }
                    

                    //Для роликов Медиапланов проверяем разрешено ли смещать номера:
                    foreach (Phonogram ph in phonograms)
                    {
                        // All higher-numbered siblings are checked before any is changed, so
                        // either every one shifts or none does.
                        if (ph.PlanNumber > phonogram.PlanNumber)
                            if (component.DataAccessor.CheckPhonogramInUse(ph))
                            {
                                MessageBox.Show(MediaPlanner.Properties.Resources.Str_PhonogramIsInUseDontChangeNumber, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                    }
                    //Если можем, смещаем
                    foreach (Phonogram ph in phonograms)
                    {
                        // Each higher number moves down by one: deleting number 2 from 1, 2, 3, 4
                        // turns 3 into 2 and 4 into 3.
                        if (ph.PlanNumber > phonogram.PlanNumber)
                        {
                            ph.PlanNumber--;
                            component.DataAccessor.UpdatePhonogram(ph);                            
                        }
                    }

                    //удаляем ролик
                    
                    MediaPlan mlan = phonogram.MediaPlan;
                    // The plan reference is read before deletion so the plan can reload its
                    // phonogram list afterwards.
                    component.DataAccessor.DeletePhonogram(phonogram);
                    
                    if (mlan != null)
                        mlan.ReloadPhonograms();

                    UpdateTrailersGrid();
                }
            }
        }

        private void editTrailerBtn_Click(object sender, EventArgs e)
        {
            Phonogram phonogram = GetSelectedTrailer();
            if (phonogram == null)
            {
                return;
            }

            // Only a confirmed edit updates the stored phonogram durations, saves the phonogram
            // and refreshes the grid.
            if (PhonogramInput.Edit(component, phonogram, this))
            {
                component.DataAccessor.UpdatePhonogramsDuration();
                component.DataAccessor.UpdatePhonogram(phonogram);
                UpdateTrailersGrid();
            }
        }

        private void phonogramColumn_FilterChanged(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
