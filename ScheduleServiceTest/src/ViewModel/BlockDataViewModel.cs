using Controls.DialogsNs.Common;
using Controls.DialogsNs.StandartDialogs;
using TORBEVIA.Schedule.TypesFactory;

namespace ScheduleServiceTest.ViewModel
{
    /// <summary>
    /// The block data dialog (BlockDataView): edits a copy of a block, which the caller sends to the schedule
    /// service once the dialog is confirmed.
    /// </summary>
    class BlockDataViewModel : DialogViewModel
    {
        public BlockDataViewModel(MediaBlock block)
            : base("Block", block, DialogButtons.OKCancel)
        {
            Block = block;
        }

        public MediaBlock Block { get; private set; }
    }
}
