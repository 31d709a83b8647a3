/*
 * Dialog that applies one operation to a batch of spots, letting the user choose by plan
 * identifier which spots it touches. The constructor takes the operation, the grid, and a list of
 * spot references each paired with an integer array. It lists each distinct plan identifier once,
 * sorted. Checking items drives the Execute button, and for single-element operations only one
 * plan can stay checked. Execute goes through every reference whose plan is checked inside one
 * batch of grid changes, either raising OnApplyCommandToSpot for an empty operation or mapping the
 * command to a grid call, then refreshes the grid and returns OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using MediaPlanner.Utilities;
using Wintellect.PowerCollections;

namespace MediaPlanner.Forms
{
    /// <summary>
    /// Raised for each selected spot when the operation carries no command, so the subscriber
    /// decides what to do with that spot.
    /// </summary>
    public delegate void ApplyCommandToSpot(ReferenceSet<Phonogram>.ReferenceItem spot);

    public partial class MultiplySpotOperations : Form
    {
        private OperationType OperationType;
        
        private MediaGridView GridView;

        /// <summary>
        /// First ReferenceItem in pair - spot ref, second - array of grid reference
        /// </summary>
        private List<Pair<ReferenceSet<Phonogram>.ReferenceItem, Int32[]>> SpotReferences;

        /// <summary>
        /// Set while OnItemCheck unchecks items itself, so the ItemCheck events those changes raise
        /// return early instead of recursing.
        /// </summary>
        private bool LockItemCheckCall;

        public event ApplyCommandToSpot OnApplyCommandToSpot;

        public String OperationText
        {
            get { return OperationLabel.Text; }
            set { OperationLabel.Text = value; }
        }

        public MultiplySpotOperations(OperationType operationType, MediaGridView gridView, 
            List<Pair<ReferenceSet<Phonogram>.ReferenceItem, Int32[]>> refrences)
        {
            InitializeComponent();

            OperationType = operationType;

            GridView = gridView;

            SpotReferences = refrences;

            OperationText = operationType.Title;

            FillCheckedList();
        }

        /// <summary>
        /// Duplicates are dropped because several spots can share one plan identifier, and
        /// executeButton_Click later matches spots back to these strings.
        /// </summary>
        private void FillCheckedList()
        {
            List<String> items = new List<String>();
            foreach (Pair<ReferenceSet<Phonogram>.ReferenceItem, Int32[]> spotRef in SpotReferences)
            {
                if (!items.Contains(spotRef.First.Value.PlanIdentifier))
                {
                    items.Add(spotRef.First.Value.PlanIdentifier);
                }
            }

            items.Sort();

            foreach (String item in items)
            {
                checkedListBox.Items.Add(item);
            }
        }

        /// <summary>
        /// ItemCheck runs before the clicked item's state changes, so CheckedIndices still shows
        /// the old state here.
        /// </summary>
        private void OnItemCheck(object sender, ItemCheckEventArgs e)
        {
            // For single-element operations, every item that is currently checked gets cleared,
            // which leaves only the item being checked.
            if (OperationType.IsOperationForSingleElement)
            {
                if (LockItemCheckCall)
                {
                    return;
                }

                LockItemCheckCall = true;

                foreach (int checkedIndex in checkedListBox.CheckedIndices)
                {
                    checkedListBox.SetItemCheckState(checkedIndex, CheckState.Unchecked);
                }

                LockItemCheckCall = false;
            }

            // Checking always enables Execute. When unchecking, the item is still counted: with
            // two checked items the count is 2 and Execute stays on, while with one checked item
            // the count is 1 and Execute turns off. In single-element mode the loop above has
            // already cleared every item, so unchecking turns Execute off.
            executeButton.Enabled = e.NewValue == CheckState.Checked
                                        ? true
                                        : checkedListBox.CheckedIndices.Count > 1;
        }

        /// <summary>
        /// All grid changes are made between BeginBatchModifications and EndBatchModifications, and
        /// the grid is then refreshed once.
        /// </summary>
        private void executeButton_Click(object sender, EventArgs e)
        {
            GridView.BeginBatchModifications();

            foreach (Pair<ReferenceSet<Phonogram>.ReferenceItem, Int32[]> spotRef in SpotReferences)
            {
                // Every reference is visited, so each spot of a checked plan is changed, not just
                // the first one.
                if (checkedListBox.CheckedItems.Contains(spotRef.First.Value.PlanIdentifier))
                {
                    // With no command, the subscribed handler does the work and SetBlockModify is
                    // called for the spot's coordinates. Without a subscriber, nothing happens for
                    // that spot.
                    if (OperationType.IsEmpty) // If nothing selected
                    {
                        if (OnApplyCommandToSpot != null)
                        {
                            OnApplyCommandToSpot(spotRef.First);
                            GridView.SetBlockModify(spotRef.Second[1], spotRef.Second[0]);
                        }
                    }
                    else
                    {
                        // Commands not listed here leave the spot unchanged. Every grid call
                        // receives Second[1] before Second[0].
                        switch (OperationType.Command)
                        {
                            case ShortCutType.MarkSpotAsReleased:
                                SetExitState(spotRef.First, spotRef.Second, true);
                                break;
                            case ShortCutType.MarkSpotNotReleased:
                                SetExitState(spotRef.First, spotRef.Second, false);
                                break;
                            case ShortCutType.MarkSpotResetExit:
                                SetExitState(spotRef.First, spotRef.Second, null);
                                break;
                            case ShortCutType.MarkSpotBonused:
                                SetBonusedState(spotRef.First, spotRef.Second, true);
                                break;
                            case ShortCutType.MarkSpotAsMainPhonogram:
                                SetBonusedState(spotRef.First, spotRef.Second, false);
                                break;
                            case ShortCutType.TimingAtClick:
                                SetPosition(spotRef.First, spotRef.Second, TrailerPlacementMethod.ClockBound);
                                break;
                            case ShortCutType.TimingAboveClick:
                                SetPosition(spotRef.First, spotRef.Second, TrailerPlacementMethod.Unbound);
                                break;
                            case ShortCutType.TimingFirstOfPart:
                                SetPosition(spotRef.First, spotRef.Second, TrailerPlacementMethod.FirstInBlock);
                                break;
                            case ShortCutType.TimingSecondOfPart:
                                SetPosition(spotRef.First, spotRef.Second, TrailerPlacementMethod.SecondInBlock);
                                break;
                            case ShortCutType.TimingThirdOfPart:
                                SetPosition(spotRef.First, spotRef.Second, TrailerPlacementMethod.ThirdInBlock);
                                break;
                            case ShortCutType.TimingLastOfPart:
                                SetPosition(spotRef.First, spotRef.Second, TrailerPlacementMethod.LastInBlock);
                                break;
                            case ShortCutType.RemoveSpot:
                                RemoveSpot(spotRef.First, spotRef.Second);
                                break;
                        }

                        
                    }
                }
            }

            GridView.EndBatchModifications();

            GridView.RefreshAll();

            // Setting DialogResult closes the modal dialog with OK, even when no spot matched.
            DialogResult = DialogResult.OK;
        }


        /// <summary>
        /// The nullable value lets MarkSpotResetExit pass null, while the other two exit commands
        /// pass true or false.
        /// </summary>
        private void SetExitState(ReferenceSet<Phonogram>.ReferenceItem phRef, Int32[] cr, Boolean? value)
        {
            GridView.SetPhonogramReleased(cr[1], cr[0], (int)phRef.Value.PlanNumber, value, phRef.Number);
        }

        /// <summary>
        /// Converts the spot reference with GridView.ConvertPhRefToPhRelease before setting the
        /// bonus flag.
        /// </summary>
        private void SetBonusedState(ReferenceSet<Phonogram>.ReferenceItem phRef, Int32[] cr, Boolean state)
        {
            GridView.SetSpotBonusState(cr[1], cr[0], GridView.ConvertPhRefToPhRelease(phRef), state, false);
        }

        /// <summary>
        /// Uses the same reference conversion as SetBonusedState, passing the placement method
        /// chosen by the command.
        /// </summary>
        private void SetPosition(ReferenceSet<Phonogram>.ReferenceItem phRef, Int32[] cr, TrailerPlacementMethod placement)
        {
            GridView.SetSpotPlacement(cr[1], cr[0], GridView.ConvertPhRefToPhRelease(phRef), placement, false);
        }

        /// <summary>
        /// Removes the spot's phonogram from the grid's current version.
        /// </summary>
        private void RemoveSpot(ReferenceSet<Phonogram>.ReferenceItem phRef, Int32[] cr)
        {
            GridView.RemoveTrailer(cr[1], cr[0], phRef.Value, GridView.CurrentVersion, true);
        }
    }
}
