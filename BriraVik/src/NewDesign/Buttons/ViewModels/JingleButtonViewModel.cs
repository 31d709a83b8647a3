using System;
using BriraVik.NewDesign.Layout.ViewModels;
using BriraVik.NewDesign.Pages;
using NJM.Model;

namespace BriraVik.NewDesign.Buttons.ViewModels
{
    /// <summary>
    /// Jingle button type that adds no behaviour to BaseButtonViewModel; all checks and state live
    /// in the base class.
    /// </summary>
    public class JingleButtonViewModel  : BaseButtonViewModel
    {
        #region Constructors

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="original_button">Оригинальная кнопка, обязательный аргумент</param>
        /// <param name="page_view_model">ViewModel владельца, обязательный аргумент</param>
        /// <exception cref="ArgumentNullException">Если обязательный аргумент - null</exception>
        public JingleButtonViewModel(IButton original_button, PageViewModel page_view_model, LayoutViewModel layout) : base(original_button, page_view_model, layout)
        {

        }


        #endregion
    }
}
