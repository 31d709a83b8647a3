/*
 * Checks the media files behind scheduled spots over a date range and reports the ones that fail.
 * Check loads the rows and hands the table to a progress dialog. The dialog's step handler passes
 * each row to UpdateStep, which judges it with RuntimeDuration and PhIsCorrect and files failures
 * in a dictionary keyed by spot id, then campaign id. Rows that throw are recorded by AddRowError
 * instead. After the dialog closes, Check reads the dictionary through Result and shows either a
 * message or the result form.
 */
using MediaPlanner.ObjectModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;


namespace MediaPlanner
{
    public class FilesControl
    {
        /// <summary>
        /// One report entry per spot and campaign pair; later rows for the same pair only add
        /// schedule names to it.
        /// </summary>
        public class FileControlErrData
        {
           public int PH_DB_ID;// ID ролика(в базе)
            public string PH_ID_Number;// ID ролика (присваивается пользователем)
            public string PH_Name;// название ролика
            public int PH_Duration;// продолжительность ролика по базе
                public int PH_Runtime;// продолжительность ролика по заявке
            public string CovenanteesName;// исполнитель заявки
            public Int16 MP_Status;// статус заявки
            public string MP_Name;// название кампании
            public string MP_Description;// описание кампании
            public string PH_ShedulesList;// сетка эфира, где использовался ролик
            public string ReasonText;// причина некорректности
            //-------------------------------------------------------
        }


        /// <summary>
        /// КЛЮЧ 1 - id спота, КЛЮЧ 2 - id медиаплана, данные для отчета о некорректности файлов
        /// </summary>
        private Dictionary<int, Dictionary<int, FileControlErrData>> byspotid_result = null;

        public void Check(DateTime begin, DateTime end, MediaPlannerControl _component, IWin32Window owner)
        {
            // A reversed range is not rejected: begin is moved to end, so the query covers the
            // single point end.
            if (begin > end)
            {
                begin = end;
            }
            System.Data.DataTable rows = 
                _component.DataAccessor.GetFilesControl(begin, end);
            Forms.Progress progressdlg = new Forms.Progress();
            progressdlg.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            progressdlg.CultureUI = System.Threading.Thread.CurrentThread.CurrentUICulture;
            progressdlg.Title = Properties.Resources.Str_RelocatingSpots;
            progressdlg.ProgressText = String.Format(Properties.Resources.Str_FileControl, "...");
            progressdlg.ProgressLine.Minimum = 0;
            progressdlg.ProgressLine.Maximum = rows.Rows.Count;
            progressdlg.ProgressLine.Step = 1;
            // The table reaches the step handler as the dialog's user object, which casts it back
            // to DataTable.
            progressdlg.UserObject = rows;

            progressdlg.OnUpdateStep += 
                new Forms.Progress.UpdateStep(progressDlg_OnUpdateStep);
            if (progressdlg.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            // Result was built by the step handler while the dialog was open, so it holds only
            // rows that failed the checks or threw.
            if (Result.Count == 0)
            {
                MessageBox.Show(Properties.Resources.Str_FileControl_NotFound,
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }

            Forms.FileControlResult filecontrolform = new Forms.FileControlResult(Result, _component);
            filecontrolform.ShowDialog(owner);
        }

        public Dictionary<int, Dictionary<int, FilesControl.FileControlErrData>> Result
        {
            get
            {
                return byspotid_result;
            }
        }


        /// <summary>
        /// Progress step handler: it starts a fresh result dictionary, so each run reports from
        /// empty. It then processes rows in order, numbering steps from 1 so the last row sets the
        /// bar to its Maximum, the row count.
        /// </summary>
        private void progressDlg_OnUpdateStep(object sender, object userObject)
        {
            Forms.Progress progress_dialog = (Forms.Progress)sender;
            if (progress_dialog == null)
            {
                return;
            }

            ProgressBar progress_bar = progress_dialog.ProgressLine;
            if (progress_bar == null)
            {
                return;
            }

            byspotid_result = new Dictionary<int, Dictionary<int, FilesControl.FileControlErrData>>();
            DataTable rows = (DataTable)userObject;
            System.Collections.IEnumerator enumr = rows.Rows.GetEnumerator();
            int step = 0;
            while (enumr.MoveNext())
            {
                DataRow row = (DataRow)enumr.Current;
                try
                {
                    // Off the dialog's thread, the row is processed on that thread through Invoke,
                    // because UpdateStep sets the progress bar and text.
                    if (progress_dialog.InvokeRequired == true)
                    {
                        OnUpdateStateCallback stepUpdateCallback =
                            new OnUpdateStateCallback(this.UpdateStep);
                        progress_dialog.Invoke(stepUpdateCallback,
                            new object[] { progress_dialog, ++step, row });
                    }
                    else
                    {
                        this.UpdateStep(progress_dialog, ++step, row);
                    }
                }
                catch (Exception ex)
                {
                    // A row that throws, for example on a failed cast, becomes a report entry
                    // carrying the exception message, and the loop goes on with the next row.
                    AddRowError(row, ex.Message);
                }
            }
        }

        /// <summary>
        /// Reads the row tolerantly: non-int ids become 0 and non-string text becomes null, so it
        /// does not fail on the value that broke UpdateStep. An existing entry for the pair is
        /// kept, so the first reason wins; durations and status stay zero.
        /// </summary>
        private void AddRowError(DataRow row, string reason)
        {
            int spot_id = row["spot_id"] is int ? (int)row["spot_id"] : 0;
            int campaign_id = row["mp_id"] is int ? (int)row["mp_id"] : 0;
            Dictionary<int, FileControlErrData> sss;
            if (!byspotid_result.TryGetValue(spot_id, out sss))
            {
                sss = new Dictionary<int, FileControlErrData>();
                byspotid_result.Add(spot_id, sss);
            }
            if (!sss.ContainsKey(campaign_id))
            {
                FileControlErrData err = new FileControlErrData();
                err.PH_DB_ID = row["ph_id"] is int ? (int)row["ph_id"] : 0;
                err.PH_ID_Number = row["ID_Number"] as string;
                err.PH_Name = row["ph_name"] as string;
                err.MP_Name = row["mp_name"] as string;
                err.CovenanteesName = row["covenantees_name"] as string;
                err.MP_Description = row["mp_description"] as string;
                err.PH_ShedulesList = row["sch_name"] as string;
                err.ReasonText = reason;
                sss.Add(campaign_id, err);
            }
        }

        /// <summary>
        /// Subtracts the start, stop and both start offsets from the sample size, divides by
        /// frequency and rounds. For example 1000 - 100 - 100 - 0 - 0 = 800, and 800 / 8 = 100. A
        /// zero frequency or sample size returns 0, which PhIsCorrect treats as a bad format.
        /// </summary>
        public static int RuntimeDuration(int frequency, int sampleSize, int phStart, int phStop, int PhStartThis, int PhStartNext)
        {
            if (frequency == 0)
            {
                return 0;
            }
            if ((frequency == 0) || (sampleSize == 0))
            {
                return 0;
            }
            // Math.Round sends halves to the even neighbour, so 100.5 gives 100 and 101.5 gives
            // 102.
            return (int)System.Math.Round(((double)(((sampleSize - phStart) - phStop) - PhStartThis) - PhStartNext) / frequency);
        }


        /// <summary>
        /// True only if the file exists, is not marked deleted and has a positive runtime.
        /// reason_text names each failed check in that order, comma-separated, and is empty when
        /// all pass.
        /// </summary>
        public static bool PhIsCorrect(string ph_filename,
            bool is_deleted,
            int runtime_duration,
            int ph_duration,
            out string reason_text)
        {
            bool file_exists = File.Exists(ph_filename);

            StringBuilder sb = new StringBuilder();
            int reason_count = 0;

            if (!file_exists)
            {
                sb.Append(
                    MediaPlanner.Properties.Resources.Str_FileNotFound);
                reason_count++;
            }
            if (is_deleted)
            {
                // The post-increment tests the count before raising it, so a comma is written only
                // after an earlier reason.
                if (reason_count++ > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(
                    MediaPlanner.Properties.Resources.Str_ElemDBNotFound);
            }
            if (runtime_duration <= 0)
            {
                if (reason_count++ > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(
                    MediaPlanner.Properties.Resources.Str_FormatNoCorrect);
            }
            reason_text = sb.ToString();
            return file_exists && !is_deleted && runtime_duration > 0;
        }


        /// <summary>
        /// Applies the same checks to an external phonogram, deriving the runtime from its own
        /// header fields.
        /// </summary>
        internal static bool PhIsCorrect(MediaPlanner.ObjectModel.ExternalPhonogram exph,
            out string reason_text)
        {
            bool result = PhIsCorrect(exph.FileName, exph.RemovedFlag,
                RuntimeDuration(exph.Frequency, exph.SampleSize, exph.PhStart, exph.PhStop, 
                exph.PhStartThis, exph.PhStartNext),
                exph.Duration, out reason_text);
            return result;
        }
    
        private void UpdateStep(Forms.Progress progress, int step, DataRow row)
        {
            progress.ProgressLine.Value = step;
            progress.ProgressText = (string)row["ph_name"];
            // Lets the dialog repaint and take input while rows are processed on its thread.
            Application.DoEvents();

            // These direct casts throw on DBNull or other types; the exception reaches the catch
            // in progressDlg_OnUpdateStep.
            int spot_id = (int)row["spot_id"];
            int campaign_id = (int)row["mp_id"];
            string chedule_name = row["sch_name"] is System.DBNull ? null : (string)row["sch_name"];

            string ph_filename = (string)row["ph_filename"];
            int ph19_duration = (int)row["ph_duration"];
            int ph20_runtimeduration = RuntimeDuration((int) row["Freq"], (int) row["SmplSize"], (int) row["Ph_Start"],
                (int) row["Ph_Stop"], (int) row["StartThis"], (int) row["StartNext"]);
            string reason_text;
            // Only a ph_deleted value of 1 counts as deleted; a row that passes every check adds
            // nothing to the report.
            if (PhIsCorrect(ph_filename, (int)row["ph_deleted"] == 1, 
                ph20_runtimeduration, ph19_duration, out reason_text))
            {
                return;
            }
  
            //получить записи с данным spot_id
           
            Dictionary<int, FileControlErrData> sss = null;
            if (byspotid_result.ContainsKey(spot_id))
            {
                sss = byspotid_result[spot_id];
            }
            else
            {
                sss = new Dictionary<int, FileControlErrData>();
                byspotid_result.Add(spot_id, sss);
            }
            //-------------------------------------------------------
            //получить записи с данным mp_id
            FileControlErrData campaign_data = null;
            if (sss.ContainsKey(campaign_id))
            {
                campaign_data = sss[campaign_id];
               
            }
            else
            {
                // The first failing row of a pair supplies all details and the reason.
                campaign_data = new FileControlErrData();
                campaign_data.PH_DB_ID = (int)row["ph_id"];
                campaign_data.PH_ID_Number = (string)row["ID_Number"];
                campaign_data.PH_Name = (string)row["ph_name"];
                campaign_data.PH_Duration = ph19_duration;
                campaign_data.PH_Runtime = ph20_runtimeduration;
                campaign_data.MP_Name = (string)row["mp_name"];
                campaign_data.MP_Status = (Int16)row["mp_status"];
                campaign_data.CovenanteesName = (string)row["covenantees_name"];
                campaign_data.MP_Description =
                    row["mp_description"] is System.DBNull ? null : (string)row["mp_description"];
                campaign_data.PH_ShedulesList = null;
                campaign_data.ReasonText = reason_text;

                sss.Add(campaign_id, campaign_data);
            }

            // Schedule names build up across rows of the same pair: schedules A and then B give
            // "A, B", and a row with no schedule adds nothing.
            if (chedule_name != null)
            {
                campaign_data.PH_ShedulesList += 
                    String.IsNullOrEmpty(campaign_data.PH_ShedulesList) ? chedule_name :
                    ", " + chedule_name;
            }
        }

        #region Declarations
        /// <summary>
        /// Has UpdateStep's signature, so Invoke can call it with the argument array built in
        /// progressDlg_OnUpdateStep.
        /// </summary>
        private delegate void OnUpdateStateCallback(Forms.Progress progress,
            int step, DataRow row);
        #endregion
    }
}
