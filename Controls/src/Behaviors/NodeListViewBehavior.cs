/*
 * Mirrors a ListView's vertical scroll state into dependency properties and back. The scroll bar's
 * value is copied to VerticalOffset and the viewport height to ViewPortHeight, and setting
 * VerticalOffset scrolls the list. The ScrollViewer and its PART_VerticalScrollBar are looked up
 * once the ListView has loaded, either at once or from its Loaded event. IsLockUpdate brackets the
 * ListView with BeginInit and EndInit. The protected virtual *Base methods let derived behaviors
 * replace each step.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using Controls.Helpers;
using System.Windows.Controls;

namespace Controls.Behaviors
{
	
	public class NodeListViewBehavior : Behavior<ListView>
	{
		#region fields
		/// <summary>
		/// Both stay null until the ListView has loaded; OnDetaching and SetVerticalOffset check
		/// for that.
		/// </summary>
		protected ScrollBar _scrollBar;
		protected ScrollViewer _scrollViewer;
		#endregion

		#region dependency properties
		public bool IsLockUpdate
		{
			get { return (bool)this.GetValue(IsLockUpdateProperty); }
			set { SetValue(IsLockUpdateProperty, value); }
		}

		/// <summary>
		/// A change to true calls BeginInit on the ListView and a change back to false calls
		/// EndInit. Nothing happens when no ListView is attached.
		/// </summary>
		public static readonly DependencyProperty IsLockUpdateProperty = DependencyProperty.Register(
			"IsLockUpdate", typeof(bool), typeof(NodeListViewBehavior), new UIPropertyMetadata(false, OnIsLockUpdateChanged));

		public double VerticalOffset
		{
			get { return (double)this.GetValue(VerticalOffsetProperty); }
			set { SetValue(VerticalOffsetProperty, value); }
		}

		/// <summary>
		/// Works both ways: scroll bar movement writes this property, and setting it from outside
		/// scrolls the ScrollViewer. Scrolling then moves the bar to the same value. The equality
		/// check in ScrollBarValueChangedBase stops that from starting another round.
		/// </summary>
		public static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.Register(
			"VerticalOffset", typeof(double), typeof(NodeListViewBehavior), new UIPropertyMetadata(0.0, OnVerticalOffsetChanged));

		public double ViewPortHeight
		{
			get { return (double)this.GetValue(ViewPortHeightProperty); }
			set { SetValue(ViewPortHeightProperty, value); }
		}

		/// <summary>
		/// Output only, with no change callback. It is updated from ScrollChanged whenever the
		/// viewport height differs from the stored value.
		/// </summary>
		public static readonly DependencyProperty ViewPortHeightProperty = DependencyProperty.Register(
			"ViewPortHeight", typeof(double), typeof(NodeListViewBehavior));

		#endregion

		#region OnAttachedToVisual
		protected override void OnAttached()
		{
			base.OnAttached();

			this.OnAttachedToListViewHandler();
		}


		protected void OnAttachedToListViewHandler()
		{
			ListView listView = this.AssociatedObject;
			if (listView == null)
				return;

			// A loaded ListView already has its template children, so the lookup can run now.
			// Before loading they may not exist yet.
			if (listView.IsLoaded)
				this.LoadedHandlerBase(listView, new RoutedEventArgs());
			else
				listView.Loaded += this.LoadedHandler;

			
		}

		private void LoadedHandler(object sender, RoutedEventArgs e)
		{
			this.LoadedHandlerBase(sender, e);
		}

		protected virtual void LoadedHandlerBase(object sender, RoutedEventArgs e)
		{
			ListView listView = (ListView)sender;
			// Unsubscribes first so the lookup and the handler hookup run only once.
			listView.Loaded -= this.LoadedHandler;

			this._scrollViewer = Utils.FindVisualChild<ScrollViewer>(listView);
			if (this._scrollViewer == null)
				throw new Exception("ScrollViewer was not found");

			// Applies the template so its named parts exist before FindName is called on it.
			this._scrollViewer.ApplyTemplate();
			this._scrollViewer.ScrollChanged += ScrollViewerChangedHandler;

			//Get scrollable container
			this._scrollBar = (ScrollBar)this._scrollViewer.Template.FindName("PART_VerticalScrollBar", this._scrollViewer);
			if (this._scrollBar == null)
				throw new Exception("ScrollBar was not found");

			this._scrollBar.ValueChanged += ScrollBarValueChanged;
		}

		private void ScrollViewerChangedHandler(object sender, ScrollChangedEventArgs e)
		{
			this.ScrollViewerChangedHandlerBase(e);
		}

		protected virtual void ScrollViewerChangedHandlerBase(ScrollChangedEventArgs e)
		{
			if (this.ViewPortHeight != e.ViewportHeight)
			{
				this.ViewPortHeight = e.ViewportHeight;
			}
		}

		private void ScrollBarValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			this.ScrollBarValueChangedBase(e);
		}

		protected virtual void ScrollBarValueChangedBase(RoutedPropertyChangedEventArgs<double> e)
		{
			if (this.VerticalOffset != e.NewValue)
			{
				this.VerticalOffset = e.NewValue;
			}
		}
		#endregion

		#region OnAttachedToVisual

		protected override void OnDetaching()
		{
			if (this._scrollViewer != null) this._scrollViewer.ScrollChanged -= ScrollViewerChangedHandler;

			if (this._scrollBar != null) this._scrollBar.ValueChanged -= ScrollBarValueChanged;

			base.OnDetaching();
		}
		#endregion

		private static void OnIsLockUpdateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			var behavior = sender as NodeListViewBehavior;
			var associatedObject = behavior.AssociatedObject;

			if (associatedObject == null)
				return;

			if ((bool)e.NewValue)
			{
				associatedObject.BeginInit();
			}
			else
			{
				associatedObject.EndInit();
			}
		}

		private static void OnVerticalOffsetChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			var behavior = sender as NodeListViewBehavior;
			if (behavior != null)
			{
				behavior.SetVerticalOffset((double)e.NewValue);
			}
		}

		protected virtual void SetVerticalOffset(double index)
		{
			if (this._scrollViewer != null)
			{
				this._scrollViewer.ScrollToVerticalOffset(index);
			}
		}
	}
}
