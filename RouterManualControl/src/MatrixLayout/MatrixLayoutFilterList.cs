/*
 * Shows the matrix control's layouts in a grid, sorted by user name, and lets the user add, edit,
 * remove and activate them. Add and edit open a LayoutFilter dialog and hand it two callbacks: one
 * checks for duplicate names, the other saves through a modal AsyncRequestForm. Remove and
 * activation changes send cloned items through AsyncRequestForm and report the reply to the shared
 * acyncResult. When that reply is a SuccessResult, the list is reloaded from the layout manager.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using D3API.Common.Generic;
using MatrixTypes;
using RouterManualControl;
using RouterManualControl.CommonForms;

namespace RouterManualControl.MatrixLayout
{
  public partial class MatrixLayoutFilterList : Form
  {
    /// <summary>
    /// Wraps a layout item so the grid columns can bind to IsActiveLayout, Name and Layout through
    /// their DataPropertyName values.
    /// </summary>
    private class MatrixLayoutView
    {
      private IMatrixLayoutItem layoutItem;
      
      public MatrixLayoutView(IMatrixLayoutItem layout)
      {
        layoutItem = layout;
      }

      public bool IsActiveLayout
      {
        get
        {
          return layoutItem.Active;
        }
      }

      public string Name
      {
        get
        {
          return layoutItem.UserName;
        }
      }

      public IMatrixLayoutItem Layout
      {
        get 
        { 
          return layoutItem; 
        }
        set 
        { 
          layoutItem = value; 
        }
      }
    }

    IMatrixControl activeMatrixCtrl;

    /// <summary>
    /// Shared by removal and activation saves; its event reloads the grid only when the reply is a
    /// SuccessResult.
    /// </summary>
    private IAcyncResult acyncResult = new AcyncResult();

    /// <summary>
    /// Returns the first layout flagged active, not the row highlighted in the grid; null when none
    /// is active.
    /// </summary>
    public IMatrixLayoutItem SelectedLayoutItem
    {
      get
      {
        MatrixLayoutView view = FindSelectedLayout();
        if (view != null)
        {
          return view.Layout;
        }
        return null;
      }
    }

    public MatrixLayoutFilterList(IMatrixControl matrix)
    {
      InitializeComponent();

      activeMatrixCtrl = matrix;

      // Edit and remove stay disabled until OnSelectionChanged sees a selected row.
      EditLayoutButton.Enabled = false;
      RemoveLayoutButton.Enabled = false;

      UpdateLayoutsList(activeMatrixCtrl.MatrixLayoutManager.Items);

      acyncResult.OnAcyncResultEvent += new AcyncResultEvent(OnAcyncResultEvent);
    }

    private void OnFormClosed(object sender, FormClosedEventArgs e)
    {
    }

    private void UpdateLayoutsList(D3API.Common.Generic.ThreadSafeList<ICustomItem> customItems)
    {
      // The selected row index is read before DataSource is replaced, and only an index above zero
      // is reselected afterwards.
      int selectedIndex = DataGridViewHelper.GetFirstSelectedItem(LayoutsDataGridView);
      
      List<MatrixLayoutView> layouts = new List<MatrixLayoutView>();
      foreach (ICustomItem customItem in customItems)
      {
        // Each item must be a MatrixLayoutItem; any other ICustomItem makes this cast throw
        // InvalidCastException.
        layouts.Add(new MatrixLayoutView((MatrixLayoutItem)customItem));
      }

      // Orders rows by UserName with string.CompareTo, which is culture-aware; a pair where either
      // Layout is null compares as equal.
      layouts.Sort(delegate(MatrixLayoutView item1, MatrixLayoutView item2)
      {
        if (item1.Layout != null && item2.Layout != null)
        {
          return item1.Layout.UserName.CompareTo(item2.Layout.UserName);
        }
        return 0;
      });

      LayoutsDataGridView.DataSource = layouts;
      LayoutsDataGridView.Invalidate();

      if (selectedIndex > 0)
      {
        DataGridViewHelper.SelectRow(LayoutsDataGridView, selectedIndex);
      }
    }

    /// <summary>
    /// Returns the view whose Layout.Id equals layoutId, or null when the grid is not bound to a
    /// list of views or no view matches.
    /// </summary>
    private MatrixLayoutView GetLayoutViewById(string layoutId)
    {
      List<MatrixLayoutView> views = LayoutsDataGridView.DataSource as List<MatrixLayoutView>;
      if (views == null)
      {
        return null;
      }

      return views.Find(delegate(MatrixLayoutView view)
      {
        return view.Layout.Id == layoutId;
      });
    }

    private void AddGroupButton_Click(object sender, EventArgs e)
    {
      // A fresh GUID id and the Creating state make OnTryToSaveLayout send this item as SaveData.
      IMatrixLayoutItem newLayout = new MatrixLayoutItem();
      newLayout.Id = Guid.NewGuid().ToString();
      newLayout.State = ItemState.Creating;

      LayoutFilter filter = new LayoutFilter(activeMatrixCtrl, newLayout);

      filter.OnCheckLayoutName += new CheckLayoutName(OnCheckLayoutName);

      filter.OnTryToSaveLayout += new TryToSaveLayout(OnTryToSaveLayout);

      // On Cancel nothing is reloaded; any other dialog result reloads the whole list from the
      // manager.
      if (DialogResult.Cancel == filter.ShowDialog(this))
      {
        return;
      }

      UpdateLayoutsList(activeMatrixCtrl.MatrixLayoutManager.Items);
     
    }

    private void EditGroupButton_Click(object sender, EventArgs e)
    {
      if (LayoutsDataGridView.SelectedRows.Count == 0)
      {
        return;
      }

      MatrixLayoutView layoutView = (MatrixLayoutView)LayoutsDataGridView.SelectedRows[0].DataBoundItem;
      if (layoutView == null)
      {
        return;
      }

      // The bound item is edited in place, not cloned, so on Cancel its State must be put back to
      // None.
      IMatrixLayoutItem modifiedLayout = layoutView.Layout; 
      modifiedLayout.State = ItemState.Updating;

      LayoutFilter filter = new LayoutFilter(activeMatrixCtrl, modifiedLayout);

      filter.OnCheckLayoutName += new CheckLayoutName(OnCheckLayoutName);

      filter.OnTryToSaveLayout += new TryToSaveLayout(OnTryToSaveLayout);

      if (DialogResult.Cancel == filter.ShowDialog(this))
      {
        modifiedLayout.State = ItemState.None;
        return;
      }

      UpdateLayoutsList(activeMatrixCtrl.MatrixLayoutManager.Items);

    }

    private void RemoveGroupButton_Click(object sender, EventArgs e)
    {
      List<ICustomItem> items = new List<ICustomItem>();
      
      foreach (DataGridViewRow row in LayoutsDataGridView.SelectedRows)
      {
        MatrixLayoutView layoutView = row.DataBoundItem as MatrixLayoutView;
        if (layoutView == null)
        {
          continue;
        }

        // Removal works on clones marked Removing, so the bound originals keep their state; a row
        // whose clone is not a MatrixLayoutItem is skipped.
        MatrixLayoutItem cloneItem = (layoutView.Layout as ICloneable).Clone() as MatrixLayoutItem;
        if (cloneItem == null)
        {
          continue;
        }

        cloneItem.State = ItemState.Removing;

        items.Add(cloneItem);
      }

      if (items.Count == 0)
      {
        return;
      }

      // With one item the question names it by formatting the resource text; with several it uses
      // a generic question.
      string question = items.Count == 1 ? string.Format(Properties.Resources.DeleteFilterQuest, items[0].UserName) : Properties.Resources.DeleteFiltersQuest;
      DialogResult result = MessageBox.Show(question, RouterManualControl.Properties.Resources.Warning, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
      if (result == DialogResult.Cancel)
      {
        return;
      }

      // All chosen items go in one request; the grid refreshes through the acyncResult event.
      OnTryToRemoveLayout(this, items, acyncResult);
    }

    /// <summary>
    /// True when a different item (other Id) already uses this UserName. Example: saving "Main"
    /// with id 1 while id 2 is also "Main" gives true; if only id 1 is "Main", it gives false.
    /// </summary>
    private bool OnCheckLayoutName(IMatrixLayoutItem layoutItem)
    {
      return activeMatrixCtrl.MatrixLayoutManager.Items.Exists(delegate(ICustomItem item)
      {
        return item.UserName == layoutItem.UserName && item.Id != layoutItem.Id;
      });      
    }

    private void OnSelectionChanged(object sender, EventArgs e)
    {
      int selectedCount = LayoutsDataGridView.SelectedRows.Count;

      bool selected = selectedCount != 0;

      // Edit needs exactly one selected row; remove accepts any nonzero count. The context menu
      // items follow the toolbar buttons.
      EditLayoutButton.Enabled = selectedCount == 1;
      RemoveLayoutButton.Enabled = selected;
      EditToolStripMenuItem.Enabled = EditLayoutButton.Enabled;
      RemoveToolStripMenuItem.Enabled = RemoveLayoutButton.Enabled;
    }

    private void OnAcyncResultEvent(object result)
    {
      if (result is SuccessResult)
      {
        UpdateLayoutsList(activeMatrixCtrl.MatrixLayoutManager.Items);
      }
    }

    /// <summary>
    /// Creating and Updating map to SaveData and Removing maps to RemoveData; any other state
    /// leaves None. The modal dialog blocks until a reply arrives, and that reply goes to
    /// asyncResult.
    /// </summary>
    private void OnTryToSaveLayout(Form ownerForm, IMatrixLayoutItem item, IAcyncResult asyncResult)
    {
      AsyncEventType eventType = AsyncEventType.None;
      switch (item.State)
      {
        case ItemState.Creating:
        case ItemState.Updating:
          eventType = AsyncEventType.SaveData;
          break;
        case ItemState.Removing:
          eventType = AsyncEventType.RemoveData;
          break;
      }

      AsyncRequestForm asyncForm = new AsyncRequestForm(activeMatrixCtrl.MatrixLayoutManager, eventType, item);
      asyncForm.ShowDialog(ownerForm);

      asyncResult.ShowResult(asyncForm.ReplyResult);
    }

    private void OnTryToRemoveLayout(Form ownerForm, List<ICustomItem> items, IAcyncResult asyncResult)
    {
      AsyncRequestForm asyncForm = new AsyncRequestForm(activeMatrixCtrl.MatrixLayoutManager, AsyncEventType.RemoveData, items);
      asyncForm.ShowDialog(ownerForm);

      asyncResult.ShowResult(asyncForm.ReplyResult);
    }

    private void OnCellClick(object sender, DataGridViewCellEventArgs e)
    {
      if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

      // Column 0 is the active check box column. Example: layout A is active and B is clicked; A
      // is saved as inactive, then B flips from false to true and is saved. Clicking A itself only
      // saves it as inactive.
      if (e.ColumnIndex == 0)
      {
        MatrixLayoutView layoutView = (MatrixLayoutView)LayoutsDataGridView.Rows[e.RowIndex].DataBoundItem;
        if (layoutView == null)
        {
          return;
        }

        MatrixLayoutView selectedLayout = FindSelectedLayout();
        if (selectedLayout != null && selectedLayout.Layout.Id == layoutView.Layout.Id)
        {
          layoutView.Layout.Active = false;
          SaveLayoutItem(layoutView.Layout);
          return;
        }
        if (selectedLayout != null)
        {
          selectedLayout.Layout.Active = false;
          SaveLayoutItem(selectedLayout.Layout);
        }

        layoutView.Layout.Active = !layoutView.Layout.Active;

        SaveLayoutItem(layoutView.Layout);
      }
    }

    private void OnDoubleClick(object sender, EventArgs e)
    {
      EditGroupButton_Click(sender, e);
    }
    
    private void OnMouseDown(object sender, MouseEventArgs e)
    {
      // A right click selects the row under the pointer, so the context menu acts on that row.
      if (e.Button == System.Windows.Forms.MouseButtons.Right)
      {
        DataGridView.HitTestInfo result = LayoutsDataGridView.HitTest(e.X, e.Y);
        if (result.RowIndex >= 0 && LayoutsDataGridView.Rows.Count > result.RowIndex)
        {
          DataGridViewHelper.SelectRow(LayoutsDataGridView, result.RowIndex);
        }
      }
    }

    /// <summary>
    /// Finds the first view whose layout is active; null if none is active or the grid is not bound
    /// to a list of views.
    /// </summary>
    private MatrixLayoutView FindSelectedLayout()
    {
      List<MatrixLayoutView> views = LayoutsDataGridView.DataSource as List<MatrixLayoutView>;
      if (views == null)
      {
        return null;
      }

      return views.Find(delegate(MatrixLayoutView x)
      {
        return x.IsActiveLayout;
      });
    }

    private void SaveLayoutItem(IMatrixLayoutItem item)
    {
      // The bound item already carries the new Active value; a clone marked Updating is what gets
      // sent, so the original's State is left as it was.
      IMatrixLayoutItem modifiedLayout = (IMatrixLayoutItem)(item as ICloneable).Clone();
      modifiedLayout.State = ItemState.Updating;
      OnTryToSaveLayout(this, modifiedLayout, acyncResult);
    }

  }
}
