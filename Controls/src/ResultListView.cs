/*
 * Defines a ListView view that exposes the item container style, the item template and a fixed
 * item width and height. A template or style can bind to these to lay items out in a wrap layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Controls
{
	public class ResultListView : ViewBase
	{
		public static readonly DependencyProperty ItemContainerStyleProperty = ItemsControl.ItemContainerStyleProperty.AddOwner(typeof(ResultListView));
		public static readonly DependencyProperty ItemTemplateProperty = ItemsControl.ItemTemplateProperty.AddOwner(typeof(ResultListView));
		/// <summary>
		/// AddOwner is called without new metadata, so ItemWidth and ItemHeight keep the defaults
		/// WrapPanel gives them.
		/// </summary>
		public static readonly DependencyProperty ItemWidthProperty = WrapPanel.ItemWidthProperty.AddOwner(typeof(ResultListView));
		public static readonly DependencyProperty ItemHeightProperty = WrapPanel.ItemHeightProperty.AddOwner(typeof(ResultListView));

		public Style ItemContainerStyle
		{
			get { return (Style)GetValue(ItemContainerStyleProperty); }
			set { SetValue(ItemContainerStyleProperty, value); }
		}

		public DataTemplate ItemTemplate
		{
			get { return (DataTemplate)GetValue(ItemTemplateProperty); }
			set { SetValue(ItemTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets the width of the item.
		/// </summary>
		public double ItemWidth
		{
			get { return (double)GetValue(ItemWidthProperty); }
			set { SetValue(ItemWidthProperty, value); }
		}

		/// <summary>
		/// Gets or sets the height of the item.
		/// </summary>
		public double ItemHeight
		{
			get { return (double)GetValue(ItemHeightProperty); }
			set { SetValue(ItemHeightProperty, value); }
		}
	}
}
