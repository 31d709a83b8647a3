using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows;
using D3API.Common.Helpers;
using Solrovan.Practices.Prism.Extender.ICSharpCodeTreeView;
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Practices.Prism.Extender.ViewModel;
using Solrovan.Sys;
using ICSharpCode.TreeView;
using LinqKit;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Win32;
using MdbHistoryBrowser.Models;
using MdbHistoryBrowser.ViewModels.Filters;
using MdbHistoryBrowser.ViewModels.WrapperCollection;
using MdbHistoryBrowser.Views;
using Resources = MdbHistoryBrowser.Properties.Resources;
using CombinerFilterEnum = TORBEVIA.ExpressionFilter.CombinerFilterEnum;

namespace MdbHistoryBrowser.ViewModels
{
    /// <summary>
    /// Класс - модель представления для главного окна
    /// </summary>
    internal class MainWindowViewModel : DialogValidatableViewModel
    {
        #region Private constants
        /// <summary>
        /// Маска, по которой будет происходить фильтрация файлов при сохранении / загрузке
        /// настроек
        /// </summary>
        private const string _mask = "(*.mhb)|*.mhb";
        /// <summary>
        /// Начало метода
        /// </summary>
        private const string _beginProp = "Begin";
        /// <summary>
        /// Конец метода
        /// </summary>
        private const string _endProp = "End";
        /// <summary>
        /// Имя свойствва "Сохранить настройки"
        /// </summary>
        private const string _saveSettingsCommandProp = "SaveSettingsCommand";
        /// <summary>
        /// Имя свойствва "Загрузить настройки"
        /// </summary>
        private const string _loadSettingsCommandProp = "LoadSettingCommand";
        #endregion // Private constants

        #region Private fields
        /// <summary>
        /// TaskScheduler для основного потока UI
        /// </summary>
        private TaskScheduler _guiScheduler;
        /// <summary>
        /// Основное представление
        /// </summary>
        internal static IView MainWindowView;
        /// <summary>
        /// Провайдер для коллекции объектов класса <see cref="PH_HISTORY_GROUP"/>
        /// </summary>
        private PH_History_Provider _provider;
        /// <summary>
        /// Коллекция объектов класса <see cref="PH_HISTORY_GROUP"/>
        /// </summary>
        private OneThreadWrapperCollection<int, PH_HISTORY_GROUP> _items;
        /// <summary>
        /// Делегат для команды "Открыть окно просмотра групповых изменений"
        /// </summary>
        private DelegateCommand<PH_HISTORY_GROUP> _openDetailWindowCommand;
        /// <summary>
        /// Корневой узел дерева фильтров
        /// </summary>
        private FilterTreeNode _rootTreeNode;
        /// <summary>
        /// Выбранный элемент дерева фильтров
        /// </summary>
        private FilterTreeNode _selectedItem;
        /// <summary>
        /// Делегат для команды "Добавить условие в группу"
        /// </summary>
        private DelegateCommand _addCommand;
        /// <summary>
        /// Делегат для команды "Добавить группу"
        /// </summary>
        private DelegateCommand _addGroupCommand;
        /// <summary>
        /// Делегат для команды "Удалить"
        /// </summary>
        private DelegateCommand _removeCommand;
        /// <summary>
        /// Имя столбца для сортировки результататов
        /// </summary>
#pragma warning disable 649
        public string SortColumn;
        /// <summary>
        /// Направление сортировки результатов
        /// </summary>
        public ListSortDirection SortDirection;
#pragma warning restore 649
        /// <summary>
        /// Делегат для команды "Поиск"
        /// </summary>
        private DelegateCommand _executeCommand;
        /// <summary>
        /// Делегат для команды "Вернуть в исходное состояние"
        /// </summary>
        private DelegateCommand _clearCommand;
        /// <summary>
        /// Делегат для команды "Сохранить настройки"
        /// </summary>
        private DelegateCommand _saveSettingsCommand;
        /// <summary>
        /// Делегат для команды "Загрузить настройки"
        /// </summary>
        private DelegateCommand _loadSettingsCommand;
        #endregion // Private fields

        #region Constructors and destructor
        /// <summary>
        /// Создаёт экземпляр класса
        /// </summary>
        /// <param name="view">Основное представление</param>
        public MainWindowViewModel(IDialogWindow view)
            : base(view)
        {
            SortColumn = string.Empty;

            // Строка подключения к базе
            string Connection;
            if (string.IsNullOrEmpty(Connection = ConnectionString.GetEFConnectionString("Models.PH_History_EF")))
            {
                // Строка подключения пустая. Не можем создать подключение к базе
                DebugLog.DoDbgLog("MdbHistoryBrowser", "Create MainWindowViewModel", string.Format("{0}: Connection string is empty! Can not create database provider", "MdbHistoryBrowser"), EVT_LOG_TYPE.DL_ERROR);
                // Выводим сообщение
                MessageBox.Show((Window)View, Resources.ConnectionNotExists, Resources.Error, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                // Returning here leaves _provider, MainWindowView and _guiScheduler unset, so
                // every command guarded by ProviderIsDefined stays disabled and Items returns
                // null.
                return;
            }

            // Создаём провайдер
            _provider = new PH_History_Provider(Connection);

            // Получаем статус таблиц
            string msg = null;
            // Only the three states listed below get a message; any other state that is not OK
            // leaves msg null and shows an empty message box.
            TableState state = _provider.CheckTablesByVersion();
            // Определяем сообщение об ошибке
            switch (state)
            {
                // Нет подключения
                case TableState.ConnectionNotExists:
                    msg = Resources.ConnectionNotExists;
                    break;
                // Нужно обновление модели
                case TableState.NeedUpdates:
                    msg = Resources.NeedUpdates;
                    break;
                // Таблицы не найдены
                case TableState.TableNotExists:
                    msg = Resources.TableNotExists;
                    break;
            }

            // Если есть проблемы с подключением к базе,
            // устанавливаем, что провайдер не определен
            if (state != TableState.OK)
            {
                // Clearing the provider on any state other than OK disables Execute and Clear and
                // makes Items return null, so the window opens but never queries the database.
                _provider = null;
                // Выводим сообщение
                MessageBox.Show((Window)View, msg, Resources.Error, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            MainWindowView = view;
            // The scheduler is captured here, on the thread that builds the view model, so it
            // refers to the UI synchronization context; this line is reached only when a
            // connection string exists, because the early return above skips it.
            _guiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
        }
        #endregion // Constructors and destructor

        #region Public properties
        /// <summary>
        /// Возвращает завернутый список, связанный с базой.
        /// Он связан с обновлением видимых строк
        /// </summary>
        public OneThreadWrapperCollection<int, PH_HISTORY_GROUP> Items
        {
            get
            {
                // Если провайдер не определен, коллекция не создается
                if (_provider == null)
                {
                    return null;
                }
                // Создаём элемент, при необходимости
                if (_items == null)
                {
                    // Rows are fetched through the provider in pages, so this getter only builds
                    // the wrapper once; it stays null while the provider is null, and callers such
                    // as ApplyItemExpression then dereference a null Items.
                    _items = new OneThreadWrapperCollection<int, PH_HISTORY_GROUP>(_provider, 50, 5);
                    // При их сортировках, разрываем линк
                    _items.Sorted += ItemsSortedHandler;
                }

                return _items;
            }
        }

        /// <summary>
        /// Обработчик события сортировки коллекции - отписывается от события
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ItemsSortedHandler(object sender, EventArgs e)
        {
            // The handler removes itself on the first Sorted event, so it runs at most once per
            // subscription; CloseWindow calls it directly to drop the subscription even if no sort
            // has happened.
            _items.Sorted -= ItemsSortedHandler;
        }

        /// <summary>
        /// Возвращает "Открыть окно просмотра групповых изменений"
        /// </summary>
        public DelegateCommand<PH_HISTORY_GROUP> OpenDetailWindowCommand
        {
            get
            {
                if (_openDetailWindowCommand == null)
                {
                    _openDetailWindowCommand =
                        new DelegateCommand<PH_HISTORY_GROUP>(
                            param =>
                            {
                                // Загружаем в фоновом потоке элементы дерева и таблицы
                                Task.Factory.StartNew(() =>
                                {
                                    // Title
                                    if (!param.TitleIsLoaded)
                                    {
                                        param.LoadTitle();
                                    }
                                    // Состояние в базе
                                    if (param.StateInDB == PhStateInDB.NoCheked)
                                    {
                                        param.CheckStateInDB();
                                    }
                                    if (param.IsLoadedRootNode)
                                    {
                                        // When the root node is already loaded, the attribute
                                        // binding was done on an earlier open, so both steps are
                                        // skipped.
                                        return;
                                    }
                                    // Attributes must be bound before LoadRootNode, so that the
                                    // tree it builds can use the AttributeItem values set here.
                                    TransformAttribute(param);
                                    param.LoadRootNode();

                                });

                                // Открываем окно просмотра
                                var win = new DetailWindow(param);
                                win.Show(ViewCore);
                            },
                            param => param != null);
                }
                return _openDetailWindowCommand;
            }
        }

        /// <summary>
        /// Преобразовывает атрибуты
        /// </summary>
        /// <param name="group">Группа, в которой происходит преобразование</param>
        private void TransformAttribute(PH_HISTORY_GROUP group)
        {
            if (group.IsLoadedRootNode)
            {
                return;
            }
            // Получаем ID всех полей типа атрибутов
            string[] ids = group.PhItems.Where(o => o.Value.PhType == PhHistoryType.Attributes).Select(o => o.Key).ToArray();
            if (!ids.Any())
            {
                return;
            }
            // Получаем справочник атрибутов из базы. Он не привязан к контексту и детачится в самом провайдере
            if (_provider == null)
            {
                return;
            }
            // A single provider call fetches the whole batch of IDs instead of making one round
            // trip per attribute.
            List<AttributeItem> items = _provider.GetAttributes(ids);
            // Если элементов нет, не делаем ничего
            if ((items == null) || !items.Any())
            {
                return;
            }
            // Привязываем атрибуты к полям типа PhHistoryAttribute
            foreach (AttributeItem item in items)
            {
                var id = item.ID.ToString();
                // Each returned ID, turned into a string, must be a key of PhItems whose value is
                // a PhHistoryAttribute; if it is not, the indexer or the cast throws.
                var attribute = (PhHistoryAttribute)group.PhItems[id];
                attribute.AttributeItem = item;
            }
        }

        /// <summary>
        /// Возвращает корневой узел дерева фильтров
        /// </summary>
        public FilterTreeNode RootTreeNode
        {
            get
            {
                if (_rootTreeNode == null)
                {
                    // The default root is an And group created with false as its second argument,
                    // the value that RemoveHandler's CanDelete check relies on for the root;
                    // groups added by the user pass true.
                    var filterAction = new CombinerFilter<PH_HISTORY>(CombinerFilterEnum.And, false, null);
                    _rootTreeNode = new FilterTreeNode(filterAction, Resources.Group, false);
                    _rootTreeNode.StateChanged += RootNodeStateChanged;
                }
                return _rootTreeNode;
            }
            set
            {
                if (_rootTreeNode != null)
                {
                    // Unsubscribe from the old root before replacing it, so that a discarded tree
                    // no longer refreshes the command states.
                    _rootTreeNode.StateChanged -= RootNodeStateChanged;
                }
                // Устанавливаем значение свойства
                // Если значение изменилось, добавляемся на событие
                if (!SetProperty(ref _rootTreeNode, value, () => RootTreeNode))
                {
                    // If the same node is assigned again, the handler is still attached, so
                    // subscribing again would make it fire twice.
                    return;
                }
                if (_rootTreeNode != null)
                {
                    _rootTreeNode.StateChanged += RootNodeStateChanged;
                }
            }
        }

        /// <summary>
        /// Хэндлер для обработки изменений в корневом элементе дерева
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Параметры события</param>
        private void RootNodeStateChanged(object sender, NodeStateEventArgs e)
        {
            // Вызываем событие проверки возможности выполнения запроса
            ExecuteCommand.RaiseCanExecuteChanged();
            // Вызываем событие проверки возможности сохранения настроек
            SaveSettingsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Возвращает и устанавливает выбранный элемент дерева фильтров
        /// </summary>
        public FilterTreeNode SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // При изменениях выбранного элемента, вызываем команды по проверке возможности
                // удаления, добавления и добавления группы
                if (!SetProperty(ref _selectedItem, value, () => SelectedItem))
                {
                    return;
                }
                // Any command that has not been created yet is null and is skipped; it will read
                // the current selection when WPF first queries it.
                var commands = new[] { _addCommand, _addGroupCommand, _removeCommand };
                foreach (var command in commands)
                {
                    if (command != null)
                    {
                        command.RaiseCanExecuteChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Определяет родительский узел типа <see cref="CombinerFilter{T}"/> (куда нужно добавлять 
        /// или удалять элементы)
        /// </summary>
        /// <param name="current">Текущий узел</param>
        /// <returns>Найденный родительский узел</returns>
        private FilterTreeNode GetParentCombinerFilter(FilterTreeNode current)
        {
            if (current == null)
            {
                // SelectedItem must not be null here; CanAddHandler makes sure of that before
                // AddHandler runs.
                throw new ArgumentNullException();
            }
            FilterTreeNode result = current;
            // Walks up from the current node to the nearest group, so a condition node resolves to
            // the group that contains it and a group resolves to itself.
            do
            {
                if (result.FilterAction is CombinerFilter<PH_HISTORY>)
                {
                    return result;
                }
                result = (FilterTreeNode)result.Parent;
            }
            while (result != null);

            // Корневой узел - не должны достигнуть
            return null;
        }

        /// <summary>
        /// Проверяет возможность добавления: выбран элемент с непустым действием
        /// </summary>
        /// <returns>true, если добавление возможно</returns>
        private bool CanAddHandler()
        {
            return SelectedItem != null && SelectedItem.FilterAction != null;
        }

        /// <summary>
        /// Возвращает "Добавить условие в группу"
        /// </summary>
        public DelegateCommand AddCommand
        {
            get
            {
                if (_addCommand == null)
                {
                    _addCommand = new DelegateCommand(AddHandler, CanAddHandler);
                }
                return _addCommand;
            }
        }

        /// <summary>
        /// Отображает диалоговое окно для выбора типа нового элемента дерева фильтров
        /// и добавляет его в родительский типа <see cref="CombinerFilter{T}"/>
        /// </summary>
        private void AddHandler()
        {
            
            // Finds the target group before the dialog opens, because AddFilterViewModel takes the
            // parent node as an argument.
            FilterTreeNode parentNode = GetParentCombinerFilter(SelectedItem);
            if (parentNode == null)
            {
                return;
            }

            var window = new AddFilterWindow();
            var viewModel = new AddFilterViewModel(window, parentNode);
            if (!viewModel.ShowDialog(View))
            {
                return;
            }

            MenuItemSelf<Type> menuItem = viewModel.SelectedTreeNode.MenuItem;
            var newNode = new FilterTreeNode(true);
            // The type picked in the dialog is validated on a fresh node before anything is
            // attached to the tree, so a rejected choice leaves the tree unchanged.
            if (!newNode.FieldCommand.CanExecute(menuItem))
            {
                return;
            }
            
            // Отключаем меню дополнительных команд
            parentNode.EnabledContextMenuCommand = false;

            // The node is attached first and its field is set afterwards, so FieldCommand runs on
            // a node that already has a parent.
            parentNode.Children.Add(newNode);
            newNode.FieldCommand.Execute(menuItem);
            // Marking the node as Changed takes the root out of the Unchanged state, which
            // disables ExecuteCommand until the tree is committed again.
            newNode.State = NodeState.Updated;
            SelectedItem = newNode;
        }

        /// <summary>
        /// Возвращает "Добавить группу"
        /// </summary>
        public DelegateCommand AddGroupCommand
        {
            get
            {
                if (_addGroupCommand == null)
                {
                    _addGroupCommand = new DelegateCommand(AddGroupHandler, CanAddHandler);
                }
                return _addGroupCommand;
            }
        }

        /// <summary>
        /// Отображает диалоговое окно для выбора типа нового элемента-группы дерева фильтров
        /// и добавляет его в родительский типа <see cref="CombinerFilter{T}"/>
        /// </summary>
        private void AddGroupHandler()
        {
            // Открываем окно выбора типа группы
            var window = new AddGroupWindow();
            var viewModel = new AddGroupViewModel(window);
            if (!viewModel.ShowDialog(View))
            {
                return;
            }

            // Here the dialog comes before the parent lookup, which is the opposite order to
            // AddHandler; cancelling therefore never touches the tree.
            FilterTreeNode parentNode = GetParentCombinerFilter(SelectedItem);
            if (parentNode == null)
            {
                return;
            }

            // Создаём и открываем для редактирования вложенный узел
            var filterAction = new CombinerFilter<PH_HISTORY>(viewModel.SelectedFilter, true, null);
            var node = new FilterTreeNode(filterAction, Resources.Group, true);
            parentNode.Children.Add(node);

            // UpdateParentState is called once the node is in the tree, so it can act on the
            // node's new parent.
            node.UpdateParentState();
            
            node.State = NodeState.Updated;
            SelectedItem = node;
        }

        /// <summary>
        /// Возвращает "Удалить"
        /// </summary>
        public DelegateCommand RemoveCommand
        {
            get
            {
                if (_removeCommand == null)
                {
                    _removeCommand = new DelegateCommand(
                        RemoveHandler,
                        // CanExecute - Критерии:
                        // - элемент выбран
                        // - действие не пустое
                        // - удаление разрешено (свойство CanDelete true)
                        () =>
                            SelectedItem != null && SelectedItem.FilterAction != null && SelectedItem.FilterAction.CanDelete);
                }
                return _removeCommand;
            }
        }

        /// <summary>
        /// Запрашивает подтверждение и удаляет выбранный элемент дерева фильтров
        /// </summary>
        private void RemoveHandler()
        {
            FilterTreeNode node = SelectedItem;
            // The parent is read before the node is detached, because Parent is no longer valid
            // after the Remove call below.
            var parentNode = (FilterTreeNode)node.Parent;

            // Текст подтверждения
            string caption;
            if (node.FilterAction is CombinerFilter<PH_HISTORY>)
            {
                caption = Resources.DeleteCaptionGroup;
            }
            else
            {
                caption = string.Format(Resources.DeleteCaptionFormat, node.FieldView);
            }
            MessageBoxResult result = MessageBox.Show((Window)View, caption, Resources.DeleteConfirmation, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
            if (result != MessageBoxResult.OK)
            {
                return;
            }

            // Selection moves to the parent first, so the deleted node is never the selected item
            // and the command states are refreshed against a node that still exists.
            SelectedItem = parentNode;
            node.UpdateParentState();
            // Deleted is set while the node is still attached, so the state change can still reach
            // the parent and the root.
            node.State = NodeState.Deleted;
            parentNode.Children.Remove(node);

            // Корневой узел без дочерних элементов помечаем пустым
            if (parentNode == _rootTreeNode)
            {
                if (!parentNode.Children.Any())
                {
                    // An empty root is marked Empty, which keeps ExecuteCommand disabled because
                    // that command needs both the Unchanged state and at least one child.
                    parentNode.State = NodeState.Empty;
                }
                return;
            }

            // Для пустой группы включаем меню дополнительных команд
            if (!parentNode.Children.Any() && parentNode.FilterAction != null && parentNode.FilterAction is CombinerFilter<PH_HISTORY>)
            {
                parentNode.EnabledContextMenuCommand = true;
            }
        }
        
        /// <summary>
        /// Применяет условие к элементам
        /// </summary>
        /// <param name="itemsExpression">Условие отбора для элементов таблицы</param>
        public void ApplyItemExpression(Expression<Func<PH_HISTORY, bool>> itemsExpression)
        {
            // Условие для элементов
            _provider.ItemExpression = itemsExpression;

            // Вызываем сортировку
            Items.Sort(SortColumn, SortDirection);
        }

        /// <summary>
        /// Вспомагательное свойство - возвращает true, если провайдер определен
        /// </summary>
        private bool ProviderIsDefined
        {
            get
            {
                return _provider != null;
            }
        }

        /// <summary>
        /// Возвращает "Выполнить запрос"
        /// </summary>
        public DelegateCommand ExecuteCommand
        {
            get
            {
                if (_executeCommand == null)
                {
                    _executeCommand = new DelegateCommand(
                        ExecuteHandler,
                        // CanExecute: дерево находится в обычном режиме и
                        // у корневого узла есть дочерние элементы
                        () => ProviderIsDefined && 
                            RootTreeNode.State == NodeState.NotChanged &&
                            RootTreeNode.Children.Any());
                }
                return _executeCommand;
            }
        }

        /// <summary>
        /// Обработчик для команды "Выполнить запрос"
        /// </summary>
        private void ExecuteHandler()
        {
            // Условие для выбора головного запроса
            RootTreeNode.SetChildStateNotChanged();
            try
            {
                // Expand from LinqKit inlines the nested sub-expressions that the groups combine,
                // so Entity Framework receives a single expression tree it can translate.
                var expr = RootTreeNode.GetExpression().Expand();
                ApplyItemExpression(expr);
            }
            catch (Exception ex)
            {
                // Произошли ошибки при построении запроса
                var msg = ExceptionToStringExpander.GetExpandedException(ex);
                var s = string.Format("{0}: Can not apply filter. Exception: {1}", "MdbHistoryBrowser", msg);
                DebugLog.DoDbgLog("MdbHistoryBrowser", "ExecuteCommand", s, EVT_LOG_TYPE.DL_ERROR);
            }
        }

        /// <summary>
        /// Возвращает "Вернуть в исходное состояние"
        /// </summary>
        public DelegateCommand ClearCommand
        {
            get
            {
                if (_clearCommand == null)
                {
                    _clearCommand = new DelegateCommand(
                        ClearHandler, 
                        // CanExecute: провайдер определен
                        () => ProviderIsDefined);
                }
                return _clearCommand;
            }
        }

        /// <summary>
        /// Обработчик для команды "Вернуть в исходное состояние"
        /// </summary>
        private void ClearHandler()
        {
            // Перемещаем элементы в родительские узлы
            // и возвраща в обычное состояние все узлы
            RootTreeNode.UpdateParentState();
            
            // Записываем условие для выборки - null
            ApplyItemExpression(null);
        }

        /// <summary>
        /// Возвращает "Сохранить настройки"
        /// </summary>
        public DelegateCommand SaveSettingsCommand
        {
            get
            {
                if (_saveSettingsCommand == null)
                {
                    _saveSettingsCommand = new DelegateCommand(
                        SaveSettingsHandler,
                        // CanExecute - существует хоть один элемент после корневого
                        () => RootTreeNode.Children.Any());
                }
                return _saveSettingsCommand;
            }
        }

        /// <summary>
        /// Обработчик для команды "Сохранить настройки"
        /// </summary>
        private void SaveSettingsHandler()
        {
            // Рут узел не определен
            if (_rootTreeNode == null)
            {
                return;
            }

            // Настройки для Save File Dialog
            var dlg = new SaveFileDialog
                          {
                              Filter = _mask
                          };
            // ShowDialog returns bool?, so a null result is not equal to false and falls through
            // to the file-name check below.
            if (dlg.ShowDialog() == false)
            {
                return;
            }

            // Пользователь не выбрал файл
            if (string.IsNullOrEmpty(dlg.FileName))
            {
                return;
            }
            
            // Создаём XML писателя
            using (var fileStream = new FileStream(dlg.FileName, FileMode.Create))
            using (var writer = System.Xml.XmlDictionaryWriter.CreateTextWriter(fileStream))
            {
                // Резолвер
                var resolver = new PhHistoryResolver();

                // Создаём сериализатор
                var serializer = new DataContractSerializer(
                    typeof(FilterTreeNode),
                    null,
                    int.MaxValue,
                    true,
                    false,
                    null,
                    resolver);

                // Начинаем записывать объект в поток
                serializer.WriteStartObject(writer, _rootTreeNode);

                // Пишем атрибуты
                writer.WriteAttributeString("xmlns", "icsc", null, "http://ICSharpCode.TreeView");

                // Записываем
                DebugLog.DoDbgLog("MdbHistoryBrowser", _saveSettingsCommandProp, _beginProp, EVT_LOG_TYPE.DL_TEXT);
                try
                {
                    // Записываем содержимое
                    serializer.WriteObjectContent(writer, _rootTreeNode);

                    // Закрываем объект
                    serializer.WriteEndObject(writer);
                }
                catch (SerializationException ex)
                {
                    // Произошли ошибки при сериализации
                    string msg = ExceptionToStringExpander.GetExpandedException(ex);
                    string s = string.Format("{0}: Can not save settings. Exception: {1}", "MdbHistoryBrowser", msg);
                    DebugLog.DoDbgLog("MdbHistoryBrowser", _saveSettingsCommandProp, s,
                                           EVT_LOG_TYPE.DL_ERROR);
                }
                finally
                {
                    DebugLog.DoDbgLog("MdbHistoryBrowser", _saveSettingsCommandProp, _endProp, EVT_LOG_TYPE.DL_TEXT);
                }
            }
        }

        /// <summary>
        /// Возвращает "Загрузить настройки"
        /// </summary>
        public DelegateCommand LoadSettingCommand
        {
            get
            {
                if (_loadSettingsCommand == null)
                {
                    _loadSettingsCommand = new DelegateCommand(LoadSettingsHandler);
                }
                return _loadSettingsCommand;
            }
        }

        /// <summary>
        /// Обработчик для комнды "Загрузить настройки"
        /// </summary>
        private void LoadSettingsHandler()
        {
            // Настройки для Load File Dialog
            var dlg = new OpenFileDialog
                          {
                              Filter = _mask
                          };
            if (dlg.ShowDialog() == false)
            {
                return;
            }

            // Открываем поток, читаем
            using (var fileStream = new FileStream(dlg.FileName, FileMode.Open, FileAccess.Read))
            using (var reader = System.Xml.XmlReader.Create(fileStream))
            using (var dictionaryReader = System.Xml.XmlDictionaryReader.CreateDictionaryReader(reader))
            {
                // Создаём десериализатор
                var serializer = new DataContractSerializer(typeof(FilterTreeNode));
                // Резолвер
                var resolver = new PhHistoryResolver();
                // Читаем
                DebugLog.DoDbgLog("MdbHistoryBrowser", _loadSettingsCommandProp, _beginProp, EVT_LOG_TYPE.DL_TEXT);
                try
                {
                    // Going through the property setter moves the StateChanged subscription to the
                    // loaded tree and raises the change notification.
                    RootTreeNode = (FilterTreeNode)serializer.ReadObject(dictionaryReader, true, resolver);
                    SelectedItem = RootTreeNode;
                    // If the file held a null root, the setter stores null and the getter then
                    // builds a fresh default root, so this check passes against that new root.
                    if (RootTreeNode != null)
                    {
                        // This returns the nodes of the loaded tree to their normal state so the
                        // command states match the new root.
                        RootTreeNode.UpdateParentState();
                    }
                }
                catch (Exception ex)
                {
                    // Произошли ошибки при десериализации
                    string msg = ExceptionToStringExpander.GetExpandedException(ex);
                    string s = string.Format("{0}: Can not load settings. Exception: {1}", "MdbHistoryBrowser", msg);
                    DebugLog.DoDbgLog("MdbHistoryBrowser", _loadSettingsCommandProp, s, EVT_LOG_TYPE.DL_ERROR);
                }
                finally
                {
                    DebugLog.DoDbgLog("MdbHistoryBrowser", _loadSettingsCommandProp, _endProp, EVT_LOG_TYPE.DL_TEXT);
                }
            }
        }
        #endregion // Public properties

        #region Public methods

        /// <summary>
        /// Закрывает окно.
        /// Освобождает провайдер и коллекцию элементов
        /// </summary>
        /// <param name="DialogResult">Возвращаемое значение для установки в представлении</param>
        public override void CloseWindow(bool DialogResult)
        {
            // Закрываем провайдер
            if (_provider != null)
            {
                // The provider is disposed but the field is kept, so ProviderIsDefined still
                // returns true after the window closes.
                _provider.Dispose();
            }
            // Закрываем коллекцию элементов
            if (_items != null)
            {
                _items.Dispose();
                // Unsubscribes after disposal; calling it when the handler was already removed is
                // harmless, because removing a delegate that is not attached does nothing.
                ItemsSortedHandler(null, EventArgs.Empty);
            }

            // Сбрасываем ссылку на представление
            MainWindowView = null;

            base.CloseWindow(DialogResult);
        }
        #endregion
    }
}
