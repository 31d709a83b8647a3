using System;
using System.Windows;
using System.Windows.Controls;

namespace Solrovan.Practices.Prism.Extender.Controls {
    /// <summary>
    /// Helper for resize GridViewColumn in ListView 
    /// </summary>
    public class GridViewColumnResize {
        /// <summary>
        /// Dependency property for allowing resizing for GridViewColumn
        /// </summary>
        public static readonly DependencyProperty AllowResizableColumnsProperty = DependencyProperty.RegisterAttached(
            "AllowResizableColumns", typeof( bool ), typeof( GridViewColumnResize ),
            new PropertyMetadata( false, ResizeChangedCallback ) );

        /// <summary>
        /// Set allow resizable property
        /// </summary>
        /// <param name="item">ListView Element</param>
        /// <param name="value">Property value</param>
        public static void SetAllowResizableColumns( ListView item, bool value ) {
            item.SetValue( AllowResizableColumnsProperty, value );
        }

        /// <summary>
        /// Get allow resizable property
        /// </summary>
        /// <param name="item">ListView Element</param>
        /// <returns>True or False</returns>
        public static bool GetAllowResizableColumns( ListView item ) {
            return (Boolean)item.GetValue( AllowResizableColumnsProperty );
        }

        private static void ResizeChangedCallback( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
            var list = d as ListView;
            if( list == null ) { return; }

            // Setting the flag twice in a row adds the handlers twice; turning it off removes
            // them.
            if( (bool)e.NewValue ) {
                list.Unloaded += UnloadedHandler;
                list.SizeChanged += SizeChangedHandler;
            } else {
                list.Unloaded -= UnloadedHandler;
                list.SizeChanged -= SizeChangedHandler;
            }
        }
        /// <summary>
        /// Handlers are dropped on unload, so a reloaded list stops resizing until the property is
        /// set again.
        /// </summary>
        private static void UnloadedHandler( object sender, RoutedEventArgs e ) {
            var list = sender as ListView;
            if( list == null ) { return; }

            list.Unloaded -= UnloadedHandler;
            list.SizeChanged -= SizeChangedHandler;
        }

        // Small additional width for Columns margin
        private const double _margin = 35;
        /// <summary>
        /// Splits the width left over after fixed columns among star columns by weight. Example:
        /// width 835 minus margin 35 and one fixed 200 column leaves 600 for star weights 100 and
        /// 200, giving 200 and 400.
        /// </summary>
        private static void SizeChangedHandler( object sender, SizeChangedEventArgs ea ) {
            // exit function if no size is  changed
            if( !ea.WidthChanged ) 
                return;

            var list = sender as ListView;   
            if( list == null ) 
                return;  
            
            var view = list.View as GridView;
            if( view == null ) 
                return;
  
            // remove handler for type operation
            list.SizeChanged -= SizeChangedHandler;


            Double totalPercent = 0;

            // Allowed space is total width except margin.
            Double allowedSpace = list.ActualWidth - _margin;

            // get columns with star behaviour and recalculate available width
            foreach( var column in view.Columns ) {
                var attribute = column.GetValue( GridViewColumnStarsWidth.GridViewColumnStarsBehaviourProperty ) as GridViewColumnStarsWidth;
                if( attribute != null ) {
                    totalPercent += attribute.Percentage;
                } else if( (allowedSpace = allowedSpace - column.ActualWidth) < 0 ) {
                    // register handler and exit when free space is negative   
                    list.SizeChanged += SizeChangedHandler;
                    return;
                }
            }

            // set new width for star markers columns
            foreach( var column in view.Columns ) {
                var attribute = column.GetValue( GridViewColumnStarsWidth.GridViewColumnStarsBehaviourProperty ) as GridViewColumnStarsWidth;
                if( attribute != null ) {
                    attribute.SetWidth( allowedSpace, totalPercent );
                }
            }
          
            // Re-attached on every path that leaves after the unhook.
            list.SizeChanged += SizeChangedHandler;
        }
    }
}
