using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Solrovan;
using Solrovan.Events;
using Solrovan.Plugins;
using Solrovan.Sys;
using Solrovan.Unisex;
using MatrixTypes;
using RouterManualControl.CmnSettings;
using RouterManualControl.CommonForms;
using RouterManualControl.Controls;
using RouterManualControl.CustomForms;
using RouterManualControl.MatrixLayout;
using RouterManualControl.Properties;

namespace RouterManualControl
{
    /// <summary>
    /// RouterManualControlPlugin - плагин для ручного управления коммутацией матрицы
    /// </summary>
    [DependsFrom(typeof(RouterMatrixManager))]
    public partial class RouterManualControlPlugin : UserControl, IBasePlugin, IWindowPlugin, IWindow, IConfigMember, IConfigPart
    {
        /// <summary>
        /// Pending output-to-input changes, one entry per output pin id. The Apply button is
        /// enabled only while this list is non-empty.
        /// </summary>
        private List<MatrixMixArgs> CommutationArgs = new List<MatrixMixArgs>();
        /// <summary>
        /// Snapshot of the entries last sent by the Apply button. It is kept until the next
        /// configuration reply, so their pending markers can be cleared once the matrix reports its
        /// new state.
        /// </summary>
        private List<MatrixMixArgs> MixArgsItems = new List<MatrixMixArgs>();
        /// <summary>
        /// A fresh id per panel instance for the reset marker pin. UpdateCommitationPin recognises
        /// a reset by the FakeMatrixPin type, not by this id, so the value only has to differ from
        /// real pin ids.
        /// </summary>
        private string FakeMatrixPinId = Guid.NewGuid().ToString();
        /// <summary>
        /// Matrix callbacks only enqueue states here. The queued handlers run from CheckQueueState
        /// on the UI timer tick, so grid and list updates happen on the UI thread in queue order
        /// rather than inside the matrix callbacks.
        /// </summary>
        private MatrixStateQueue StateQueue = new MatrixStateQueue();
        private IPluginSite PluginSite;
        private ActiveMatrixStatusViewChanger MatrixStatusView;
        private ActiveMatrixType ConnectedMatrixType;
        /// <summary>
        /// The three ids below are the keys under which the splitter, status bar and UI settings
        /// are stored in OtherCustomLayout. Renaming one means previously saved values are no
        /// longer found.
        /// </summary>
        private string SplitterLayoutId = "TableSplitter";
        private string StatusBarLayoutId = "StatusBar";
        private string MatrixUISettingsId = "MatrixUI";
        private BindingListInvoked<MatrixPinItemView> MatrixOutputPinItemViewList;
        private BindingListInvoked<MatrixPinItemView> MatrixInputPinItemViewList;
        private MatrixUISettings UISettings;
        private LayoutSettingsManager LeftTableLayout;
        private LayoutSettingsManager RightTableLayout;
        private LayoutSettingsManager OtherCustomLayout;
        /// <summary>
        /// The layout filter in force. Null means no filter: every pin is shown, sorted by name.
        /// </summary>
        IMatrixLayoutItem SelectedMatrixLayoutItem;

        #region Работа с видом (элементами)
        /// <summary>
        /// Конструктор класса
        /// </summary>
        public RouterManualControlPlugin()
        {
            InitializeComponent();

            MatrixGridViewLeft.AutoGenerateColumns = false;
            // The list is given the grid as its synchronising target, so changes to the list reach
            // the grid through that target.
            MatrixInputPinItemViewList = new BindingListInvoked<MatrixPinItemView>(MatrixGridViewLeft as ISynchronizeInvoke);
            MatrixGridViewLeft.DataSource = MatrixInputPinItemViewList;

            MatrixGridViewRight.AutoGenerateColumns = false;
            MatrixOutputPinItemViewList = new BindingListInvoked<MatrixPinItemView>(MatrixGridViewRight as ISynchronizeInvoke);
            MatrixGridViewRight.DataSource = MatrixOutputPinItemViewList;

            MatrixStatusView = new ActiveMatrixStatusViewChanger(this);

            // All five state handlers are wired in the constructor, before SetSite can enqueue the
            // first state. Nothing is processed until the timer first ticks.
            StateQueue.OnMatrixStateConnectedEvent += OnMatrixStateConnectedEvent;
            StateQueue.OnMatrixStateDisconnectedEvent += OnMatrixStateDisconnectedEvent;
            StateQueue.OnMatrixStateConfigLoadedEvent += OnMatrixStateConfigLoadedEvent;
            StateQueue.OnMatrixPflItemsLoadedEvent += OnMatrixPflItemsLoadedEvent;
            StateQueue.OnMatrixLayoutItemsLoadedEvent += OnMatrixLayoutItemsLoadedEvent;
        }

        /// <summary>
        /// Установка методов и доступа к плагином по интерфейсам
        /// </summary>
        /// <param name="environment">Ссылка на интерфейс IPluginSite</param>
        public void SetSite(IPluginSite environment)
        {
            PluginSite = environment;
            DebugLog.Register("RouterManualControlPlugin", "Router manual control", true);

            // Subscribe before reading ActiveMatrixControl. A matrix that becomes active after the
            // check is then still reported through OnChangeActiveMatrix.
            RouterMatrixManager.MatrixManager.OnChangeActiveMatrix += OnChangeActiveMatrix;
            RouterMatrixManager.MatrixManager.OnMatrixConfigReply += OnMatrixConfigReply;

            // A matrix that is already active raises no change event for this panel, so the
            // connected state is queued by hand.
            if (RouterMatrixManager.MatrixManager.ActiveMatrixControl != null)
            {
                ConnectedMatrixType = RouterMatrixManager.MatrixManager.ActiveMatrixControl.Settings.ActiveMatrixType;
                StateQueue.AddStateToQueue(MatrixQueueState.Connected);
            }

            // This must run after PluginSite is assigned, because the layout keys are built from
            // PluginSite.UniqueId.
            LoadSettings();
        }

        /// <summary>
        /// Деинициализация плагина
        /// </summary>
        public void Shutdown()
        {
            RouterMatrixManager.MatrixManager.OnMatrixConfigReply -= OnMatrixConfigReply;
            RouterMatrixManager.MatrixManager.OnChangeActiveMatrix -= OnChangeActiveMatrix;

            PluginSite = null;
        }

        /// <summary>
        /// Функция #0 IWindowPlugin
        /// Обеспечивает иерархию окон: устанавливает исходного родителя для плагина с пользовательским интерфейсом.
        /// Исходный вызов происходит при старте программы, позднее "родители" могут меняться сколько угодно.
        /// В простых случаях, когда плагин отображает изображение на всей площади родительского окна,
        /// а "детей" на нем не размещается, достаточно просто сохранить хэндл родителя и вернуть "true".
        /// В более сложных случаях, когда требуется привязка "детей", окно плагина помечается как
        /// окно нового класса и устанавливается родитель с помощью WindowRelator.SetParent(this, hParent) и
        /// возвращается true. Привязка "детей" должна осуществляться в обработчиках WindowCreated().
        /// Если "родитель" не принадлежит окну текущего плагина (не создан им), то функция обязательно
        /// должна возвращать false.
        /// </summary>
        /// <param name="parent_window">Родительское окно</param>
        /// <returns>В случае некорректно заданных параметров
        /// возвращает false, при нормальном завершении - true.</returns>
        public bool CreateChildWnd(object parent_window)
        {
            // Any failure while setting culture or parent is logged and reported as false. The
            // host then treats the window as not created.
            try
            {
                Culture.SetCulture(Configuration.GetCurrentCulture());

                WindowRelator.SetParent(this, parent_window);
            }
            catch (Exception exception)
            {
                SendException("Component initialization error", exception);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Функция #1 IWindowPlugin
        /// Изменяет размер окна и положение окна относительно родительского.
        /// Координаты и размеры задаются в пикселах приемника.
        /// </summary>
        /// <param name="x">Положение окна по горизонтали.</param>
        /// <param name="y">Положение окна по вертикали.</param>
        /// <param name="cx">Ширина окна.</param>
        /// <param name="cy">Высота окна.</param>
        public void SetWindowPosSize(int x, int y, int cx, int cy)
        {
            SetBounds(x, y, cx, cy);
        }

        /// <summary>
        /// Функция #2 IWindowPlugin
        /// Запрос плагину о возможности закрытия окна.
        /// Для окон Модуля - когда закрывается приложение и закрывать их необязательно.
        /// В этом случае Модуль ждет подтвержденния готовности и самостоятельно закрывает окно.
        /// Для дочерних (внутренних окон) UI - когда идет изменение раскладки и внутренние
        /// плагины должны соначала сохранить свое состояние.
        /// В этом случае Модуль ждет подтвержденния готовности и самостоятельно закрывает окно.
        /// </summary>
        /// <returns>возвращает true, если окно может быть закрыто, - в противном случае false</returns>
        public bool CanDestroyWindow()
        {
            return true;
        }

        /// <summary>
        /// Функция #3 IWindowPlugin
        /// Очищает память, занимаемую плагином,
        /// освобождает ресурсы окна и удаляет это окно из памяти
        /// </summary>
        public void DestroyWindow()
        {
            // Сохраним настройки
            SaveSettings();

            Dispose();
        }

        /// <summary>
        /// Функция #7 IConfigMember
        /// Отправляет содержимое файла конфигурации модулям
        /// IConfigMembers приложения Router. Вызывается в случае
        /// возникновении таких событий, как запуск программы,
        /// сохранение конфигурации (<Save.../> в файле Конфигурации).
        /// </summary>
        /// <param name="strings">Строка из файла конфигурации</param>
        /// <returns>Возвращает false, если требуется выйти из дальнейшего процесса записи.
        /// Следует обратиться к соответствующему разделу API</returns>
        public bool ProcessConfig(string[] strings)
        {
            return true;
        }

        /// <summary>
        /// Функция #8 IConfigMember
        /// Определяет конец этапа обработки строк конфигурации 
        /// (т.е. всех строк конфигурации) на конкретном модуле.
        /// Далее будет обработана другая ветвь конфигурации,
        /// т.е. такими методами как ProcessConfig член Модуля конфигурации не будет затронут.
        /// </summary>
        public void ConfigFinished()
        {
        }
        #endregion Работа с видом (элементами)

        #region Загрузка/сохранение настроек плагина
        /// <summary>
        /// Загрузка настроек для UI
        /// </summary>
        private void LoadSettings()
        {
            // The keys carry the site's UniqueId, so several instances of this panel keep separate
            // grid and splitter layouts.
            LeftTableLayout = new LayoutSettingsManager($"MatrixLeftTableScheme_{PluginSite.UniqueId}");
            RightTableLayout = new LayoutSettingsManager($"MatrixRightTableScheme_{PluginSite.UniqueId}");
            OtherCustomLayout = new LayoutSettingsManager($"OtherCustomLayout_{PluginSite.UniqueId}");

            LeftTableLayout.LoadSettings(PluginSite as IPluginSitePersist);
            RightTableLayout.LoadSettings(PluginSite as IPluginSitePersist);
            OtherCustomLayout.LoadSettings(PluginSite as IPluginSitePersist);

            DataGridViewHelper.LoadSettings(LeftTableLayout, MatrixGridViewLeft);
            DataGridViewHelper.LoadSettings(RightTableLayout, MatrixGridViewRight);

            // Both a missing entry and an entry of another settings type leave the designer
            // default in place.
            ILayoutSettings splitterSettings = OtherCustomLayout.GetSettings(SplitterLayoutId, CommutationMatrixSplitContainer.Name);
            if (splitterSettings != null && splitterSettings is SplitterSettings)
            {
                int distance = (splitterSettings as SplitterSettings).SplitterDistance;
                // A stored distance is applied only when it is strictly inside the current bounds.
                // For example, with Panel1MinSize 25, Width 800 and Panel2MinSize 25, only values
                // from 26 to 774 are taken; any other value keeps the default, because the
                // container rejects such distances.
                if (CommutationMatrixSplitContainer.Panel1MinSize < distance &&
                    distance < CommutationMatrixSplitContainer.Width - CommutationMatrixSplitContainer.Panel2MinSize)
                {
                    CommutationMatrixSplitContainer.SplitterDistance = distance;
                }
            }

            ILayoutSettings statusBarSettings = OtherCustomLayout.GetSettings(StatusBarLayoutId, StatusBarStrip.Name);
            if (statusBarSettings != null && statusBarSettings is StatusbarSettings)
            {
                StatusBarStrip.Visible = (statusBarSettings as StatusbarSettings).Visible;
                StatusBarToolStripMenuItem.Checked = StatusBarStrip.Visible;
            }

            // UISettings is null when nothing was saved. ApplyUISettings then leaves the designer
            // panel order, and SaveSettings skips the entry.
            UISettings = OtherCustomLayout.GetSettings(MatrixUISettingsId, MatrixUISettingsId) as MatrixUISettings;

            ApplyUISettings();
        }

        /// <summary>
        /// Сохранение настроек для UI
        /// </summary>
        private void SaveSettings()
        {
            // Cleared first so that the stored set holds only the entries added below, and no
            // stale keys remain.
            OtherCustomLayout.ClearAll();

            OtherCustomLayout.AddSettings(SplitterLayoutId, new SplitterSettings(CommutationMatrixSplitContainer.Name, CommutationMatrixSplitContainer.SplitterDistance));
            OtherCustomLayout.AddSettings(StatusBarLayoutId, new StatusbarSettings(StatusBarStrip.Name, StatusBarStrip.Visible));

            if (UISettings != null)
            {
                OtherCustomLayout.AddSettings(MatrixUISettingsId, UISettings);
            }

            // The grid layouts are rebuilt the same way: emptied, filled from the live grids, then
            // written through the site.
            LeftTableLayout.ClearAll();
            RightTableLayout.ClearAll();

            DataGridViewHelper.SaveSettings(LeftTableLayout, MatrixGridViewLeft);
            DataGridViewHelper.SaveSettings(RightTableLayout, MatrixGridViewRight);

            LeftTableLayout.SaveSettings(PluginSite as IPluginSitePersist);
            RightTableLayout.SaveSettings(PluginSite as IPluginSitePersist);
            OtherCustomLayout.SaveSettings(PluginSite as IPluginSitePersist);
        }
        #endregion Загрузка/сохранение настроек плагина

        #region Обработка событий моста и панели управления
        /// <summary>
        /// Отправляет сообщения об исключениях 
        /// </summary>
        /// <param name="message">Заголовок/продстрока ошибки</param>
        /// <param name="exception">Ошибка</param>
        private void SendException(string message, Exception exception)
        {
            // The message is used as the start of the format string, so a brace inside it would
            // break the formatting.
            DebugLog.DoDbgLog("RouterManualControlPlugin", "MSG", string.Format(message + ": {0}\n{1}", exception.Message, exception.StackTrace), EVT_LOG_TYPE.DL_ERROR);
        }

        /// <summary>
        /// Устанавливает активную матрицу
        /// </summary>
        /// <param name="matrixType">Обрабатываемое событие</param>
        private void OnChangeActiveMatrix(ActiveMatrixType matrixType)
        {
            // None always queues a disconnect, even if the panel already shows none.
            if (matrixType == ActiveMatrixType.None)
            {
                ConnectedMatrixType = matrixType;
                StateQueue.AddStateToQueue(MatrixQueueState.Disconnected);
                return;
            }

            // A repeated event for the same matrix type is ignored, so the grids are not rebuilt.
            // A change of type queues a fresh connect.
            if (ConnectedMatrixType != matrixType)
            {
                ConnectedMatrixType = matrixType;
                StateQueue.AddStateToQueue(MatrixQueueState.Connected);
            }
        }
        #endregion Обработка событий моста и панели управления

        #region Коммутация
        /// <summary>
        /// Обновляет состояние доступности кнопки "Коммутировать"
        /// </summary>
        private void UpdateCommutationButtonState()
        {
            // The button state is derived only from the pending list. Every path that changes
            // CommutationArgs has to call this afterwards.
            CommutationButton.Enabled = CommutationArgs.Count > 0;
        }

        /// <summary>
        /// Обрабатывает событие прихода имен входов\выходов
        /// </summary>
        /// <param name="matrixCtrl">Матричный контроллер</param>
        /// <param name="matrixPinItems">Список входов\выходов</param>
        private void OnMatrixConfigReply(IMatrixControl matrixCtrl, List<MatrixPin> matrixPinItems)
        {
            StateQueue.AddStateToQueue(MatrixQueueState.ConfigLoaded);
        }

        /// <summary>
        /// Обрабатывает событие для списка входов\выходов
        /// </summary>
        /// <param name="item">Список входов\выходов</param>
        private void OnPflReplyValue(ICustomItem item)
        {
            // Both PFL callbacks map to the same state, which only repaints the grids.
            StateQueue.AddStateToQueue(MatrixQueueState.PflItemsLoaded);
        }

        /// <summary>
        /// Обрабатывает событие для списка входов\выходов
        /// </summary>
        /// <param name="entity">Список входов\выходов</param>
        private void OnPflReplyItemsLoaded(ICustomItemEntity entity)
        {
            StateQueue.AddStateToQueue(MatrixQueueState.PflItemsLoaded);
        }

        /// <summary>
        /// Обрабатывает событие для списка входов\выходов
        /// </summary>
        /// <param name="entity">Список входов\выходов</param>
        private void OnReplyLayoutItemsLoaded(ICustomItemEntity entity)
        {
            StateQueue.AddStateToQueue(MatrixQueueState.LayoutItemsLoaded);
        }

        /// <summary>
        /// Получение списка входов\выходов согласно выделенному шаблону
        /// </summary>
        /// <param name="pins">Список входов\выходов</param>
        /// <returns>Список входов\выходов</returns>
        private List<MatrixPin> GetFilteredPins(List<MatrixPin> pins)
        {
            // если фильтр не выделен, выводим все имеющиеся пины
            if (SelectedMatrixLayoutItem == null)
            {
                return pins;
            }

            // The result follows the order of the layout's VisiblePins, not the matrix order.
            // Hidden entries and ids the matrix no longer reports are left out, and a duplicated
            // id in the layout gives a duplicated row.
            List<MatrixPin> filteredPins = new List<MatrixPin>();
            foreach (VisibleMatrixPin pin in SelectedMatrixLayoutItem.VisiblePins)
            {
                if (!pin.Visible)
                {
                    continue;
                }

                MatrixPin availablePin = pins.Find(item => item.Id == pin.Id);
                if (availablePin == null)
                {
                    continue;
                }

                filteredPins.Add(availablePin);
            }

            return filteredPins;
        }

        /// <summary>
        /// Обновление итемов входов\выходов в соответствии с заданным фильтром
        /// </summary>
        /// <param name="updatedList">Список входов\выходов</param>
        /// <param name="pins">Список входов\выходов</param>
        private void UpdatePinItemsView(BindingListInvoked<MatrixPinItemView> updatedList, List<MatrixPin> pins)
        {
            // Updates the list in place instead of rebuilding it, so rows that did not change keep
            // their objects and pending markers.
            List<MatrixPin> filteredPins = GetFilteredPins(pins);
            foreach (MatrixPin pin in filteredPins)
            {
                MatrixPinItemView pinItemFound = updatedList.FirstOrDefault(x => pin.Id == x.Id);
                if (pinItemFound == null)
                {
                    updatedList.Add(new MatrixPinItemView(pin));
                    continue;
                }

                // When == holds between the new pin and the one already held, the row is left
                // alone and not redrawn.
                if (pin == pinItemFound.GetPin())
                {
                    continue;
                }

                int findIndex = updatedList.IndexOf(pinItemFound);
                // The new pin replaces the old one, and the cached output-name text is rebuilt
                // from it. ResetItem then redraws only that row.
                pinItemFound.UpdatePin(pin);
                if (findIndex != -1)
                {
                    updatedList.ResetItem(findIndex);
                }
            }

            // Далее удаляем лишние из списка
            List<MatrixPinItemView> forDeleting = new List<MatrixPinItemView>();
            for (int i = 0; i < updatedList.Count; i++)
            {
                MatrixPinItemView pinItem = updatedList[i];
                if (filteredPins.Exists(item => item.Id == pinItem.Id))
                {
                    continue;
                }

                forDeleting.Add(pinItem);
            }

            foreach (var item in forDeleting)
            {
                updatedList.Remove(item);
            }

            // Rows are sorted by name only without a filter. With a filter they keep the layout's
            // order.
            if (SelectedMatrixLayoutItem == null)
            {
                updatedList.Sort(x => x.UserName);
            }
        }

        /// <summary>
        /// Очищает коммутацию для выходов из всех пинов из списка
        /// </summary>
        /// <param name="filterPins">Список входов\выходов</param>
        private void ClearCommutationForPins(List<VisibleMatrixPin> filterPins)
        {
            // Clears the pending marker and pending entry for every output that is not a visible
            // pin in the given layout. Outputs that are still visible keep their pending choice.
            foreach (MatrixPinItemView itemView in MatrixOutputPinItemViewList)
            {
                if (itemView.CommunicateMatrixPin == null)
                {
                    continue;
                }

                MatrixPin outpPin = itemView.GetPin();
                if (outpPin == null)
                {
                    continue;
                }

                if (filterPins.Exists(item => item.Id == outpPin.Id && item.Visible == true))
                {
                    continue;
                }

                itemView.CommunicateMatrixPin = null;
                CommutationArgs.RemoveAll(item => item.ContainsPin(outpPin.Id, InputType.Output));
            }

            UpdateCommutationButtonState();
        }

        /// <summary>
        /// Проверяет коммутацию
        /// </summary>
        /// <param name="pins">Список входов\выходов</param>
        /// <param name="inpType">Тип пина</param>
        private void CheckCommutationMap(List<MatrixPin> pins, InputType inpType)
        {
            List<string> removeItems = new List<string>();
            foreach (MatrixMixArgs item in CommutationArgs)
            {
                string inpId = item.InputPin != null ? item.InputPin.Id : "";
                string outpId = item.OutputPin != null ? item.OutputPin.Id : "";
                // An entry with a null pin on the checked side gets an empty id, so it finds no
                // pin and is removed.
                string id = inpType == InputType.Output ? outpId : inpId;

                MatrixPin pin = pins.Find(candidate => candidate.InputType == inpType && candidate.Id == id);
                bool needReset = pin != null;
                if (needReset)
                {
                    needReset = (pin.DefCapsFlags & PinCaps.capsUsedAsCuePin) != PinCaps.capsUsedAsCuePin;
                }

                if (!needReset)
                {
                    removeItems.Add(item.OutputPin.Id);
                    continue;
                }
            }

            foreach (string key in removeItems)
            {
                CommutationArgs.RemoveAll(item =>
                {
                    bool contains = item.OutputPin.Id == key;
                    if (contains)
                    {
                        ResetCommutationPin(item);
                    }

                    return contains;
                });
            }
        }

        /// <summary>
        /// Обновление коммутации для ресинхронизации состояний
        /// </summary>
        private void OnMatrixConnectRestoreCommunication()
        {
            foreach (MatrixMixArgs itemArg in MixArgsItems)
            {
                // Any pending entry whose output is one of the sent outputs is removed, including
                // one the user changed again after pressing Apply.
                CommutationArgs.RemoveAll(item => itemArg.ContainsPin(item.OutputPin.Id, InputType.Output));
                ResetCommutationPin(itemArg);
            }

            MixArgsItems.Clear();
        }

        /// <summary>
        /// Сбрасывает коммутацию
        /// </summary>
        private void ResetCommutationMap()
        {
            CommutationArgs.Clear();
        }

        /// <summary>
        /// Сбрасывает состояние пинов для коммутации
        /// </summary>
        /// <param name="itemArg">Коммутации входа\выхода</param>
        private void ResetCommutationPin(MatrixMixArgs itemArg)
        {
            // Rows are matched by output id. An output that is no longer listed, or has no marker,
            // is skipped without a redraw.
            MatrixPinItemView findPinItemView = MatrixOutputPinItemViewList.FirstOrDefault(x => itemArg.OutputPinId == x.Id);
            if (findPinItemView == null)
            {
                return;
            }

            if (findPinItemView.CommunicateMatrixPin == null)
            {
                return;
            }

            findPinItemView.CommunicateMatrixPin = null;
            int findIndex = MatrixOutputPinItemViewList.IndexOf(findPinItemView);
            if (findIndex != -1)
            {
                MatrixOutputPinItemViewList.ResetItem(findIndex);
            }
        }
        #endregion Коммутация

        #region Обработка события ТУ матричным контроллером
        /// <summary>
        /// Координатор события нажатия мыши для левой коммутационной таблицы
        /// </summary>
        /// <param name="sender">Табличный контрол</param>
        /// <param name="e">Событие нажатия мыши</param>
        private void OnLeftGridMouseDown(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo ht = MatrixGridViewLeft.HitTest(e.X, e.Y);
            // A press on empty space or a header only clears the selection. The context menu is
            // not prepared, so it keeps its last state.
            if (ht.Type == DataGridViewHitTestType.None || ht.Type == DataGridViewHitTestType.ColumnHeader || ht.Type == DataGridViewHitTestType.TopLeftHeader)
            {
                MatrixGridViewLeft.ClearSelection();

                return;
            }

            MatrixGridViewLeft.ClearSelection();

            DataGridViewHelper.SelectRow(MatrixGridViewLeft, ht.RowIndex);

            PrepareContextMenuForLeftGrid(ht.RowIndex);
        }

        /// <summary>
        /// Установка пина коммутации
        /// </summary>
        /// <param name="pinView">Итем выхода</param>
        /// <param name="needPin">Нужный пин для коммутации</param>
        private void UpdateCommitationPin(MatrixPinItemView pinView, MatrixPin needPin)
        {
            MatrixPin outpPin = pinView.GetPin();
            // Outputs that are unavailable or already assigned never take a pending change. This
            // also covers drops, which are not checked again on drop.
            if (pinView.IsPinDisabled())
            {
                return;
            }

            // Null means "forget the pending change" and removes the entry. A FakeMatrixPin means
            // "send a reset" and is kept as a Reset entry with no input.
            if (needPin == null)
            {
                pinView.CommunicateMatrixPin = null;
                CommutationArgs.RemoveAll(item => item.ContainsPin(outpPin.Id, InputType.Output));

                return;
            }

            bool resetCommutation = needPin is FakeMatrixPin;
            // At most one entry per output: a second choice for the same output overwrites the
            // first one in place.
            MatrixMixArgs itemArg = CommutationArgs.Find(item => item.ContainsPin(outpPin.Id, InputType.Output));
            if (itemArg == null)
            {
                itemArg = new MatrixMixArgs();
                itemArg.OutputPin = outpPin;
                // For a reset the view still stores the fake pin, so the output column shows its
                // text, while the request itself carries no input.
                itemArg.InputPin = resetCommutation ? null : needPin;
                itemArg.Action = resetCommutation ? MixAction.DelConn : MixAction.SetConn;

                pinView.CommunicateMatrixPin = needPin;

                CommutationArgs.Add(itemArg);

                return;
            }

            itemArg.Action = resetCommutation ? MixAction.DelConn : MixAction.SetConn;
            itemArg.InputPin = resetCommutation ? null : needPin;

            pinView.CommunicateMatrixPin = needPin;
        }
        #endregion Обработка события ТУ матричным контроллером

        #region Обработка запросов с клиета
        /// <summary>
        /// Получает выбранный пин входа матрицы из списка входов
        /// </summary>
        /// <returns>Выбранный пин</returns>
        private MatrixPin GetSelectedInputPin()
        {
            MatrixPin matrixPin = null;
            // The left grid does not allow multi-select, so the first selected row is the only
            // one.
            if (MatrixGridViewLeft.SelectedRows.Count == 0)
            {
                return matrixPin;
            }

            int rowIndex = MatrixGridViewLeft.SelectedRows[0].Index;
            if (MatrixInputPinItemViewList.Count <= rowIndex || rowIndex < 0)
            {
                return matrixPin;
            }

            MatrixPinItemView pinView = MatrixInputPinItemViewList[rowIndex];
            matrixPin = pinView.GetPin();

            return matrixPin;
        }

        /// <summary>
        /// Установка/сброс пин в состояние предпрослушки из контекстного меню
        /// </summary>
        /// <param name="gridView">Таблица, в которой поступил клик</param>
        /// <param name="pinItemsView">Список итемов пинов</param>
        private void SetPfl(DataGridView gridView, BindingListInvoked<MatrixPinItemView> pinItemsView)
        {
            if (gridView.SelectedRows.Count == 0)
            {
                return;
            }

            int rowIndex = gridView.SelectedRows[0].Index;
            if (pinItemsView.Count <= rowIndex || rowIndex < 0)
            {
                return;
            }

            IMatrixControl matrix = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            if (matrix == null)
            {
                return;
            }

            // Without a destination pin for prelisten, the operator is warned and nothing is sent.
            MatrixPin curPflPin = RouterMatrixManager.SettingsManager.Settings.CurrentPfl.DstPin;
            if (curPflPin == null || (curPflPin != null && string.IsNullOrEmpty(curPflPin.Id)))
            {
                MessageBox.Show(Resources.PreListenNotSelected, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            MatrixPinItemView pinItemView = pinItemsView[rowIndex];
            // This toggles: an inactive pin is routed to the prelisten destination. An active one
            // is replaced by an empty MatrixPin, which clears prelisten.
            if (!pinItemView.IsActivePfl())
            {
                PflHelper.SetPfl(matrix, RouterMatrixManager.SettingsManager.Settings.CurrentPfl.DstPin, pinItemView.GetPin());
                return;
            }

            PflHelper.SetPfl(matrix, RouterMatrixManager.SettingsManager.Settings.CurrentPfl.DstPin, new MatrixPin());
        }

        /// <summary>
        /// Контроллер прихода событий на запрос
        /// </summary>
        /// <param name="pins">Список входов\выходов</param>
        private void CheckPflChange(List<MatrixPin> pins)
        {
            MatrixPin curPflPin = RouterMatrixManager.SettingsManager.Settings.CurrentPfl.DstPin;
            if (curPflPin == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(curPflPin.Id))
            {
                return;
            }

            MatrixPin pin = pins.FirstOrDefault(x => x.Id == curPflPin.Id
                && (x.DefCapsFlags & PinCaps.capsUsedAsCuePin) == PinCaps.capsUsedAsCuePin);
            if (pin != null)
            {
                return;
            }

            PflHelper.ResetActivePfl(RouterMatrixManager.MatrixManager.ActiveMatrixControl);
            RouterMatrixManager.SettingsManager.Settings.CurrentPfl.DstPin = new MatrixPin();
        }

        /// <summary>
        /// Значения для типа фильтрации пино (входы\выходы) выбраны
        /// </summary>
        private void SetSelectedFilter()
        {
            IMatrixControl matrix = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            if (matrix == null)
            {
                return;
            }

            List<MatrixPin> matrixPin = matrix.GetMatrixConfig();
            List<MatrixPin> forOutPins = matrixPin.FindAll(pin => pin.InputType == InputType.Output);
            List<MatrixPin> forInpPins = matrixPin.FindAll(pin => pin.InputType == InputType.Input);

            // Pending changes for outputs that the old layout showed but the matrix config does
            // not keep visible are dropped before the lists are rebuilt.
            if (SelectedMatrixLayoutItem != null)
            {
                ClearCommutationForPins(SelectedMatrixLayoutItem.VisiblePins);
            }

            // The selection and the scroll position are read before the lists are cleared, because
            // Clear resets both. Row 0 is used when nothing is selected.
            int inpRow = MatrixGridViewLeft.SelectedRows.Count > 0 ? MatrixGridViewLeft.SelectedRows[0].Index : 0;
            int outRow = MatrixGridViewRight.SelectedRows.Count > 0 ? MatrixGridViewRight.SelectedRows[0].Index : 0;
            int inpFirstVisible = DataGridViewHelper.GetFirstVisibleGridRow(MatrixGridViewLeft);
            int outFirstVisible = DataGridViewHelper.GetFirstVisibleGridRow(MatrixGridViewRight);

            // The lists are cleared so that rows come back in the new filter's order. This also
            // drops every row's pending marker, while CommutationArgs keeps its entries.
            MatrixOutputPinItemViewList.Clear();
            MatrixInputPinItemViewList.Clear();

            UpdatePinItemsView(MatrixOutputPinItemViewList, forOutPins);
            UpdatePinItemsView(MatrixInputPinItemViewList, forInpPins);

            DataGridViewHelper.SetStartVisibleGridRow(MatrixGridViewLeft, inpFirstVisible);
            DataGridViewHelper.SetStartVisibleGridRow(MatrixGridViewRight, outFirstVisible);

            DataGridViewHelper.SelectRow(MatrixGridViewLeft, inpRow);
            DataGridViewHelper.SelectRow(MatrixGridViewRight, outRow);
        }

        /// <summary>
        /// Установка/сброс блокировки кнопки
        /// </summary>
        /// <param name="gridView">Таблица, в которой поступил клик</param>
        /// <param name="pinItemsView">Список итемов пинов</param>
        private void SetPinProtected(DataGridView gridView, BindingListInvoked<MatrixPinItemView> pinItemsView)
        {
            if (gridView.SelectedRows.Count == 0)
            {
                return;
            }

            int rowIndex = gridView.SelectedRows[0].Index;
            if (pinItemsView.Count <= rowIndex || rowIndex < 0)
            {
                return;
            }

            IMatrixControl matrix = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            if (matrix == null)
            {
                return;
            }

            MatrixPinItemView pinItemView = pinItemsView[rowIndex];
            MatrixPin matrixPin = pinItemView.GetPin();
            if (matrixPin == null)
            {
                return;
            }

            // Protection cannot be changed on an unavailable pin. The operator is told, and no
            // request is sent.
            if ((matrixPin.DefCapsFlags & PinCaps.capsNoConnDiscControl) == PinCaps.capsNoConnDiscControl)
            {
                MessageBox.Show(string.Format(Resources.BlockingUnavailable, matrixPin.UserName), Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (DialogResult.Cancel == MessageBox.Show(
                string.Format(matrixPin.PinProtected ? Resources.ResetBlocking : Resources.SetBlocking, matrixPin.UserName),
                Resources.QuestionStr, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
            {
                return;
            }

            List<MatrixStateArgs> stateItems = new List<MatrixStateArgs>();
            MatrixStateArgs stateArg = new MatrixStateArgs();
            stateArg.MatrixPin = matrixPin;
            // This toggles the current protection: the bits switch it on or off.
            stateArg.ActionBits = matrixPin.PinProtected ?
                StateActionBits.actProtectOff : StateActionBits.actProtectOn;
            stateItems.Add(stateArg);

            matrix.SetPinState(stateItems);
        }
        #endregion Обработка запросов с клиета

        #region Обработчики нажатий кнопок
        /// <summary>
        /// Применяет коммутацию через матрицу
        /// </summary>
        /// <param name="sender">Нажатая кнопка</param>
        /// <param name="e">Событие нажатия кнопки</param>
        private void CommutationButton_Click(object sender, EventArgs e)
        {
            // The button can be clicked while it is stale, so an empty list is checked again here.
            if (CommutationArgs.Count == 0)
            {
                return;
            }

            if (!CheckActiveMatrix())
            {
                return;
            }

            IMatrixControl matrix = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            // The protection checker may refuse the whole batch. In that case nothing is sent, and
            // the pending list stays as it is.
            if (!ProtectedPinChecker.CheckProtectedPinInCommutation(matrix, CommutationArgs))
            {
                return;
            }

            // The pending list is not cleared here. It is cleared when the next configuration
            // reply arrives, and MixArgsItems records what was sent so those rows can be unmarked
            // then.
            MixArgsItems.Clear();
            MixArgsItems.AddRange(CommutationArgs);
            RouterMatrixManager.MatrixManager.ActiveMatrixControl.SetConnectRequest(MixArgsItems);
        }

        /// <summary>
        /// Обрабатывает нажатие кнопки "Предустановки"
        /// </summary>
        /// <param name="sender">Нажатая кнопка</param>
        /// <param name="e">Событие нажатия кнопки</param>
        private void SelectPresetToolStripButton_Click(object sender, EventArgs e)
        {
            if (!CheckActiveMatrix())
            {
                return;
            }

            IMatrixControl matrix = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            SelectValueForm selectValueForm = new SelectValueForm(matrix.PresetManager.Items.Collections());
            selectValueForm.ValuesName = Resources.PresetsList;
            if (DialogResult.Cancel == selectValueForm.ShowDialog(this))
            {
                return;
            }

            // A cast, not "as": an item of another type in the list would throw here instead of
            // giving null.
            PresetItem settingsItem = (PresetItem)selectValueForm.SelectedObject;
            if (settingsItem == null)
            {
                return;
            }

            if (!ProtectedPinChecker.CheckProtectedPinInPreset(matrix, settingsItem))
            {
                return;
            }

            // The state is set to Executing before the manager runs the item.
            settingsItem.State = ItemState.Executing;
            matrix.PresetManager.ExecuteItem(settingsItem);
        }

        /// <summary>
        /// Обрабатывает нажатие кнопки "Макросы"
        /// </summary>
        /// <param name="sender">Нажатая кнопка</param>
        /// <param name="e">Событие нажатия кнопки</param>
        private void SetMacrosToolStripButton_Click(object sender, EventArgs e)
        {
            if (!CheckActiveMatrix())
            {
                return;
            }

            IMatrixControl matrix = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            SelectValueForm selectValueForm = new SelectValueForm(matrix.MacrosManager.Items.Collections());
            selectValueForm.ValuesName = Resources.MacrosList;
            if (DialogResult.Cancel == selectValueForm.ShowDialog(this))
            {
                return;
            }

            MacrosItem macrosItem = (MacrosItem)selectValueForm.SelectedObject;
            if (macrosItem == null)
            {
                return;
            }

            if (!ProtectedPinChecker.CheckProtectedPinInMacros(matrix, macrosItem))
            {
                return;
            }

            macrosItem.State = ItemState.Executing;
            matrix.MacrosManager.ExecuteItem(macrosItem);
        }

        /// <summary>
        /// Обрабатывает нажатие пункта меню "Предустановки"
        /// </summary>
        /// <param name="sender">Нажатая кнопка</param>
        /// <param name="e">Событие нажатия кнопки</param>
        private void PresetsMenuItem_Click(object sender, EventArgs e)
        {
            if (!CheckActiveMatrix())
            {
                return;
            }

            PresetSettings presetSettings = new PresetSettings(this, RouterMatrixManager.MatrixManager.ActiveMatrixControl);
            presetSettings.ShowDialog(this);
        }

        /// <summary>
        /// Обрабатывает нажатие пункта меню "Макросы"
        /// </summary>
        /// <param name="sender">Нажатая кнопка</param>
        /// <param name="e">Событие нажатия кнопки</param>
        private void MasrosesMenuItem_Click(object sender, EventArgs e)
        {
            if (!CheckActiveMatrix())
            {
                return;
            }

            IMatrixControl matrixControl = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            MacrosSettings macrosSettings = new MacrosSettings(this, matrixControl);
            macrosSettings.ShowDialog(this);
        }

        /// <summary>
        /// Проверка на наличие хотя бы одного контроллера
        /// </summary>
        /// <returns>Наличие активной матрицы</returns>
        private bool CheckActiveMatrix()
        {
            if (RouterMatrixManager.MatrixManager.ActiveMatrixControl == null)
            {
                MessageBox.Show(Resources.NoActiveMatrix, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Получение конфигурации матрицы
        /// </summary>
        /// <param name="matrix">Матричный контроллер</param>
        /// <returns>Конфигурация матрицы</returns>
        private IMatrixConfiguration GetMatrixConfiguration(IMatrixControl matrix)
        {
            IMatrixConfiguration config = null;
            if (matrix == null)
            {
                return config;
            }

            if (matrix.ConfigManager.Items.Count == 0)
            {
                return config;
            }

            config = matrix.ConfigManager.Items[0] as IMatrixConfiguration;

            return config;
        }

        /// <summary>
        /// Обрабатывает нажатие пункта меню "Конфигурация матрицы"
        /// </summary>
        /// <param name="sender">Объект-отправитель события</param>
        /// <param name="e">Параметры события</param>
        private void MatrixConfigutarionMenuItem_Click(object sender, EventArgs e)
        {
            if (!CheckActiveMatrix())
            {
                return;
            }

            IMatrixControl matrix = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            // Waits for the config manager's items. If the wait is cancelled, the editor is not
            // opened.
            AsyncRequestForm asyncRequestForm = new AsyncRequestForm(matrix.ConfigManager);
            if (DialogResult.Cancel == asyncRequestForm.ShowDialog(this))
            {
                return;
            }

            IMatrixConfiguration config = GetMatrixConfiguration(matrix);
            if (config == null)
            {
                return;
            }

            IValueContainer outValues = EventManager.CreateFentetorEvent();
            IValueContainer inValues = ((IPluginSitePersist)PluginSite).GetSettingsNode(SettingsScope.PluginShared);
            // The editor writes into outValues. Only when it returns true is the result loaded
            // into the configuration and saved.
            if (!MatrixConfigurator.Configurator.DoModalEdit(config.Node, outValues, inValues))
            {
                return;
            }

            config.Load(outValues);

            matrix.ConfigManager.TrySaveItem(config);
        }

        /// <summary>
        /// Обрабатывает нажатие пункта меню "Выбор рубок"
        /// </summary>
        /// <param name="sender">Объект-отправитель события</param>
        /// <param name="e">Параметры события</param>
        private void LayoutToolStripItem_Click(object sender, EventArgs e)
        {
            if (!CheckActiveMatrix())
            {
                return;
            }

            IMatrixControl matrixControl = RouterMatrixManager.MatrixManager.ActiveMatrixControl;

            // Layout items are loaded before the list dialog opens. If the load is cancelled, the
            // filter stays unchanged.
            var asyncRequestForm = new AsyncRequestForm(matrixControl.MatrixLayoutManager);
            if (DialogResult.Cancel == asyncRequestForm.ShowDialog(this))
            {
                return;
            }

            MatrixLayoutFilterList layoutFilterList = new MatrixLayoutFilterList(matrixControl);
            layoutFilterList.ShowDialog(this);

            // When both the old and the new selection are empty, nothing changes. In every other
            // case, even when the same layout is chosen again, all pending changes are dropped and
            // the grids are rebuilt.
            if (SelectedMatrixLayoutItem == null && layoutFilterList.SelectedLayoutItem == null)
            {
                return;
            }

            ResetCommutationMap();
            UpdateCommutationButtonState();
            SelectedMatrixLayoutItem = layoutFilterList.SelectedLayoutItem;
            SetSelectedFilter();
        }

        /// <summary>
        /// Обработчик события клика для UI-настроек
        /// </summary>
        /// <param name="sender">Объект-отправитель</param>
        /// <param name="e">Параметры события</param>
        private void UserInterfaceToolStripItem_Click(object sender, EventArgs e)
        {
            // Created on first use, so the choice is saved from then on even if nothing was stored
            // before.
            if (UISettings == null)
            {
                UISettings = new MatrixUISettings(MatrixUISettingsId);
            }

            RouterManualUISettings form = new RouterManualUISettings(UISettings);
            if (DialogResult.Cancel == form.ShowDialog(this))
            {
                return;
            }

            ApplyUISettings();
        }

        /// <summary>
        /// Обработчик события клика для StatusBar
        /// </summary>
        /// <param name="sender">Объект-отправитель</param>
        /// <param name="e">Параметры события</param>
        private void StatusBarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StatusBarStrip.Visible = !StatusBarStrip.Visible;
            StatusBarToolStripMenuItem.Checked = StatusBarStrip.Visible;
        }

        /// <summary>
        /// Применение настроек
        /// </summary>
        private void ApplyUISettings()
        {
            if (UISettings == null)
            {
                return;
            }

            // The panels are taken out of both halves before they are placed again. A control can
            // have only one parent, and this allows the panels to swap sides.
            CommutationMatrixSplitContainer.Panel1.Controls.Clear();
            CommutationMatrixSplitContainer.Panel2.Controls.Clear();

            Panel first = (UISettings.ViewDirection == MainPanelViewDirection.Direct) ? LeftPanel : RightPanel;
            Panel second = (UISettings.ViewDirection == MainPanelViewDirection.Direct) ? RightPanel : LeftPanel;

            CommutationMatrixSplitContainer.Panel1.Controls.Add(first);
            CommutationMatrixSplitContainer.Panel2.Controls.Add(second);
        }
        #endregion Обработчики нажатий кнопок

        #region Drag-Drop для коммутации
        /// <summary>
        /// Координатор события DragOver
        /// </summary>
        /// <param name="sender">Объект-отправитель события</param>
        /// <param name="e">Параметры события</param>
        private void OnRightGridDragOver(object sender, DragEventArgs e)
        {
            // Only MatrixPin payloads, which the input grid's drag provides, can be dropped.
            // Anything else is refused.
            MatrixPin matrixPin = e.Data.GetData(typeof(MatrixPin)) as MatrixPin;
            if (matrixPin == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // A source input that is offline or disabled is refused before the target row is
            // checked.
            if (matrixPin.OperationState != AudioPinOpState.stateOnline || matrixPin.PinDisabled)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            Point pt = new Point(e.X, e.Y);
            // Drag coordinates are screen coordinates and must be converted to the grid's client
            // coordinates before the hit test.
            Point cPt = MatrixGridViewRight.PointToClient(pt);
            DataGridView.HitTestInfo ht = MatrixGridViewRight.HitTest(cPt.X, cPt.Y);

            // Headers and empty space hit-test to a row of -1, which is refused here.
            if (MatrixOutputPinItemViewList.Count <= ht.RowIndex || ht.RowIndex < 0)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            MatrixPinItemView itemView = MatrixOutputPinItemViewList[ht.RowIndex];
            if (itemView.IsPinDisabled())
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            if (!itemView.IsPinOnline())
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            if (itemView.IsAudioPinStateDisabled())
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // Move is shown only for an available, online, enabled output. DragDrop does not
            // repeat these checks apart from the availability check inside UpdateCommitationPin.
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Коодинатор события DragDrop
        /// </summary>
        /// <param name="sender">Объект-отправитель события</param>
        /// <param name="e">Параметры события</param>
        private void OnRightGridDragDrop(object sender, DragEventArgs e)
        {
            MatrixPin matrixPin = e.Data.GetData(typeof(MatrixPin)) as MatrixPin;
            if (matrixPin == null)
            {
                return;
            }

            Point pt = new Point(e.X, e.Y);
            Point cPt = MatrixGridViewRight.PointToClient(pt);
            DataGridView.HitTestInfo ht = MatrixGridViewRight.HitTest(cPt.X, cPt.Y);
            if (MatrixOutputPinItemViewList.Count <= ht.RowIndex || ht.RowIndex < 0)
            {
                return;
            }

            MatrixPinItemView itemView = MatrixOutputPinItemViewList[ht.RowIndex];
            if (itemView == null)
            {
                return;
            }

            UpdateCommitationPin(itemView, matrixPin);
            // The row is redrawn even if UpdateCommitationPin ignored the drop.
            MatrixOutputPinItemViewList.ResetItem(ht.RowIndex);
            UpdateCommutationButtonState();
        }

        /// <summary>
        /// Координатор события MouseMove на таблице входов
        /// </summary>
        /// <param name="sender">Объект-отправитель</param>
        /// <param name="e">Параметры события</param>
        private void OnLeftGridMouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only while the left button is held over a row. The row is the one
            // selected by MouseDown.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            DataGridView.HitTestInfo ht = MatrixGridViewLeft.HitTest(e.X, e.Y);
            if (ht.Type == DataGridViewHitTestType.None || ht.Type == DataGridViewHitTestType.ColumnHeader
                || ht.Type == DataGridViewHitTestType.TopLeftHeader)
            {
                return;
            }

            if (MatrixGridViewLeft.SelectedRows.Count == 0)
            {
                MatrixGridViewLeft.AllowDrop = false;
                return;
            }

            MatrixGridViewLeft.AllowDrop = true;
            int rowIndex = MatrixGridViewLeft.SelectedRows[0].Index;
            if (MatrixInputPinItemViewList.Count <= rowIndex || rowIndex < 0)
            {
                return;
            }

            MatrixPinItemView itemView = MatrixInputPinItemViewList[rowIndex];
            if (itemView == null)
            {
                return;
            }

            // The result of Clone is dragged, not the instance held by the list row.
            MatrixGridViewLeft.DoDragDrop((itemView.GetPin()).Clone(), DragDropEffects.Move);
        }

        /// <summary>
        /// Координатор события DragEnter на таблице входов
        /// </summary>
        /// <param name="sender">Объект-отправитель</param>
        /// <param name="e">Параметры события</param>
        private void OnLeftGridDragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.AllowedEffect;
        }

        /// <summary>
        /// Координатор события DragOver на таблице входов
        /// </summary>
        /// <param name="sender">Объект-отправитель</param>
        /// <param name="e">Параметры события</param>
        private void OnLeftGridDragOver(object sender, DragEventArgs e)
        {
            // The input grid never accepts a drop, even though AllowDrop is set, so inputs cannot
            // be dropped onto inputs.
            e.Effect = DragDropEffects.None;
        }
        #endregion Drag-Drop для коммутации

        #region Контекстное меню
        /// <summary>
        /// Подготовка к показу контекстного меню для правой таблицы
        /// </summary>
        /// <param name="sender">Объект-отправитель события</param>
        /// <param name="e">Параметры события</param>
        private void OnRightGridMouseDown(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo ht = MatrixGridViewRight.HitTest(e.X, e.Y);
            // A right-click on an unselected row selects only that row. A right-click inside an
            // existing multi-selection keeps it, so menu actions apply to all selected rows.
            if (e.Button == MouseButtons.Right &&
                ht.RowIndex >= 0 &&
                MatrixGridViewRight.Rows.Count > ht.RowIndex &&
                !MatrixGridViewRight.Rows[ht.RowIndex].Selected)
            {
                MatrixGridViewRight.ClearSelection();
                DataGridViewHelper.SelectRow(MatrixGridViewRight, ht.RowIndex);
            }

            PrepareContextMenuForRightGrid(ht.RowIndex);
        }

        /// <summary>
        /// Подготовка к показу контекстного меню для правой таблицы
        /// </summary>
        /// <param name="rowIndex"></param>
        private void PrepareContextMenuForRightGrid(int rowIndex)
        {
            // Items start disabled or hidden, so each early return below leaves them in that safe
            // state.
            ClearSelectedInputMenuItem.Enabled = false;
            ResetCommutationMenuItem.Enabled = false;

            CommutateWithInputMenuItem.Visible = false;

            // Prelisten and protection act on one pin only, so they are enabled for a single
            // selected row.
            SetPflRightMenuItem.Enabled = MatrixGridViewRight.SelectedRows.Count == 1;
            SetPinProtectedRightMenuItem.Enabled = MatrixGridViewRight.SelectedRows.Count == 1;

            MatrixPin inputPin = GetSelectedInputPin();

            if (MatrixOutputPinItemViewList.Count <= rowIndex || rowIndex < 0)
            {
                return;
            }

            MatrixPinItemView itemView = MatrixOutputPinItemViewList[rowIndex];
            MatrixPin curPin = itemView.GetPin();
            if (curPin == null)
            {
                return;
            }

            SetPinProtectedRightMenuItem.Text = !curPin.PinProtected ? Resources.Apply_PinProtected : Resources.Reset_PinProtected;
            SetPflRightMenuItem.Text = !itemView.IsActivePfl() ? Resources.Apply_Prelisten : Resources.Reset_Prelisten;

            // For an unavailable or assigned output, only prelisten and protection stay active.
            // The commutation items stay off.
            if (itemView.IsPinDisabled())
            {
                return;
            }

            ClearSelectedInputMenuItem.Enabled = itemView.CommunicateMatrixPin != null;
            // Reset is offered only when the matrix reports an input connected to this output.
            ResetCommutationMenuItem.Enabled = itemView.GetInputPin() != null;

            CommutateWithInputMenuItem.Visible = inputPin != null;
            if (inputPin != null)
            {
                CommutateWithInputMenuItem.Text = string.Format(Resources.ConnectWithInput, inputPin.UserName);
            }
        }

        /// <summary>
        /// Обработчик события клика для сброса в контекстном меню
        /// </summary>
        /// <param name="sender">Объект-отправитель события</param>
        /// <param name="e">Параметры события</param>
        private void ResetCommutationMenuItem_Click(object sender, EventArgs e)
        {
            if (MatrixGridViewRight.SelectedRows.Count == 0)
            {
                return;
            }

            for (int i = 0; i < MatrixGridViewRight.SelectedRows.Count; i++)
            {
                int rowIndex = MatrixGridViewRight.SelectedRows[i].Index;
                if (MatrixOutputPinItemViewList.Count > rowIndex && rowIndex >= 0)
                {
                    MatrixPinItemView itemView = MatrixOutputPinItemViewList[rowIndex];
                    // Each row gets a new marker pin with the shared id. Its text is what the
                    // output column shows as the pending reset.
                    FakeMatrixPin pin = new FakeMatrixPin(FakeMatrixPinId, Resources.Reset);

                    UpdateCommitationPin(itemView, pin);
                    MatrixOutputPinItemViewList.ResetItem(rowIndex);
                }
            }

            UpdateCommutationButtonState();
        }

        /// <summary>
        /// Обработчик события клика для очистки в контекстном меню
        /// </summary>
        /// <param name="sender">Объект-отправитель события</param>
        /// <param name="e">Параметры события</param>
        private void ClearSelectedInputMenuItem_Click(object sender, EventArgs e)
        {
            if (MatrixGridViewRight.SelectedRows.Count == 0)
            {
                return;
            }

            for (int i = 0; i < MatrixGridViewRight.SelectedRows.Count; i++)
            {
                int rowIndex = MatrixGridViewRight.SelectedRows[i].Index;
                if (MatrixOutputPinItemViewList.Count > rowIndex && rowIndex >= 0)
                {
                    MatrixPinItemView itemView = MatrixOutputPinItemViewList[rowIndex];

                    UpdateCommitationPin(itemView, null);
                    MatrixOutputPinItemViewList.ResetItem(rowIndex);
                }
            }

            UpdateCommutationButtonState();
        }

        /// <summary>
        /// Обработчик события клика для коммутации с входом в контекстном меню
        /// </summary>
        /// <param name="sender">Объект-отправитель события</param>
        /// <param name="e">Параметры события</param>
        private void CommutateWithInputMenuItem_Click(object sender, EventArgs e)
        {
            if (MatrixGridViewRight.SelectedRows.Count == 0)
            {
                return;
            }

            // Every selected output gets the one input that is selected in the input grid.
            MatrixPin inputPin = GetSelectedInputPin();
            if (inputPin == null)
            {
                return;
            }

            for (int i = 0; i < MatrixGridViewRight.SelectedRows.Count; i++)
            {
                int rowIndex = MatrixGridViewRight.SelectedRows[i].Index;
                if (MatrixOutputPinItemViewList.Count > rowIndex && rowIndex >= 0)
                {
                    MatrixPinItemView itemView = MatrixOutputPinItemViewList[rowIndex];

                    UpdateCommitationPin(itemView, inputPin);
                    MatrixOutputPinItemViewList.ResetItem(rowIndex);
                }
            }

            UpdateCommutationButtonState();
        }

        /// <summary>
        /// Обработчик события клика для пре-прослушки в контекстном меню
        /// </summary>
        /// <param name="sender">Объект-отправитель события</param>
        /// <param name="e">Параметры события</param>
        private void SetPflRightMenuItem_Click(object sender, EventArgs e)
        {
            SetPfl(MatrixGridViewRight, MatrixOutputPinItemViewList);
        }

        /// <summary>
        /// Обработчик события клика для блокировки кнопки из контекстного меню
        /// </summary>
        /// <param name="sender">Объект-отправитель события</param>
        /// <param name="e">Параметры события</param>
        private void SetPinProtectedRightMenuItem_Click(object sender, EventArgs e)
        {
            SetPinProtected(MatrixGridViewRight, MatrixOutputPinItemViewList);
        }

        /// <summary>
        /// Подготовка к показу контекстного меню для левой таблицы
        /// </summary>
        /// <param name="rowIndex"></param>
        private void PrepareContextMenuForLeftGrid(int rowIndex)
        {
            SetPflLeftMenuItem.Enabled = false;
            ShowInputsListMenuItem.Enabled = false;

            if (MatrixInputPinItemViewList.Count <= rowIndex || rowIndex < 0)
            {
                return;
            }

            SetPflLeftMenuItem.Enabled = true;
            ShowInputsListMenuItem.Enabled = true;

            MatrixPinItemView itemView = MatrixInputPinItemViewList[rowIndex];
            SetPflLeftMenuItem.Text = !itemView.IsActivePfl() ? Resources.Apply_Prelisten : Resources.Reset_Prelisten;

            MatrixPin curPin = itemView.GetPin();
            // The right-grid protection item text is set here from an input pin, so it reflects
            // the last input clicked until the right menu is prepared again.
            SetPinProtectedRightMenuItem.Text = !curPin.PinProtected ? Resources.Apply_PinProtected : Resources.Reset_PinProtected;
        }

        /// <summary>
        /// Обработчик события клика для пре-прослушки в контекстном меню
        /// </summary>
        /// <param name="sender">Объект-отправитель события</param>
        /// <param name="e">Параметры события</param>
        private void SetPflLeftMenuItem_Click(object sender, EventArgs e)
        {
            SetPfl(MatrixGridViewLeft, MatrixInputPinItemViewList);
        }

        /// <summary>
        /// Обработчик события клика для показа выходов в контекстном меню
        /// </summary>
        /// <param name="sender">Объект-отправитель события</param>
        /// <param name="e">Параметры события</param>
        private void ShowInputsListMenuItem_Click(object sender, EventArgs e)
        {
            if (MatrixGridViewLeft.SelectedRows.Count == 0)
            {
                return;
            }

            int rowIndex = MatrixGridViewLeft.SelectedRows[0].Index;
            if (MatrixInputPinItemViewList.Count <= rowIndex || rowIndex < 0)
            {
                return;
            }

            MatrixPinItemView itemView = MatrixInputPinItemViewList[rowIndex];
            // The stored list is joined with ", ". Splitting on the same separator puts one name
            // per line, so a name that itself contains ", " is split too.
            string columnList = itemView.OutputNameList.Replace(", ", "\r\n");
            StaticFieldView staticForm = new StaticFieldView(columnList);
            staticForm.Text = Resources.OutputsList;
            staticForm.ShowDialog();
        }
        #endregion Контекстное меню

        #region Обработчики очереди состояний
        /// <summary>
        /// Обработка состояния очереди "Подключился к матрице"
        /// </summary>
        private void OnMatrixStateConnectedEvent()
        {
            IMatrixControl matrix = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            if (matrix == null)
            {
                // The matrix may be gone by the time the queued state runs, so a disconnect is
                // queued instead.
                StateQueue.AddStateToQueue(MatrixQueueState.Disconnected);
                return;
            }

            // Each handler is removed before it is added, so repeated connects to the same matrix
            // do not subscribe twice.
            matrix.PflManager.OnReplyValue -= OnPflReplyValue;
            matrix.PflManager.OnReplyValue += OnPflReplyValue;

            matrix.PflManager.OnReplyItemsLoaded -= OnPflReplyItemsLoaded;
            matrix.PflManager.OnReplyItemsLoaded += OnPflReplyItemsLoaded;

            matrix.MatrixLayoutManager.OnReplyItemsLoaded -= OnReplyLayoutItemsLoaded;
            matrix.MatrixLayoutManager.OnReplyItemsLoaded += OnReplyLayoutItemsLoaded;

            ConnectedMatrixType = matrix.Settings.ActiveMatrixType;
            // The layout load and the config request are both asynchronous. Their replies come
            // back as queued states handled below.
            matrix.MatrixLayoutManager.LoadItems();
            matrix.GetConfigRequest();
            MatrixStatusView.ChangeActiveMatrixStatus(MatrixToolStripStatusLabel, ConnectedMatrixType);
        }

        /// <summary>
        /// Обработка состояния очереди "Отключился от матрицы"
        /// </summary>
        private void OnMatrixStateDisconnectedEvent()
        {
            MatrixOutputPinItemViewList.Clear();
            MatrixInputPinItemViewList.Clear();

            ConnectedMatrixType = ActiveMatrixType.None;
            MatrixStatusView.ChangeActiveMatrixStatus(MatrixToolStripStatusLabel, ConnectedMatrixType);
        }

        /// <summary>
        /// Обработка состояния очереди - получили конфигурацию матрицы - имена пинов\выходов
        /// </summary>
        private void OnMatrixStateConfigLoadedEvent()
        {
            IMatrixControl matrix = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            if (matrix == null)
            {
                StateQueue.AddStateToQueue(MatrixQueueState.Disconnected);
                return;
            }

            List<MatrixPin> matrixPin = matrix.GetMatrixConfig();
            List<MatrixPin> forOutPins = matrixPin.FindAll(pin => pin.InputType == InputType.Output);

            // Pending changes are discarded before the lists are rebuilt, and the sent snapshot is
            // handled after the rebuild, so its rows are unmarked in the new list.
            ResetCommutationMap();
            SetSelectedFilter();
            OnMatrixConnectRestoreCommunication();
            UpdateCommutationButtonState();

            // Only outputs are checked for a stale prelisten destination.
            CheckPflChange(forOutPins);
        }

        /// <summary>
        /// Обработка состояния очереди - получили PFL
        /// </summary>
        private void OnMatrixPflItemsLoadedEvent()
        {
            // A repaint is enough, because the PFL icons are computed each time a cell is drawn.
            MatrixGridViewLeft.Invalidate();
            MatrixGridViewRight.Invalidate();
        }

        /// <summary>
        /// Обработка состояния очереди - получили Layout
        /// </summary>
        private void OnMatrixLayoutItemsLoadedEvent()
        {
            IMatrixControl matrix = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            if (matrix == null)
            {
                return;
            }

            // The first Active layout becomes the filter. None active means no filter. The grids
            // are not rebuilt here, only on the next config load or layout choice.
            SelectedMatrixLayoutItem = null;
            foreach (ICustomItem item in matrix.MatrixLayoutManager.Items)
            {
                if (!(item is IMatrixLayoutItem layoutItem))
                {
                    continue;
                }

                if (!layoutItem.Active)
                {
                    continue;
                }

                SelectedMatrixLayoutItem = layoutItem;
                break;
            }
        }
        #endregion Обработчики очереди состояний

        #region Обработчик событий клика левой\правой таблицы
        /// <summary>
        /// Координатор события клика для правой таблицы
        /// </summary>
        /// <param name="sender">Табличный контрол</param>
        /// <param name="e">Событие клика</param>
        private void OnRightGridCellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the row header or out of range report a column index of -1.
            if (MatrixGridViewRight.Columns.Count <= e.ColumnIndex || e.ColumnIndex < 0)
            {
                return;
            }

            DataGridViewColumn column = MatrixGridViewRight.Columns[e.ColumnIndex];
            if (column.Name == pflRightCol.Name)
            {
                SetPfl(MatrixGridViewRight, MatrixOutputPinItemViewList);
            }
        }

        /// <summary>
        /// Координатор события клика для левой таблицы
        /// </summary>
        /// <param name="sender">Табличный контрол</param>
        /// <param name="e">Событие клика</param>
        private void OnLeftGridCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (MatrixGridViewLeft.Columns.Count <= e.ColumnIndex || e.ColumnIndex < 0)
            {
                return;
            }

            DataGridViewColumn column = MatrixGridViewLeft.Columns[e.ColumnIndex];
            if (column.Name == pflLeftColumn.Name)
            {
                SetPfl(MatrixGridViewLeft, MatrixInputPinItemViewList);
            }
        }

        /// <summary>
        /// Координатор событий для окрашивания состояний ячеек
        /// </summary>
        /// <param name="sender">Объект-отправитель</param>
        /// <param name="e">Свойство событий для выделения цветом</param>
        private void OnRightGridCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Order matters: the grey style for unavailable rows is applied first, and the red
            // offline style may then override selection colours on the same cell.
            HighlightDisableCommutationPin(MatrixOutputPinItemViewList, e);
            HighlightOfflinePin(MatrixOutputPinItemViewList, e);
        }

        /// <summary>
        /// Координатор событий для окрашивания состояний ячеек
        /// </summary>
        /// <param name="sender">Объект-отправитель</param>
        /// <param name="e">Свойство событий для выделения цветом</param>
        private void OnLeftGridCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Every input cell gets the grey style, with red added for offline or disabled inputs.
            HighlightDisable(e);
            HighlightOfflinePin(MatrixInputPinItemViewList, e);
        }

        /// <summary>
        /// Выделение цветом пинов в offline или отключенных
        /// </summary>
        /// <param name="e">Свойство событий для выделения цветом</param>
        private void HighlightOfflinePin(BindingListInvoked<MatrixPinItemView> pinsList, DataGridViewCellFormattingEventArgs e)
        {
            if (pinsList.Count == 0)
            {
                return;
            }

            // -1 is the column header row.
            if (e.RowIndex == -1)
            {
                return;
            }

            if (pinsList.Count <= e.RowIndex)
            {
                return;
            }

            MatrixPinItemView itemView = pinsList[e.RowIndex];
            if (!itemView.IsPinOnline() || itemView.IsAudioPinStateDisabled())
            {
                // Red marks rows that are offline or disabled. The selected colours are changed
                // too, so the state stays visible on a selected row.
                e.CellStyle.ForeColor = Color.Red;
                e.CellStyle.SelectionBackColor = Color.Red;
                e.CellStyle.SelectionForeColor = Color.White;
            }
        }

        /// <summary>
        /// Выделение цветом пинов, недоступных для коммутации
        /// </summary>
        /// <param name="e">Свойство событий для выделения цветом</param>
        private void HighlightDisableCommutationPin(BindingListInvoked<MatrixPinItemView> pinsList, DataGridViewCellFormattingEventArgs e)
        {
            if (pinsList.Count == 0)
            {
                return;
            }

            if (e.RowIndex == -1)
            {
                return;
            }

            if (pinsList.Count <= e.RowIndex)
            {
                return;
            }

            MatrixPinItemView itemView = pinsList[e.RowIndex];
            if (!itemView.IsPinDisabled())
            {
                return;
            }

            HighlightDisable(e);
        }

        /// <summary>
        /// Выделение цветом недоступной ячейки
        /// </summary>
        /// <param name="e">Свойство событий для выделения цветом</param>
        private void HighlightDisable(DataGridViewCellFormattingEventArgs e)
        {
            e.CellStyle.SelectionBackColor = Color.FromArgb(120, 120, 120);
            e.CellStyle.SelectionForeColor = Color.White;
            e.CellStyle.BackColor = Color.FromArgb(240, 240, 240);
        }
        #endregion Обработчик событий клика левой\правой таблицы

        #region Клавиатурный ввод
        /// <summary>
        /// Координатор события нажатия клавиши для правой таблицы
        /// </summary>
        /// <param name="sender">Объект-отправитель</param>
        /// <param name="e">Аргументы события</param>
        private void OnRightGridKeyDown(object sender, KeyEventArgs e)
        {
            var keyCode = e.KeyCode;
            switch (keyCode)
            {
                case Keys.Space:
                    SetPfl(MatrixGridViewRight, MatrixOutputPinItemViewList);
                    break;
            }
        }

        /// <summary>
        /// Координатор события нажатия клавиши для левой таблицы
        /// </summary>
        /// <param name="sender">Объект-отправитель</param>
        /// <param name="e">Аргументы события</param>
        private void OnLeftGridKeyDown(object sender, KeyEventArgs e)
        {
            var keyCode = e.KeyCode;
            switch (keyCode)
            {
                case Keys.Space:
                    SetPfl(MatrixGridViewLeft, MatrixInputPinItemViewList);
                    break;
            }
        }
        #endregion Клавиатурный ввод

        #region Таймер для заполнения очереди состояний
        /// <summary>
        /// Таймер обновления очереди состояний
        /// </summary>
        /// <param name="sender">Объект-отправитель</param>
        /// <param name="e">Аргументы события</param>
        private void OnTimerUIUpdate(object sender, EventArgs e)
        {
            // Runs on every tick of TimerUIUpdate. Queued matrix states are handled here on the UI
            // thread.
            StateQueue.CheckQueueState();
        }
        #endregion Таймер для заполнения очереди состояний

        #region Вспомогательные классы
        /// <summary>
        /// Обертка над пином матрицы, расширяющая функционал для UI (сортировка, фильтрация, изменение)
        /// </summary>
        private class MatrixPinItemView
        {
            /// <summary>
            /// Binding view over one MatrixPin, plus the input chosen for a pending change. The
            /// pending choice lives only here and in CommutationArgs.
            /// </summary>
            MatrixPin matrixPin;
            MatrixPin communicatePin;
            /// <summary>
            /// A cached text built only in the constructor and in UpdatePin. Later changes to the
            /// mix list are not reflected until UpdatePin is called.
            /// </summary>
            string outputList = string.Empty;

            /// <summary>
            /// Конструктор класса
            /// </summary>
            /// <param name="pin">Пин матричного контроллера</param>
            public MatrixPinItemView(MatrixPin pin)
            {
                matrixPin = pin;
                UpdateOutputPins();
            }

            /// <summary>
            /// Идентификатор пина
            /// </summary>
            public string Id
            {
                get
                {
                    return matrixPin.Id;
                }
            }

            /// <summary>
            /// Имя пина
            /// </summary>
            public string UserName
            {
                get
                {
                    return matrixPin.UserName;
                }
            }

            /// <summary>
            /// Строковый список пинов в коммутации
            /// </summary>
            public string OutputNameList
            {
                get
                {
                    return outputList;
                }
            }

            /// <summary>
            /// Коммутация пина
            /// </summary>
            public string MatrixMix
            {
                get
                {
                    return matrixPin.MatrixMix;
                }
            }

            /// <summary>
            /// Список коммутации пина в матрице
            /// </summary>
            public List<MatrixMix> MatrixMixItems
            {
                get
                {
                    return matrixPin.MatrixMixItems;
                }
                set
                {
                    // The current list is cleared before the new one is assigned. Any other holder
                    // of the old list sees it emptied.
                    matrixPin.MatrixMixItems.Clear();
                    matrixPin.MatrixMixItems = value;
                }
            }

            /// <summary>
            /// Статус наличия сигнала - вычисляется по MatrixPin.SignalState и OperationState
            /// </summary>
            public Image SignalStateImage
            {
                get
                {
                    // красный фонарь - пин в offline
                    if (!IsPinOnline())
                    {
                        return Resources.red_item_small;
                    }

                    // серый фонарь - в пине на входе нет сигнала
                    if (!matrixPin.SignalState)
                    {
                        return Resources.gray_item_small;
                    }

                    // зеленый фонарь - в пине на входе есть сигнал
                    return Resources.green_item_small;
                }
            }

            /// <summary>
            /// Иконка состояния пин-пре-прослушки (актив/неактив)
            /// </summary>
            public Image PflStateImage
            {
                get
                {
                    if (!IsActivePfl())
                    {
                        return Resources.pfl_off;
                    }

                    return Resources.pfl_on;
                }
            }

            public Image PinProtectedStateImage
            {
                get
                {
                    if (!matrixPin.PinProtected)
                    {
                        return Resources.clear_img;
                    }

                    return Resources.protected_img;
                }
            }

            /// <summary>
            /// Состояние пина онлайн
            /// </summary>
            /// <returns>Статус states.OperationState</returns>
            public bool IsPinOnline()
            {
                return matrixPin.OperationState == AudioPinOpState.stateOnline;
            }

            /// <summary>
            /// Пин отключен
            /// </summary>
            /// <returns>Статус индикации в таблице</returns>
            public bool IsAudioPinStateDisabled()
            {
                return matrixPin.PinDisabled;
            }

            /// <summary>
            /// Состояние пина - недоступен для коммутации
            /// </summary>
            /// <returns>Состояние пина </returns>
            public bool IsPinDisabled()
            {
                // A view without a pin counts as unavailable, so no pending change can attach to
                // it.
                if (matrixPin == null)
                {
                    return true;
                }

                // пин недоступен для коммутации, оставляем функццию для работы переключения коммутации в Drag-Drop
                // и реагирования на двойной клик в таблице на пины в состоянии, не пригодном для коммутации
                if ((matrixPin.DefCapsFlags & PinCaps.capsNoConnDiscControl) == PinCaps.capsNoConnDiscControl)
                {
                    return true;
                }

                // пин уже вставлен в уже приставленный для коммутации - т.е. занятый другой коммутацией
                if ((matrixPin.DefCapsFlags & PinCaps.capsUsedAsCuePin) == PinCaps.capsUsedAsCuePin)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Получение входа-выхода матрицы
            /// </summary>
            /// <returns>Согласованный пин</returns>
            public MatrixPin GetPin()
            {
                return matrixPin;
            }

            /// <summary>
            /// Обновление входа-выхода матрицы
            /// </summary>
            /// <param name="pinItem">Согласованный пин</param>
            public void UpdatePin(MatrixPin pinItem)
            {
                matrixPin = pinItem;
                UpdateOutputPins();
            }

            /// <summary>
            /// Вход, подключенный к пину
            /// </summary>
            /// <returns>Пин входа</returns>
            public MatrixPin GetInputPin()
            {
                // Only the first mix entry is used as "the" connected input.
                if (MatrixMixItems.Count <= 0)
                {
                    return null;
                }

                return MatrixMixItems[0].InputPin;
            }

            /// <summary>
            /// Имя коммутируемого пина
            /// </summary>
            public string CommunicatePin
            {
                get
                {
                    if (communicatePin != null)
                    {
                        return communicatePin.UserName;
                    }

                    return "";
                }
            }

            /// <summary>
            /// Пин подготовленный к коммутации
            /// </summary>
            public MatrixPin CommunicateMatrixPin
            {
                get
                {
                    return communicatePin;
                }
                set
                {
                    communicatePin = value;
                }
            }

            /// <summary>
            /// Получает подключенные к пину входы
            /// </summary>
            private void UpdateOutputPins()
            {
                List<string> outputs = new List<string>();
                foreach (MatrixMix mix in MatrixMixItems)
                {
                    // Mix entries without an input pin are skipped, so an empty list gives an
                    // empty string.
                    if (mix.InputPin == null)
                    {
                        continue;
                    }

                    outputs.Add(mix.InputPin.UserName);
                }

                outputList = string.Join(", ", outputs.ToArray());
            }

            /// <summary>
            /// Состояние пин-пре-прослушки (пин в пре-прослушке?)
            /// </summary>
            /// <returns>Состояние пре-прослушки</returns>
            public bool IsActivePfl()
            {
                // Evaluated on every call against the currently active matrix. The icon changes
                // without this object being updated.
                return PflHelper.IsActivePfl(RouterMatrixManager.MatrixManager.ActiveMatrixControl, matrixPin);
            }
        }

        /// <summary>
        /// Сортировщик (IComparer<> для сортировки пинов) 
        /// </summary>
        private class SortMatrixPinByName : IComparer<MatrixPin>
        {
            /// <summary>
            /// Метод .Compare для IComparer<> по пинам
            /// </summary>
            /// <param name="item1">Первый пин</param>
            /// <param name="item2">Второй пин</param>
            /// <returns></returns>
            public int Compare(MatrixPin item1, MatrixPin item2)
            {
                // A null pin compares as equal to anything. A non-null pin with a null UserName
                // throws.
                if (item1 == null || item2 == null)
                {
                    return 0;
                }

                return item1.UserName.CompareTo(item2.UserName);
            }
        }

        /// <summary>
        /// Сортировщик (IComparer<> для сортировки итемов пинов)
        /// </summary>
        private class SortMatrixPinViewByName : IComparer<MatrixPinItemView>
        {
            /// <summary>
            /// Метод .Compare для IComparer<> по итемам пинов (MatrixPinItemView)
            /// </summary>
            /// <param name="itemView1">Первый итем пина</param>
            /// <param name="itemView2">Второй итем пина</param>
            /// <returns></returns>
            public int Compare(MatrixPinItemView itemView1, MatrixPinItemView itemView2)
            {
                // A null view throws here. Only a null pin inside a view is treated as equal.
                MatrixPin item1 = itemView1.GetPin();
                MatrixPin item2 = itemView2.GetPin();

                if (item1 == null || item2 == null)
                {
                    return 0;
                }

                return item1.UserName.CompareTo(item2.UserName);
            }
        }
        #endregion
    }
}
