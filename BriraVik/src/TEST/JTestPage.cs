/*
 * Test page that also acts as a tab panel menu item: it is never in view mode and returns itself
 * as Tag. The constructor fills in id, title, buttons, grid size and background, and gives both
 * button fonts a new default FontInfo.
 */
using System.Collections.Generic;
using Contracts.Settings;
using NJM;
using NJM.Model;

namespace BriraVik.TEST
{
    /// <summary>
    /// Declares the base CommonJmPage as a known type for data contract serialization.
    /// </summary>
    [System.Runtime.Serialization.KnownType(typeof(CommonJmPage))]
    [System.Runtime.Serialization.DataContract]
    public class JTestPage : CommonJmPage, ITabPanelMenuItem
    {
        #region ITabPanelMenuItem
        /// <summary>
        /// Включён ли режим просмотра для данного элемента в панели вкладок.
        /// </summary>
        public bool ItemIsViewMode
        {
            get { return false; }
        }

        /// <summary>
        /// Произвольный объект, используемый для панели вкладок.
        /// </summary>
        public object Tag
        {
            get { return this; }
        }
        #endregion

        public JTestPage(string id, string title, IEnumerable<IButton> buttons, uint gWidth, uint gHeight, object backgroundGradient)
        {
            Id = id;
            Title = title;
            Buttons = buttons;
            GridWidth = gWidth;
            GridHeight = gHeight;
            BackgroundGradient = backgroundGradient;
            ButtonTextFont = new FontInfo();
            ButtonCounterFont = new FontInfo();
        }
    }
}
