using System;

namespace MediaPlanner
{
    /// <summary>A function of no argument (the planner's own, from before Func).</summary>
    public delegate TResult Fun<TResult>();

    /// <summary>A function of one argument (the planner's own, from before Func).</summary>
    public delegate TResult Fun<T, TResult>(T arg);

    /// <summary>The day shown by the advertising schedule is changing or has changed; false stops the change.</summary>
    public delegate bool ChangeDateTime(DateTime currentDate);

    /// <summary>The advertising schedule has extracted a schedule from a media plan.</summary>
    public delegate void ExtractScheduleFinish();

    /// <summary>The cursor of the vertical view grid moved to a row and column.</summary>
    public delegate void CursorPositionChangedEvent(int row, int column);

    /// <summary>Asks whether a discount value may be kept.</summary>
    public delegate bool CheckDiscountValue(ObjectModel.DiscountValue discountValue);

    /// <summary>The background check of conflicts is done.</summary>
    public delegate void CheckConflictDone();

    /// <summary>A spot is about to change; false stops the change.</summary>
    public delegate bool BeforeSpotChanged();
}
