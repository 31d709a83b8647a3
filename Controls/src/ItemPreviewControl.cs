/*
 * A templated preview control that carries a media duration and progress and turns mouse clicks
 * into commands. A right click runs CancelCommand. A left click runs ProgressCommand with the
 * click position as a fraction of the control's width. The two time properties are inheritable
 * attached properties, so elements inside the template can read them without explicit bindings.
 */
using TORBEVIA.Media;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Controls
{
	public class ItemPreviewControl : Control
	{
		/// <summary>
		/// Inherits means a value set on this control flows down to descendants in the visual tree,
		/// and it can also be set on other elements as an attached property.
		/// </summary>
		public static readonly DependencyProperty DurationProperty = DependencyProperty.RegisterAttached("Duration", typeof(MediaTime), typeof(ItemPreviewControl),
						new FrameworkPropertyMetadata(new MediaTime(), FrameworkPropertyMetadataOptions.Inherits));

		public static readonly DependencyProperty ProgressProperty = DependencyProperty.RegisterAttached("Progress", typeof(MediaTime), typeof(ItemPreviewControl),
						new FrameworkPropertyMetadata(new MediaTime(), FrameworkPropertyMetadataOptions.Inherits));

		public static readonly DependencyProperty ProgressCommandProperty = DependencyProperty.Register("ProgressCommand", typeof(ICommand), typeof(ItemPreviewControl), new FrameworkPropertyMetadata(null));
		public static readonly DependencyProperty CancelCommandProperty = DependencyProperty.Register("CancelCommand", typeof(ICommand), typeof(ItemPreviewControl), new FrameworkPropertyMetadata(null));
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(ItemPreviewControl));

		static ItemPreviewControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ItemPreviewControl), new FrameworkPropertyMetadata(typeof(ItemPreviewControl)));
		}

		public ItemPreviewControl()
		{
			// Registered in the constructor so every instance handles mouse presses that reach it.
			AddHandler(MouseDownEvent, new MouseButtonEventHandler(MouseButtonDownEventHandler));
		}

		public MediaTime Duration
		{
			get { return (MediaTime)GetValue(DurationProperty); }
			set { SetValue(DurationProperty, value); }
		}

		public MediaTime Progress
		{
			get { return (MediaTime)GetValue(ProgressProperty); }
			set { SetValue(ProgressProperty, value); }
		}

		public ICommand ProgressCommand
		{
			get { return (ICommand)GetValue(ProgressCommandProperty); }
			set { SetValue(ProgressCommandProperty, value); }
		}
		public ICommand CancelCommand
		{
			get { return (ICommand)GetValue(CancelCommandProperty); }
			set { SetValue(CancelCommandProperty, value); }
		}

		void MouseButtonDownEventHandler(object sender, MouseButtonEventArgs e)
		{
			// The second press of a double click has ClickCount 2 and is ignored, so a double
			// click runs a command only once.
			if (e.ClickCount > 1)
				return;
			switch (e.ChangedButton)
			{
				case MouseButton.Right:
					// The cancel command gets a null parameter and runs only if it reports it can
					// execute.
					if (CancelCommand != null && CancelCommand.CanExecute(null))
						CancelCommand.Execute(null);
					break;
				case MouseButton.Left:
					if (ProgressCommand != null)
					{
						var posX = e.GetPosition(this).X;
						// Converts the click into a fraction of the width; a click at x = 150 on a
						// 300-wide control gives 0.5.
						var ratio = posX / ActualWidth;
						// Before layout ActualWidth can be 0, giving NaN or infinity, which must
						// not reach the command.
						if (double.IsNaN(ratio) || double.IsInfinity(ratio))
							return;
						if (ProgressCommand.CanExecute(ratio))
							ProgressCommand.Execute(ratio);
					}
					break;
			}
		}

		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}
	}
}
