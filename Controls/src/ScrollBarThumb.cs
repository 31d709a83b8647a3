/*
 * Extends Thumb with an IsPressed dependency property that is true between the start and the end
 * of a drag. Styles can trigger on it while the thumb is held.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Controls
{
    public class ScrollBarThumb : Thumb
    {
        public static readonly DependencyProperty IsPressedProperty =
            DependencyProperty.Register(
                "IsPressed",
                typeof(bool),
                typeof(ScrollBarThumb),
                new UIPropertyMetadata(false));

        public bool IsPressed
        {
            get { return (bool)GetValue(IsPressedProperty); }
            set { SetValue(IsPressedProperty, value); }
        }

        /// <summary>
        /// Subscribes to its own drag events, so IsPressed tracks every drag without outside
        /// wiring.
        /// </summary>
        public ScrollBarThumb()
        {
            DragStarted += thumb_DragStarted;
            DragCompleted += thumb_DragCompleted;
        }

        private void thumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            IsPressed = true;
        }

        private void thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            IsPressed = false;
        }
    }
}
