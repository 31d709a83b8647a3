/*
 * Lets the user choose how a filter group combines its conditions. CombinerFilterItems maps each
 * CombinerFilterEnum value to its display name for the list. Setting SelectedFilter updates the
 * Description and HelpUri texts for And and Or, and those two properties raise change
 * notifications through SetProperty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Prism;
using TORBEVIA.ExpressionFilter;
using NetHelpers;
using TORBEVIA.LogView.Properties;

namespace TORBEVIA.LogView.ViewModels
{
    public class AddGroupViewModel : NotificationObjectEx
    {
        /// <summary>
        /// The starting texts are the same as the And case of the setter, because selecting And
        /// again returns early and would not set them.
        /// </summary>
        private CombinerFilterEnum _selectedFilter = CombinerFilterEnum.And;
        private string _description = Resources.AllTrue;
        private string _helpUri = Resources.AndHelpUri;
        private Dictionary<CombinerFilterEnum, string> _combinerFilterItems;

        /// <summary>
        /// Built on first read and then cached, so every read returns the same dictionary.
        /// </summary>
        public Dictionary<CombinerFilterEnum, string> CombinerFilterItems
        {
            get
            {
                if (_combinerFilterItems == null)
                {
                    _combinerFilterItems = Enum.GetValues(typeof(CombinerFilterEnum))
                        .Cast<CombinerFilterEnum>()
                        .ToDictionary(o => o, o => o.GetDisplayName());

                }
                return _combinerFilterItems;
            }

        }

        public CombinerFilterEnum SelectedFilter
        {
            get { return _selectedFilter; }
            set
            {
                // Setting the current value changes nothing.
                if (_selectedFilter == value)
                {
                    return;
                }
                _selectedFilter = value;
                switch (_selectedFilter)
                {
                    case CombinerFilterEnum.And:
                        HelpUri = Resources.AndHelpUri;
                        Description = Resources.AllTrue;
                        break;

                    case CombinerFilterEnum.Or:
                        HelpUri = Resources.OrHelpUri;
                        Description = Resources.AnyTrue;
                        break;

                    // For any other value only HelpUri is cleared; Description keeps its previous
                    // text.
                    default:
                        HelpUri = string.Empty;
                        break;
                }
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                SetProperty(ref _description, value, () => Description);
            }
        }

        public string HelpUri
        {
            get
            {
                return _helpUri;
            }
            set
            {
                SetProperty(ref _helpUri, value, () => HelpUri);
            }
        }
    }
}
