/*
 * Helpers that attach a user control to a given parent window and set its position and size.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Solrovan;
using Solrovan.Unisex;
using D3API;

namespace D3API.Common.Plugin
{
    public static class UserControlHelper
    {
        /// <summary>
        /// Creates the control's window before reparenting it; an exception from either step gives
        /// false instead of propagating.
        /// </summary>
        public static bool CreateChildWnd(UserControl ctrl, object parent_window)
        {
            try
            {
          
                ctrl.CreateControl();
                WindowRelator.SetParent(ctrl, parent_window);
              
            }
            catch (Exception )
            { return false; }
            return true;
        }
        /// <summary>
        /// cx and cy are the width and height in pixels.
        /// </summary>
        public static void SetWindowPosSize(UserControl ctrl, int x, int y, int cx, int cy)
        {
            ctrl.Location = new Point(x, y);
            ctrl.Size = new Size(cx, cy);
        }
    }
}
