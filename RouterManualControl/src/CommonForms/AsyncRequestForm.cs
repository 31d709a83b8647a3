/*
 * Shows a progress dialog while an item manager loads, saves or removes data, and closes it with
 * OK on success or Cancel on error, timeout or user cancel. The constructor that takes only the
 * manager calls LoadItems, and the other two call TrySaveItem or TrySaveItems. Each manager reply
 * handler stores an IReplyResult and pushes a matching state into a MatrixStateQueue. A WinForms
 * timer calls CheckQueueState on each tick, and the handlers for the queue's loaded, error and
 * timeout events show any message box and close the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using MatrixTypes;
using RouterManualControl.Properties;

namespace RouterManualControl.CommonForms
{
    public partial class AsyncRequestForm : Form
    {
        /// <summary>
        /// Chooses the title, the wording of error and timeout messages, and which request the
        /// constructors start; it is set once by a constructor.
        /// </summary>
        private AsyncEventType asyncEventType;
        private ICustomItemManager currentManager;

        /// <summary>
        /// Reply handlers push states into this queue and the timer tick polls it; the form reacts
        /// to replies only through the queue's three events.
        /// </summary>
        private MatrixStateQueue StateQueue = new MatrixStateQueue();

        /// <summary>
        /// Holds EmptyResult until a reply arrives, and holds TimeoutResult after the user cancels.
        /// </summary>
        public IReplyResult ReplyResult
        {
            get
            {
                return specifyResult;
            }
        }

        private IReplyResult specifyResult = new EmptyResult();
        /// <summary>
        /// Guards the writes to specifyResult made by the reply handlers.
        /// </summary>
        private object resultLocker = new object();

        public AsyncRequestForm(ICustomItemManager manager)
        {
            InitializeComponent();

            // The timer is enabled before the request starts, so the queue is polled from the
            // first tick.
            LoadDataCheckTimer.Enabled = true;
            pictureBoxProgress.BackColor = Color.Transparent;

            currentManager = manager;
            asyncEventType = AsyncEventType.LoadData;

            UpdateTitle();
            // Handlers are attached before LoadItems is called, so a reply raised during that call
            // is still caught.
            SubscribeEvent();

            currentManager.LoadItems();
        }

        public AsyncRequestForm(ICustomItemManager manager, AsyncEventType eventType, ICustomItem customItem)
        {
            InitializeComponent();

            LoadDataCheckTimer.Enabled = true;
            pictureBoxProgress.BackColor = Color.Transparent;

            currentManager = manager;
            asyncEventType = eventType;

            UpdateTitle();
            SubscribeEvent();

            // Only SaveData and RemoveData start a request here, and both go through TrySaveItem;
            // any other type, LoadData included, sends nothing and only waits.
            switch (eventType)
            {
                case AsyncEventType.SaveData:
                case AsyncEventType.RemoveData:
                    currentManager.TrySaveItem(customItem);
                    break;
            }
        }

        public AsyncRequestForm(ICustomItemManager manager, AsyncEventType eventType, List<ICustomItem> customItems)
        {
            InitializeComponent();

            LoadDataCheckTimer.Enabled = true;
            pictureBoxProgress.BackColor = Color.Transparent;

            currentManager = manager;
            asyncEventType = eventType;

            UpdateTitle();
            SubscribeEvent();

            // Follows the same rule as the single-item constructor, but passes the whole list to
            // TrySaveItems in one call.
            switch (eventType)
            {
                case AsyncEventType.SaveData:
                case AsyncEventType.RemoveData:
                    currentManager.TrySaveItems(customItems);
                    break;
            }
        }

        private void SubscribeEvent()
        {
            StateQueue.OnMatrixStateItemsLoadedEvent += OnMatrixStateItemsLoadedEvent;
            StateQueue.OnMatrixStateErrorEvent += OnMatrixStateErrorEvent;
            StateQueue.OnMatrixStateTimeoutEvent += OnMatrixStateTimeoutEvent;

            currentManager.OnReplyItemsLoaded += OnReplyItemsLoaded;
            currentManager.OnReplyError += OnReplyError;
            currentManager.OnReplyTimeout += OnReplyTimeout;
            currentManager.OnReplyValue += OnReplyValue;
            currentManager.OnReplyValues += OnReplyValues;
        }

        private void UpdateTitle()
        {
            switch (asyncEventType)
            {
                case AsyncEventType.LoadData:
                    this.Text = Resources.DataLoading;
                    TitleLabel.Text = Resources.DataLoadingProcess;
                    break;
                case AsyncEventType.SaveData:
                    this.Text = Resources.DataSaving;
                    TitleLabel.Text = Resources.DataSavingProcess;
                    break;
                case AsyncEventType.RemoveData:
                    this.Text = Resources.DataDeleting;
                    TitleLabel.Text = Resources.DataDeletingProcess;
                    break;
            }
        }

        /// <summary>
        /// Each reply handler stores its result before it queues a state, so the result is already
        /// set when the queue's event is handled.
        /// </summary>
        private void OnReplyValue(ICustomItem item)
        {
            UpdateReplyResult(new SuccessResult(item));
            StateQueue.AddStateToQueue(MatrixQueueState.ItemsLoaded);
        }

        private void OnReplyValues(List<ICustomItem> items)
        {
            UpdateReplyResult(new SuccessResult(items));
            StateQueue.AddStateToQueue(MatrixQueueState.ItemsLoaded);
        }

        private void OnReplyTimeout(ICustomItem item)
        {
            UpdateReplyResult(new TimeoutResult());
            StateQueue.AddStateToQueue(MatrixQueueState.Timeout);
        }

        private void OnReplyError(ICustomItem item, IReplyError error)
        {
            UpdateReplyResult(new ErrorResult(error));
            StateQueue.AddStateToQueue(MatrixQueueState.Error);
        }

        /// <summary>
        /// Stops polling and detaches from the manager and the queue, so their events no longer
        /// hold references to this closed form.
        /// </summary>
        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            LoadDataCheckTimer.Enabled = false;

            if (currentManager != null)
            {
                currentManager.OnReplyItemsLoaded -= OnReplyItemsLoaded;
                currentManager.OnReplyError -= OnReplyError;
                currentManager.OnReplyTimeout -= OnReplyTimeout;
                currentManager.OnReplyValue -= OnReplyValue;
                currentManager.OnReplyValues -= OnReplyValues;
            }

            StateQueue.OnMatrixStateItemsLoadedEvent -= OnMatrixStateItemsLoadedEvent;
            StateQueue.OnMatrixStateErrorEvent -= OnMatrixStateErrorEvent;
            StateQueue.OnMatrixStateTimeoutEvent -= OnMatrixStateTimeoutEvent;
        }

        /// <summary>
        /// Stores the entity's items as a success and queues the same ItemsLoaded state that
        /// single-value replies use.
        /// </summary>
        private void OnReplyItemsLoaded(ICustomItemEntity entity)
        {
            UpdateReplyResult(new SuccessResult(entity.Items.Collections()));

            StateQueue.AddStateToQueue(MatrixQueueState.ItemsLoaded);
        }

        /// <summary>
        /// The WinForms timer ticks on the UI thread, so CheckQueueState is always called from that
        /// thread.
        /// </summary>
        private void OnLoadDataCheckTimerTick(object sender, EventArgs e)
        {
            StateQueue.CheckQueueState();
        }

        private void CloseForm(DialogResult result)
        {
            this.DialogResult = result;
            Close();
        }

        /// <summary>
        /// Records a cancel as a TimeoutResult. Setting DialogResult on a modal form closes it, and
        /// the close then runs OnFormClosed.
        /// </summary>
        private void CancelBtn_Click(object sender, EventArgs e)
        {
            specifyResult = new TimeoutResult();
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Supplies the operation phrase used in the error and timeout messages; an unlisted event
        /// type gives an empty string.
        /// </summary>
        private string GetErrorProcTypeAsText()
        {
            switch (asyncEventType)
            {
                case AsyncEventType.LoadData:
                    return Resources.ErrorWhenDataLoading;
                case AsyncEventType.SaveData:
                    return Resources.ErrorWhenDataSaving;
                case AsyncEventType.RemoveData:
                    return Resources.ErrorWhenDataDeleting;
                default:
                    return string.Empty;
            }
        }

        private void OnMatrixStateItemsLoadedEvent()
        {
            CloseForm(DialogResult.OK);
        }

        private void OnMatrixStateErrorEvent()
        {
            // The cast needs the stored result's SpecifyResult to be an IReplyError, as
            // OnReplyError sets it; any other value throws InvalidCastException.
            var currentError = (IReplyError) specifyResult.SpecifyResult;

            MessageBox.Show(this, string.Format(Resources.ErrorWhen, GetErrorProcTypeAsText(), currentError.Text),
                            Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            CloseForm(DialogResult.Cancel);
        }

        private void OnMatrixStateTimeoutEvent()
        {
            MessageBox.Show(this, string.Format(Resources.TimeoutWhen, GetErrorProcTypeAsText()),
                            Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            CloseForm(DialogResult.Cancel);
        }

        /// <summary>
        /// Every reply handler writes its result through this method under resultLocker.
        /// </summary>
        private void UpdateReplyResult(IReplyResult result)
        {
            lock (resultLocker)
            {
                specifyResult = result;
            }
        }
    }
}
