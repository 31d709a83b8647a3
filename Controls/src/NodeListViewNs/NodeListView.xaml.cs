namespace Controls.NodeListViewNs
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using Behaviors;
	using TORBEVIA.Diagnostics;
	using ViewModels;

	/// <summary>
	/// Interaction logic for NodeListView.xaml
	/// </summary>
	public partial class NodeListView : ListView
	{
		/// <summary>
		/// Model depency property.
		/// </summary>
		public static readonly DependencyProperty ModelProperty =
			DependencyProperty.Register("Model", typeof(NodeCollectionView), typeof(NodeListView),
				new PropertyMetadata(null, PropertyChangedCallback));

		/// <summary>
		/// One instance of each behavior per view; they are attached once and only rebound when the
		/// model changes.
		/// </summary>
		readonly ListViewColumnsSourceBehavior2 _columnsBehavior = new ListViewColumnsSourceBehavior2();
		readonly ListViewMultipleSelectionBehavior _multipleSelectionBehavior = new ListViewMultipleSelectionBehavior();
		readonly NodeListViewHeaderMenuBehavior _headerMenuBehavior = new NodeListViewHeaderMenuBehavior();

		public NodeListView()
		{
			InitializeComponent();
			// Extended mode is needed so the multiple-selection behavior can track more than one
			// selected row.
			SelectionMode = SelectionMode.Extended;
		}

		/// <summary>
		/// Current <c>NodeCollectionView</c> that supplies columns, items and selection.
		/// </summary>
		public NodeCollectionView Model
		{
			get
			{
				return (NodeCollectionView)GetValue(ModelProperty);
			}
			set
			{
				SetValue(ModelProperty, value);
			}
		}

		private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			var listView = dependencyObject as NodeListView;
			var model = e.NewValue as NodeCollectionView;
			// A null model is ignored, so the bindings and behaviors from the previous model stay
			// in place.
			if (listView != null && model != null)
			{
				// Setup columns behavior.
				if (!listView._columnsBehavior.HasAssociatedObject)
					listView._columnsBehavior.Attach(listView);
				var columnsBinding = new Binding("Columns")
				{
					Source = model,
					Mode = BindingMode.OneWay,
				};
				// OneWay, since the column set is owned by the model and the view only reflects
				// it.
				BindingOperations.SetBinding(listView._columnsBehavior, ListViewColumnsSourceBehavior2.ColumnsSourceProperty, columnsBinding);

				// Setup multiple selection for listview.
				if (!listView._multipleSelectionBehavior.HasAssociatedObject)
					listView._multipleSelectionBehavior.Attach(listView);

				// TwoWay so selection made in the view flows back to the model's SelectedItems and
				// model changes reach the view.
				var selectedItemsBinding = new Binding("SelectedItems")
				{
					Source = model,
					Mode = BindingMode.TwoWay,
				};
				BindingOperations.SetBinding(listView._multipleSelectionBehavior, ListViewMultipleSelectionBehavior.SelectedItemsProperty, selectedItemsBinding);

				//------------------------------------------------------------------------
				// Setup binding for all properties except Columns.
				// BindingOperations.SetBinding method checks every DepencyProperty for binding expression.
				// In our case we sure that there are no any bindings for all properties.
				// Visual Studio can helps to find out any DependencyProperty with already set binding by inserting
				// DebugHelper.PropertyChangedCheckDP(this); in every property changed callback of ListView.
				// 3.1.2014. Model.Columns is used in ItemBind template and somehow in ListView
				// and setup from xaml as binding. It sometimes generates infinite column recreation during
				// initialization. As a result columns are not displayed because GridView.Clomns are emptied
				// each time during infinite loop..
				//------------------------------------------------------------------------
				PropertyChangedCheckDP(listView);
				var binding = new Binding("SelectedItem")
				{
					Source = model,
					Mode = BindingMode.TwoWay,
				};
				BindingOperations.SetBinding(listView, SelectedItemProperty, binding);

				binding = new Binding("Items")
				{
					Source = model,
					Mode = BindingMode.OneWay,
				};
				BindingOperations.SetBinding(listView, ItemsSourceProperty, binding);

				// Setup HeaderMenu behavior.
				listView._headerMenuBehavior.Columns = model.Columns;
				if (!listView._headerMenuBehavior.HasAssociatedObject)
					listView._headerMenuBehavior.Attach(listView);
			}
		}

		/// <summary>
		/// Exists only in DEBUG builds; it asserts when SelectedItem or ItemsSource already carry a
		/// binding before the model bindings are set.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		private static void PropertyChangedCheckDP(DependencyObject dpObj)
		{
			var props = new[] {
				SelectedItemProperty,
				ItemsSourceProperty,
			};
			foreach (var item in props)
			{
				var expr = BindingOperations.GetBindingExpression(dpObj, item);
				if (expr != null)
				{
					Debug.Assert(false);
				}
			}
		}
	}
}
