/*
 * Checks, on a lowest-priority background thread, which external phonograms in a list of spots
 * have no usable file, then colors the matching grid rows. StartCheck clones the spots and starts
 * CheckSpots. CheckSpots collects the failing paths and pushes them as an
 * UpdatePhonogramsConflicts event through UpdateUIEvents. CheckGrid, registered for that event in
 * the constructor, walks the grid rows and marks each row whose phonogram uses a collected path.
 * The IsThreadInProgress flag, shared by caller and worker, makes StartCheck ignore calls while a
 * check is running.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime;
using System.IO;
using System.Threading;
using MediaPlanner.ObjectModel;

namespace MediaPlanner
{
    public class ContentChecker : IDisposable
    {
        private DataGridView GridView;
        private Thread checkThread;
        private List<Phonogram> checkedSpots;
        private bool IsThreadInProgress = false;
        private readonly UpdateUIEvents updateUiEvents;

        public ContentChecker(DataGridView gridView, UpdateUIEvents updateUi)
        {
            this.GridView = gridView;            
            updateUiEvents = updateUi;
            updateUiEvents.RegisterFunction(UiEvents.UpdatePhonogramsConflicts, CheckGrid);
        }

        #region Public

        public void StartCheck(List<Phonogram> spots)
        {
            if (IsThreadInProgress)
                return;

            IsThreadInProgress = true;
            checkedSpots = new List<Phonogram>();
            // The worker gets deep clones, so changes the caller makes to its spots during the
            // check do not reach the thread.
            foreach (Phonogram spot in spots)
                checkedSpots.Add(spot.DeepClone());

            CreateThread(CheckSpots);
        }

        #endregion

        #region Private

        private void CreateThread(ThreadStart thread)
        {
            checkThread = new Thread(thread);
            checkThread.Priority = ThreadPriority.Lowest;
            checkThread.Start();
        }

        private void CheckSpots()
        {
            try
            {
                // Maps the hash of each failing path to the path; a path is stored once, at the
                // first spot that fails on it.
                Dictionary<int, string> errorsPhonograms = new Dictionary<int, string>();

                foreach (Phonogram spot in checkedSpots)
                {
                    if (spot == null || spot.InnerPhonograms.Count == 0)
                        continue;

                    foreach (IPhonogramItem phonogram in spot.InnerPhonograms.Items)
                    {
                        if (phonogram is ExternalPhonogram) //Тип фонограммы
                        {
                            ExternalPhonogram clearPhonogram = (ExternalPhonogram)phonogram;
                            // Only phonograms whose Text is null or empty are checked.
                            if (clearPhonogram == null || !string.IsNullOrEmpty(clearPhonogram.Text))
                                continue;
                            // The path is trimmed and lowercased, so " A.wav " becomes "a.wav".
                            // CheckGrid builds the same form, so both sides compute the same hash.
                            string errorPath = clearPhonogram.FileName != null ? clearPhonogram.FileName.Trim().ToLower() : string.Empty;
                            int errorKey = errorPath.ToLower().GetHashCode();
                            if (!errorsPhonograms.ContainsKey(errorKey))
                                if (string.IsNullOrEmpty(errorPath) || !File.Exists(errorPath) || spot.RemovedFlag)
                                    errorsPhonograms.Add(errorKey, errorPath);
                        }
                    }
                }
                
                updateUiEvents.PushEvent(new UiEventMeta(UiEvents.UpdatePhonogramsConflicts, errorsPhonograms));
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);
            }

            // Reset after the try/catch, so a scan that throws still lets the next StartCheck run.
            IsThreadInProgress = false;
        }

        private void CheckGrid(UiEventMeta eventMeta)
        {
            try
            {
                // Meta holds the dictionary built by CheckSpots. Any other type throws here and is
                // caught below, leaving the grid unchanged.
                Dictionary<int, string> errorsPhonograms = (Dictionary<int, string>)eventMeta.Meta;

                foreach (DataGridViewRow Dgr in GridView.Rows)
                {
                    if (Dgr == null)
                        continue;

                    Phonogram spot = null;

                    // A row may be bound to a PhonogramRelease, whose Phonogram is used, or
                    // directly to a Phonogram; other rows are skipped.
                    if (Dgr.DataBoundItem is PhonogramRelease)
                    {
                        PhonogramRelease pr = (PhonogramRelease)Dgr.DataBoundItem;
                        spot = pr.Phonogram;
                    }
                    else if (Dgr.DataBoundItem is Phonogram)
                    {
                        spot = (Phonogram)Dgr.DataBoundItem;
                    }

                    if (spot == null || spot.InnerPhonograms.Count == 0)
                        continue;

                    #region Выделение ошибок

                    foreach (IPhonogramItem phonogram in spot.InnerPhonograms.Items)
                    {
                        if (phonogram is ExternalPhonogram) //Тип фонограммы
                        {
                            ExternalPhonogram clearPhonogram = (ExternalPhonogram)phonogram;
                            if (clearPhonogram == null || !string.IsNullOrEmpty(clearPhonogram.Text) || clearPhonogram is TextPhonogram)
                                continue;
                            string path = clearPhonogram.FileName != null ? clearPhonogram.FileName.Trim().ToLower() : string.Empty;
                            // Only the hash is compared, and a match paints the whole row
                            // LightCoral.
                            if (errorsPhonograms.ContainsKey(path.GetHashCode()))
                                Dgr.DefaultCellStyle.BackColor = System.Drawing.Color.LightCoral;
                        }
                    }

                    #endregion
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);
            }
        }

        #endregion

            #region IDisposable Members

        public void Dispose()
        {
            // The worker is aborted only if its state is Running at this moment.
            if (checkThread != null && checkThread.ThreadState == System.Threading.ThreadState.Running)
                checkThread.Abort();
        }

        #endregion
    }
}
