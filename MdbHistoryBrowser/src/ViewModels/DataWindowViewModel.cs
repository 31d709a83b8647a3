/*
 * Backs a lookup dialog that lists stored values for one filter field, either an attribute or a
 * user or host name, that match an optional search pattern, and lets the user pick one. The
 * constructor runs the first search straight away, and ExecuteFindCommand reruns it with the
 * current SearchPattern. Every search replaces Items, clears the selection and rewrites the count
 * line. OK is enabled only while an item is selected.
 */
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Practices.Prism.Extender.ViewModel;
using MdbHistoryBrowser.Models;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Linq;

namespace MdbHistoryBrowser.ViewModels
{
    class DataWindowViewModel : DialogValidatableViewModel
    {
        #region Fields
        //Выделенный элемент
        private Enum _mark;

        //Системное имя поля для реализации поиска
        private string _sysPropName;

        //Команда поиска
        private DelegateCommand _executeFindCommand;
        #endregion

        #region Constructors
        public DataWindowViewModel(IDialogWindow view, string sysPropName, Enum mark) : base(view) 
        {
            _mark = mark;
            _sysPropName = sysPropName;
            // Items must exist before the first search, which clears and refills it; that search
            // runs while SearchPattern is still null.
            Items = new System.Collections.ObjectModel.ObservableCollection<string>();
            ExecuteFindHandler();
        }
        #endregion

        #region Properties
        //Свойство паттерна поиска
        public string SearchPattern { get; set; }
        #endregion

        #region Command

        //Общий обработчик поиска в зависимости от системного имени поля
        void ExecuteFindHandler()
        {
            // Total number of matches as the provider reports it, shown next to the number
            // actually listed.
            int total = 0;

            // The mark's type decides first: a FilteredAttributes mark queries attribute values by
            // system name. Otherwise only UserName and HostName are recognised, and any other name
            // leaves list null, which gives an empty list and a blank count line.
            string[] list = null;
            //Если поле филтрации является атрибутом
            if (_mark is FilteredAttributes)
                list = PH_History_Provider.GetAttributesValues(_sysPropName, SearchPattern, out total);
            else
                //Поле фильтрации - свойство
                switch (_sysPropName)
                {
                    case "UserName":
                        list = PH_History_Provider.GetUsersNames(SearchPattern, out total);
                        break;
                    case "HostName":
                        list = PH_History_Provider.GetHosts(SearchPattern, out total);
                        break;
                    default:
                        break;
                }
            Items.Clear();
            // Clearing the selection also disables OK through SelectedItem's setter, since the old
            // value may be absent from the new list.
            SelectedItem = null;
            if (list == null || list.Any() == false)
                DisplayedItems = string.Empty;
            else
            {
                // For example, 3 values returned with a total of 120 are shown as the Count text
                // followed by ": 3 / 120".
                foreach (string val in list)
                    Items.Add(val);
                //Отображаемое иоличество записей из общего результата
                DisplayedItems = string.Format("{0}: {1} / {2}", Properties.Resources.Count, Items.Count, total);
            }
        }

        //Команда поиска
        public DelegateCommand ExecuteFindCommand
        {
            get
            {
                if (_executeFindCommand == null)
                    _executeFindCommand = new DelegateCommand(ExecuteFindHandler);
                return _executeFindCommand;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Отображаемое количество записей из общего результата
        /// </summary>
        string _displayedItems;
        public string DisplayedItems
        {
            get { return _displayedItems; }
            set { SetProperty(ref _displayedItems, value, () => DisplayedItems); }
        }

        /// <summary>
        /// Список записей из результата в соответствии с условием поиска
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> Items { get; private set;}

        /// <summary>
        /// Выделенная запись
        /// </summary>
        string _selectedItem;
        public string SelectedItem
        {
            get { return _selectedItem; }
            set 
            {
                // OK's enabled state is refreshed only when SetProperty reports a change.
                if (SetProperty(ref _selectedItem, value, () => SelectedItem))
                    OkCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Метод нажатий кнопки ОК
        /// </summary>
        public override DelegateCommand OkCommand
        {
            get
            {
                // Enabled only while an item is selected; closing passes true as the dialog
                // result.
                if (_okCommand == null)
                    _okCommand = new DelegateCommand(() => { CloseWindow(true); },
                                                    () => _selectedItem != null);
                return _okCommand;
            }

        }
        #endregion
    }
}
