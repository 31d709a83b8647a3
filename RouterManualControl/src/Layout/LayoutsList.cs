/*
 * Lists the indicator layouts held by the matrix control's layout manager and lets the user add,
 * edit, remove, pick an active layout and set a default one. Each manager item is wrapped in a
 * LayoutView that the grid binds to by property name. Each view reads the active and default state
 * back through this form as ILayoutHelper, so a change to SelectedLayoutItem or
 * UserSettings.DefaultLayoutId only needs the grid invalidated. Add and edit open GroupsList with
 * this form's name check and save handlers, then reload the list unless cancelled. Removal runs
 * through AsyncRequestForm with this form's acyncResult, and the list is rebuilt only on a
 * SuccessResult.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using D3API;
using D3API.Common.Generic;
using RouterManualControl.CommonForms;
using RouterManualControl.Properties;
using Solrovan;
using MatrixTypes;

namespace RouterManualControl.Layout
{
	public partial class LayoutsList : Form, ILayoutHelper
	{
		/// <summary>
		/// Its IndicatorLayoutManager.Items feeds every list rebuild and is the target of the save
		/// and remove requests.
		/// </summary>
		private IMatrixControl activeMatrixCtrl;
		/// <summary>
		/// Layout marked active through the check-box column; LayoutView rows compare their Id
		/// against it.
		/// </summary>
		private ILayoutItem selectedLayoutItem;
		private IUserSettings userSettings;
		/// <summary>
		/// Receives remove results; the constructor subscribes to it so a successful removal
		/// rebuilds the grid.
		/// </summary>
		private IAcyncResult acyncResult = new AcyncResult();
		/// <summary>
		/// Row model for the grid: the columns' DataPropertyName values match its property names.
		/// Values are computed on each read, so an Invalidate shows helper changes without
		/// rebinding.
		/// </summary>
		private class LayoutView
		{
			private ILayoutHelper layoutHelper;
			private ILayoutItem layoutItem;

			public LayoutView(ILayoutHelper activeLayout, ILayoutItem layout)
			{
				layoutHelper = activeLayout;
				layoutItem = layout;
			}

			public bool IsActiveLayout
			{
				get
				{
					// Compared by Id rather than by reference, so a row stays active even when the
					// selected instance is a different object with the same Id.
					return layoutHelper != null && layoutHelper.SelectedLayoutItem != null && layoutHelper.SelectedLayoutItem.Id == layoutItem.Id;
				}
			}
			public string Name
			{
				get
				{
					return layoutItem.UserName;
				}
			}
			public int GroupsCnt
			{
				get
				{
					return layoutItem.Groups.Count;
				}
			}

			public string DefaultLayout
			{
				get
				{
                    // Shows the localized Yes or No text, matched by Id against the current user
                    // settings.
                    return layoutItem.Id == layoutHelper.UserSettings.DefaultLayoutId ? Resources.Yes : Resources.No;
				}
			}
            public ILayoutItem Layout
            {
                get { return layoutItem; }
                set { layoutItem = value; }
            }
		}

		public ILayoutItem SelectedLayoutItem
		{
			get
			{
				return selectedLayoutItem;
			}
			set
			{
				selectedLayoutItem = value;
			}
		}

		public IUserSettings UserSettings
		{
			get
			{
				return userSettings;
			}
			set
			{
				userSettings = value;
			}
		}

		public LayoutsList(IMatrixControl matrix, IUserSettings settings)
		{
			// Buttons that act on a selection start disabled until OnSelectionChanged enables
			// them.
			InitializeComponent();

			activeMatrixCtrl = matrix;
			userSettings = settings;

			// Обновим состояние кнопок
			EditLayoutButton.Enabled =
				RemoveLayoutButton.Enabled =
				SetDefaultLayoutButton.Enabled = false;

			// Обновим список групп
			UpdateLayoutsList(activeMatrixCtrl.IndicatorLayoutManager.Items);

			// Subscribed after the first fill, so only later results cause rebuilds.
			acyncResult.OnAcyncResultEvent += OnAcyncResultEvent;
		}

		private void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			// With no layouts left, the default id and the active selection are cleared so they
			// don't refer to items that are gone.
			if (activeMatrixCtrl.IndicatorLayoutManager.Items.Count == 0)
			{
				userSettings.DefaultLayoutId = string.Empty;
				SelectedLayoutItem = null;
			}
		}

		/// <summary>
		/// Обновим список групп
		/// </summary>
		/// <param name="customItems">Новый список</param>
		private void UpdateLayoutsList(ThreadSafeList<ICustomItem> customItems)
		{
			// Сохраним предыдущее положения
			int firstMemberIndex = DataGridViewHelper.GetFirstSelectedItem(LayoutsDataGridView);
			// Each item is cast to ILayoutItem; a manager item of another type would throw
			// InvalidCastException here.
			List<LayoutView> newGroupList = new List<LayoutView>();
			foreach (ICustomItem item in customItems)
			{
				newGroupList.Add(new LayoutView(this, (ILayoutItem)item));
			}
			// Rows sort by UserName with a culture-sensitive string comparison; a pair where
			// either Layout is null compares as equal.
			newGroupList.Sort((LayoutView item1, LayoutView item2) => 
				(((item1.Layout != null) && (item2.Layout != null)) ? item1.Layout.UserName.CompareTo(item2.Layout.UserName) : 0)
			);
			// Обновим список групп
			LayoutsDataGridView.DataSource = newGroupList;
			LayoutsDataGridView.Invalidate();

			// Вернёмся в тот же индекс
			if (firstMemberIndex > 0)
			{
				// The row index saved before rebinding is selected again so the user keeps their
				// place after a reload.
				DataGridViewHelper.SelectRow(LayoutsDataGridView, firstMemberIndex);
			}
		}

		private void AddGroupButton_Click(object sender, EventArgs e)
		{
			// Добавим новую расскадровку
			ILayoutItem layoutItem = new LayoutItem();
			// A new Guid gives the item an Id before it is saved, so the name check and the
			// default id can refer to it.
			layoutItem.Id = Guid.NewGuid().ToString();
			// Creating makes OnTryToSaveLayout send SaveData.
			layoutItem.State = ItemState.Creating;

			// крайний случай когда не сработало OnFormClosed
			if (activeMatrixCtrl.IndicatorLayoutManager.Items.Count == 0)
			{
				// When the manager is empty, the first new layout becomes both the default and the
				// active one.
				userSettings.DefaultLayoutId = layoutItem.Id;
				SelectedLayoutItem = layoutItem;
			}

			// Откроем окно групп
			GroupsList groupsList = new GroupsList(activeMatrixCtrl, layoutItem);
			// GroupsList calls back into this form to check for duplicate names and to send the
			// save request.
			groupsList.OnCheckLayoutName += OnCheckLayoutName;
			groupsList.OnTryToSaveLayout += OnTryToSaveLayout;

			// Отобразим окно
			DialogResult dialogResult = groupsList.ShowDialog(this);
			// On Cancel nothing is reloaded; any other result rebuilds the grid from the manager.
			if (DialogResult.Cancel == dialogResult) // Пользователь отменил ввод
			{
				return;
			}

			// Обновим список групп
			UpdateLayoutsList(activeMatrixCtrl.IndicatorLayoutManager.Items);
		}

		private void EditGroupButton_Click(object sender, EventArgs e)
		{
			if (LayoutsDataGridView.SelectedRows.Count == 0)
				return;

			// Only the first selected row is edited; double-click reaches here even when several
			// rows are selected.
			LayoutView layoutView = (LayoutView)LayoutsDataGridView.SelectedRows[0].DataBoundItem;
			if (layoutView == null)
				return;

			ILayoutItem layoutItem = layoutView.Layout;
			// This is the manager's own item, not a clone; Updating makes the save send SaveData
			// and is reset to None on cancel.
			layoutItem.State = ItemState.Updating;

			// Откроем окно групп
			GroupsList groupsList = new GroupsList(activeMatrixCtrl, layoutItem);
			groupsList.OnCheckLayoutName += OnCheckLayoutName;
			groupsList.OnTryToSaveLayout += OnTryToSaveLayout;

			// Отобразим окно
			DialogResult dialogResult = groupsList.ShowDialog(this);
			if (DialogResult.Cancel == dialogResult) // Пользователь отменил ввод
			{
                layoutItem.State = ItemState.None;
				return;
			}

			// Обновим список групп
			UpdateLayoutsList(activeMatrixCtrl.IndicatorLayoutManager.Items);
		}

		private void RemoveGroupButton_Click(object sender, EventArgs e)
		{
			List<ICustomItem> removeItems = new List<ICustomItem>();
			foreach (DataGridViewRow row in LayoutsDataGridView.SelectedRows)
			{
				// The as-cast skips rows that carry no LayoutView.
				LayoutView layoutView = row.DataBoundItem as LayoutView;
				if (layoutView != null)
				{
					// клон, что б не поменялась форма при изменении item
					ILayoutItem newItem = layoutView.Layout.Clone() as ILayoutItem;
					if (newItem != null)
					{
						// Removing is set on the clone only, so the item shown in the grid keeps
						// its state if the user cancels.
						newItem.State = ItemState.Removing;
						removeItems.Add(newItem);
					}
				}
			}

			if (removeItems.Count == 0)
				return;

			// Подтверждение удаления группы
		    string msg = removeItems.Count == 1 ? string.Format(Resources.RemoveLayoutQuest, removeItems[0].UserName) : Resources.RemoveLayoutsQuest;
			// One item gets a message with its name; several get the generic text.
			DialogResult dialogResult = MessageBox.Show(msg, Resources.Warning, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

			if (dialogResult == DialogResult.Cancel)
				return;

			// The result goes to this form's acyncResult, so the grid refreshes through
			// OnAcyncResultEvent.
			OnTryToRemoveLayout(this, removeItems, acyncResult);
		}

		private void SetDefaultLayoutButton_Click(object sender, EventArgs e)
		{
			if (LayoutsDataGridView.SelectedRows.Count == 0)
				return;

			LayoutView layoutView = (LayoutView)LayoutsDataGridView.SelectedRows[0].DataBoundItem;
			if (layoutView == null)
				return;

			// Only the user setting changes; Invalidate redraws the DefaultLayout column text.
			userSettings.DefaultLayoutId = layoutView.Layout.Id;
			LayoutsDataGridView.Invalidate();
		}

		/// <summary>
		/// проверка - есть ли уже расскадровка с таким именем
		/// </summary>
		private bool OnCheckLayoutName(ILayoutItem layoutItem)
		{
			// True when another item, with a different Id, already has this UserName. Example:
			// editing "A" with Id 1 while only Id 1 is named "A" returns false.
			return activeMatrixCtrl.IndicatorLayoutManager.Items.Exists(item => (item.UserName == layoutItem.UserName) && (item.Id != layoutItem.Id));
		}

		private void OnSelectionChanged(object sender, EventArgs e)
		{
			// Edit and set-default need exactly one row, remove accepts any nonzero count; the
			// context menu items follow the buttons.
			int count = LayoutsDataGridView.SelectedRows.Count;
			bool enabled = (count != 0);
			EditLayoutButton.Enabled = (count == 1);
			RemoveLayoutButton.Enabled = enabled;
			SetDefaultLayoutButton.Enabled = (count == 1);

			EditToolStripMenuItem.Enabled = EditLayoutButton.Enabled;
			RemoveToolStripMenuItem.Enabled = RemoveLayoutButton.Enabled;
			SetDefaultToolStripMenuItem.Enabled = SetDefaultLayoutButton.Enabled;

			if (count == 1)
			{
				LayoutView layoutView = (LayoutView)LayoutsDataGridView.SelectedRows[0].DataBoundItem;
				if (layoutView == null)
					return;

				ILayoutItem layout = layoutView.Layout;
				if (layout == null)
					return;

				// With one row selected, set-default is also disabled when that row already is the
				// default.
				SetDefaultToolStripMenuItem.Enabled = SetDefaultLayoutButton.Enabled = (layout.Id != userSettings.DefaultLayoutId);
			}
		}

		private void OnAcyncResultEvent(object result)
		{
			// Results other than SuccessResult leave the list as it is.
			if (result is SuccessResult)
			{
				// Обновим список групп
				UpdateLayoutsList(activeMatrixCtrl.IndicatorLayoutManager.Items);
			}
		}

		private void OnTryToSaveLayout(Form ownerForm, ILayoutItem item, IAcyncResult asyncResult)
		{
			// Определим тип запроса
			AsyncEventType getCommandId = AsyncEventType.None;
			// Creating and Updating map to SaveData and Removing to RemoveData; any other state
			// leaves None.
			switch (item.State)
			{
				case ItemState.Creating:
				case ItemState.Updating:
					getCommandId = AsyncEventType.SaveData;
				break;
				case ItemState.Removing:
					getCommandId = AsyncEventType.RemoveData;
				break;
			}

			// Отобразим окно асинхронного запроса
			AsyncRequestForm asyncRequestForm = new AsyncRequestForm(activeMatrixCtrl.IndicatorLayoutManager, getCommandId, item);

			// Отобразим окно
			asyncRequestForm.ShowDialog(ownerForm);

			// ShowDialog blocks, so ReplyResult is read only after the request form closes.
			asyncResult.ShowResult(asyncRequestForm.ReplyResult);
		}

		private void OnTryToRemoveLayout(Form ownerForm, List<ICustomItem> items, IAcyncResult asyncResult)
		{
			// Отобразим окно асинхронного запроса
            AsyncRequestForm asyncRequestForm = new AsyncRequestForm(activeMatrixCtrl.IndicatorLayoutManager, AsyncEventType.RemoveData, items);

			// Отобразим окно
			asyncRequestForm.ShowDialog(ownerForm);

			asyncResult.ShowResult(asyncRequestForm.ReplyResult);
		}

		private void OnCellClick(object sender, DataGridViewCellEventArgs e)
		{
			if ((e.RowIndex < 0) || (e.ColumnIndex < 0))
				return;
			// Column 0 is the active check-box column: clicking an inactive row makes it active,
			// and clicking the active row clears the selection.
			if (e.ColumnIndex == 0)
			{
				// Получим выделённую сущность
				LayoutView layoutView = (LayoutView)LayoutsDataGridView.Rows[e.RowIndex].DataBoundItem;
				if (layoutView == null)
					return;
				SelectedLayoutItem = (!layoutView.IsActiveLayout)? layoutView.Layout : null;
				LayoutsDataGridView.Invalidate();
			}
		}

		private void OnDoubleClick(object sender, EventArgs e)
		{
			// Double-click reuses the edit path.
			EditGroupButton_Click(sender, e);
		}

		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// A right click selects the row under the cursor so the context menu's actions
				// apply to that row.
				DataGridView.HitTestInfo hit = LayoutsDataGridView.HitTest(e.X, e.Y);
				if ((hit.RowIndex >= 0) && (LayoutsDataGridView.Rows.Count > hit.RowIndex))
				{
					// Пометим нажатый пункт как выделенный
					DataGridViewHelper.SelectRow(LayoutsDataGridView, hit.RowIndex);				
				}
			}
		}

	}
}
