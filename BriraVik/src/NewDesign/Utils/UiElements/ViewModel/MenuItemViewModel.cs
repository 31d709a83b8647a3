/*
 * Holds one menu entry's text plus child entries of the same type, forming a menu tree.
 */
using System.Collections.Generic;

namespace BriraVik.NewDesign.Utils.UiElements.ViewModel
{
    public class MenuItemViewModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MenuItemViewModel()
        {
            // Starts empty so callers can add children without a null check.
            MenuItems = new List<MenuItemViewModel>();
        }

        /// <summary>
        /// Text
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// MenuItems
        /// </summary>
        public IList<MenuItemViewModel> MenuItems { get; private set; }
    }
}
