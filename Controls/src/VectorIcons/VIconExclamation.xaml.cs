/*
 * Code-behind for a XAML user control. It declares three brush dependency properties that can be
 * set from outside or bound to, and its constructor loads the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Controls.VectorIcons
{
    public partial class VIconExclamation: UserControl
    {
        /// <summary>
        /// When not set, this brush falls back to Black.
        /// </summary>
        public static readonly DependencyProperty BrushMainProperty =
        DependencyProperty.Register("BrushMain", typeof(System.Windows.Media.Brush), typeof(VIconExclamation), new PropertyMetadata(System.Windows.Media.Brushes.Black));

        public System.Windows.Media.Brush BrushMain
        {
            get { return (System.Windows.Media.Brush)GetValue(BrushMainProperty); }
            set { SetValue(BrushMainProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so this brush and BrushExclamation default to null until
        /// they are set.
        /// </summary>
        public static readonly DependencyProperty BrushStrokeExclamationProperty =
        DependencyProperty.Register("BrushStrokeExclamation", typeof(System.Windows.Media.Brush), typeof(VIconExclamation));

        public System.Windows.Media.Brush BrushStrokeExclamation
        {
            get { return (System.Windows.Media.Brush)GetValue(BrushStrokeExclamationProperty); }
            set { SetValue(BrushStrokeExclamationProperty, value); }
        }

        public static readonly DependencyProperty BrushExclamationProperty =
        DependencyProperty.Register("BrushExclamation", typeof(System.Windows.Media.Brush), typeof(VIconExclamation));

        public System.Windows.Media.Brush BrushExclamation
        {
            get { return (System.Windows.Media.Brush)GetValue(BrushExclamationProperty); }
            set { SetValue(BrushExclamationProperty, value); }
        }

        /// <summary>
        /// InitializeComponent builds the content defined in the XAML markup. Without it the
        /// control stays empty.
        /// </summary>
        public VIconExclamation()
        {
            InitializeComponent();
        }
    }
}
