/*
 * Describes the operation a MultiplySpotOperations dialog runs. It is either a title-only, empty
 * operation handled by a callback, or a shortcut command whose title comes from its default
 * shortcut, with the title left null when there is none.
 */
using System;
using MediaPlanner.Utilities;

namespace MediaPlanner.Forms
{
    public class OperationType
    {
        public OperationType(String title)
        {
            IsEmpty = true;
            Title = title;
        }

        public OperationType(ShortCutType type)
        {
            IsEmpty = false;

            Command = type;

            MpShortcut shortcut = DefaultShortcut.Get(Command);
            if (shortcut != null)
            {
                Title = shortcut.Description;
            }
        }

        public Boolean IsEmpty { get; private set; }

        public ShortCutType Command { get; private set; }

        public String Title { get; private set; }

        public Boolean IsOperationForSingleElement
        {
            get
            {
                if (IsEmpty)
                {
                    return false;
                }

                // Commands whose numeric value is 10 through 15 inclusive count as single-element,
                // and empty operations never do.
                return (int)Command >= 10 && (int)Command <=15;
            }
        }
    }
}
