/*
 * Backs a dialog for choosing how a filter group combines its conditions, And or Or, and lists
 * every CombinerFilterEnum value with its description text. Choosing a value updates the
 * Description and HelpUri properties that the view binds to.
 */
using Solrovan.Helpers;
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Practices.Prism.Extender.ViewModel;
using MdbHistoryBrowser.ViewModels.Filters;
using CombinerFilterEnum = TORBEVIA.ExpressionFilter.CombinerFilterEnum;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MdbHistoryBrowser.ViewModels
{
    class AddGroupViewModel : DialogValidatableViewModel
    {
        #region Fields
        //Список свойств для комбобокса
        private Dictionary<CombinerFilterEnum, string> _combinerFilterItems;

        //Выбанное значение комбобокса
        private CombinerFilterEnum _selectedFilter = CombinerFilterEnum.And;

        //Описание выделенного элемента
        private string _description = Properties.Resources.AllTrue;

        //Гиперссылка на выделенный элемент
        private string _helpUri = Properties.Resources.AndHelpUri;
        #endregion

        #region Constructors
        /// <summary>
        /// No setup is needed here because the field defaults already match the And branch of
        /// SelectedFilter's setter, so the dialog opens showing And's text and link.
        /// </summary>
        public AddGroupViewModel(IDialogWindow view) : base(view)
        {
        }

        #endregion

        #region Properties
        //Свойство списка с возможными элементами фильтра
        public Dictionary<CombinerFilterEnum, string> CombinerFilterItems
        {
            get
            {
                // Built once from every enum value, keyed by the value and showing the text
                // GetDescription returns for it.
                if (_combinerFilterItems == null)
                    _combinerFilterItems =
                       Enum.GetValues(typeof(CombinerFilterEnum))
                            .Cast<CombinerFilterEnum>()
                            .ToDictionary(o => o, o => o.GetDescription());
                return _combinerFilterItems;
            }
        }

        //Выделенный элемент
        public CombinerFilterEnum SelectedFilter
        {
            get { return _selectedFilter; }
            set 
            {
                // Reselecting the current value returns early, so the texts are not reassigned.
                if (_selectedFilter == value)
                    return;
                _selectedFilter = value;
                // For example, picking Or sets the AnyTrue text and the OrHelpUri link.
                switch (_selectedFilter)
                {
                    case CombinerFilterEnum.And:
                        HelpUri = Properties.Resources.AndHelpUri;
                        Description = Properties.Resources.AllTrue;
                        break;
                    case CombinerFilterEnum.Or:
                        HelpUri = Properties.Resources.OrHelpUri;
                        Description = Properties.Resources.AnyTrue;
                        break;
                    // Any other value clears only the link; Description keeps the text of the
                    // value chosen before.
                    default:
                        HelpUri = string.Empty;
                        break;
                }
                
            }
        }

        //Свойство с описанием выделенного элемента
        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, () => Description); }
        }

        //Свойство с гиперссылкой на описание выделенного элемента
        public string HelpUri
        {
            get { return _helpUri; }
            set { SetProperty(ref _helpUri, value, () => HelpUri); }
        }
        #endregion
    }
}
