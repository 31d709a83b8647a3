using MediaPlanner.ObjectModel;
namespace MediaPlanner.Forms
{
    /// <summary>
    /// The media plan screen as its grid view, reports and helpers see it.
    /// </summary>
    public interface IMediaPlanEditor
    {
        Phonogram GetPhonogram(int number);

        /// <summary>The price of the block before discounts.</summary>
        decimal GetBlockPureCost(GridBlock block);
    }
}
