/*
 * Edits the local spot that replaces a federal phonogram in one schedule. The constructor stores
 * the federal phonogram and schedule, then UpdateFormState finds the matching ReplacementSpot in
 * SubstSpots by schedule id. ChangeLocalSpot_Click prepares a new phonogram in ChangedPh without
 * touching the stored replacement; Apply_Click then either adds a new ReplacementSpot or swaps in
 * ChangedPh, and records which radio button is checked. Closing with Cancel drops ChangedPh.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using Solrovan.Sys;

namespace MediaPlanner.Forms
{
    public partial class ReplaceSpot : Form
    {
        public ReplaceSpot(MediaPlannerControl component, Phonogram ph, Schedule schedule)
        {
            InitializeComponent();
            MpComponent = component;
            FederalSpot = ph;
            CurrentSchedule = schedule;
            UpdateFormState();
        }

        private void UpdateFormState()
        {
            FederalSpotCheck.Checked = FederalSpot.IsFederalSpot;
            LocalSpotCheck.Checked = !FederalSpot.IsFederalSpot;
            FederalSpotName.Text = FederalSpot.GetPhonogramItemText();
            // ищем локальный ролик в расписании
            LocalSpot = FederalSpot.SubstSpots.Find(spot => spot.ScheduleId == CurrentSchedule.Id);
            if (LocalSpot == null) return;
            if (LocalSpot.Spot == null) return;
            LocalSpotName.Text = LocalSpot.Spot.Text;
        }

        Schedule CurrentSchedule;
        MediaPlannerControl MpComponent;
        Phonogram FederalSpot;
        ReplacementSpot LocalSpot;
        /// <summary>
        /// Holds the pending local phonogram between clicks; it stays null until the user builds or
        /// edits one, and Apply only commits it when set.
        /// </summary>
        Phonogram ChangedPh;

        private void ChangeFederalSpot_Click(object sender, EventArgs e)
        {
            PhonogramInput.Edit(MpComponent, FederalSpot, this);
        }

        private void ChangeLocalSpot_Click(object sender, EventArgs e)
        {
            // Show-spot types are assembled from external phonograms rather than edited in the
            // phonogram editor; with no externals nothing changes.
            if (FederalSpot.Type.IsShowSpot())
            {
                var externals = MpComponent.DataAccessor.GetExternalPhonograms(this);
                if (externals.Count == 0) return;

                // The same pending phonogram is reused on repeated clicks, and its inner list is
                // rebuilt each time from the current externals.
                if (ChangedPh == null) ChangedPh = new Phonogram(MpComponent);

                ChangedPh.MediaPlan = FederalSpot.MediaPlan;
                ChangedPh.CovenanteeID = FederalSpot.CovenanteeID;
                ChangedPh.Covenantee = FederalSpot.Covenantee;
                ChangedPh.Type = FederalSpot.Type;
                ChangedPh.InnerPhonograms.Clear();
                foreach (var ed in externals)
                {
                    ChangedPh.InnerPhonograms.Add(null, null, ed);
                }
                LocalSpotName.Text = ChangedPh.Text;
                if (LocalSpot != null)
                {
                    // An existing replacement keeps its spot id, given both to the pending
                    // phonogram and to its last inner phonogram.
                    ChangedPh.Id = LocalSpot.NewSpotId;
                    if (ChangedPh.InnerPhonograms.Count > 0)
                    {
                        var inner = ChangedPh.InnerPhonograms[ChangedPh.InnerPhonograms.Count - 1];
                        inner.Id = LocalSpot.NewSpotId;
                    }
                }
                return;
            }

            Phonogram spot = null;
            if (LocalSpot != null && LocalSpot.Spot != null)
            {
                // Edits a deep copy so that cancelling the editor leaves the stored replacement
                // untouched.
                spot = LocalSpot.Spot.DeepClone();
                // открываем на редактирование, так чтобы потом можно было отменить
                if (!PhonogramInput.Edit(MpComponent, spot, this)) return;                
                // спот внутри спотролика добавится/удалится, коллекции должны быть синхронизированы
                spot.Id = LocalSpot.NewSpotId; // могли заменить родительский спот, то заменяем и его ID
                // Copies inner ids by position up to the shorter list: if the old spot had 3 inner
                // items and the edited one has 2, both get old ids; if it has 4, the fourth keeps
                // its own.
                for (int i = 0; i < LocalSpot.Spot.InnerPhonograms.Count; i++)
                {
                    var oldSpot = LocalSpot.Spot.InnerPhonograms[i];
                    if (spot.InnerPhonograms.Count <= i) break;
                    // меняем ID рекламных роликов, покуда кол-во спотов в спотролике не изменилось
                    var newSpot = spot.InnerPhonograms[i];
                    newSpot.Id = oldSpot.Id;
                }
            }
            else // открываем ролик на создание
            {
                // No replacement yet, so a new phonogram is requested from the federal type's
                // template and show type; null means the user cancelled.
                spot = PhonogramInput.Get(MpComponent, FederalSpot.Type.Template, FederalSpot.Type.ShowType);
            }
            if (spot == null) return;
            // Owner, covenantee and type are always taken from the federal phonogram, whichever
            // way the phonogram was obtained.
            ChangedPh = spot;
            ChangedPh.MediaPlan = FederalSpot.MediaPlan;
            ChangedPh.CovenanteeID = FederalSpot.CovenanteeID;
            ChangedPh.Covenantee = FederalSpot.Covenantee;
            ChangedPh.Type = FederalSpot.Type;
            LocalSpotName.Text = ChangedPh.Text;
        }

        private void Apply_Click(object sender, EventArgs e)
        {
            try
            {
                if (FederalSpot != null)
                {
                    // The local-use flag is saved even when no new phonogram was chosen.
                    if (LocalSpot != null) LocalSpot.LocalSpotUsed = LocalSpotCheck.Checked;
                    if (ChangedPh != null)
                    {
                        if (LocalSpot == null)
                        {
                            LocalSpot = CreateSpot(ChangedPh);
                            FederalSpot.SubstSpots.Add(LocalSpot);
                        }
                        else
                            LocalSpot.Spot = ChangedPh;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged through the callback table, if one is set; the Apply
                // button's OK result still closes the dialog.
                if (MpComponent.CallbackTable != null)
                    MpComponent.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR,
                        string.Format("{0}\n{1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Ties the new replacement to the federal spot id and the current schedule.
        /// </summary>
        private ReplacementSpot CreateSpot(Phonogram ph)
        {
            return new ReplacementSpot(ph)
            {
                SpotId = FederalSpot.Id,
                ScheduleId = CurrentSchedule.Id,
                LocalSpotUsed = LocalSpotCheck.Checked
            };
        }
    }
}
