/*
 * A GridViewColumn whose Width is locked to its FixedWidth value. The static constructor attaches
 * a coercion callback to the inherited Width property, so any value assigned to Width is replaced
 * by FixedWidth. Changing FixedWidth forces that coercion to run again.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Solrovan.Practices.Prism.Extender.Controls {
    /// <summary>
    /// GridViewColumn with fixed width
    /// </summary>
    public class GridViewColumnFixedWidth : GridViewColumn {
        public static readonly DependencyProperty FixedWidthProperty =
            DependencyProperty.Register( "FixedWidth", typeof( double ), typeof( GridViewColumnFixedWidth ),
            new FrameworkPropertyMetadata( double.NaN, FixedWidthChangedCallback ) );

        static GridViewColumnFixedWidth() {
            //This OverrideMetadata technique is used to override WidthProperty with a CoerceValueCallback
            GridViewColumn.WidthProperty.OverrideMetadata( typeof( GridViewColumnFixedWidth ),
                new FrameworkPropertyMetadata( null, WidthCoerceValueCallback ) );
        }
        private static Object WidthCoerceValueCallback( DependencyObject d, Object baseValue ) {
            var column = d as GridViewColumnFixedWidth;
            if( column == null ) return 0d;
            // Whatever base value arrives, for example a drag to 300, is discarded in favour of
            // FixedWidth.
            return column.FixedWidth;
        }
        private static void FixedWidthChangedCallback( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
            var treeViewColumn = d as GridViewColumnFixedWidth;
            if( treeViewColumn != null ) treeViewColumn.CoerceValue( GridViewColumn.WidthProperty );
        }

        public double FixedWidth {
            get { return (double)GetValue( FixedWidthProperty ); }
            set { SetValue( FixedWidthProperty, value ); }
        }
    }
}
