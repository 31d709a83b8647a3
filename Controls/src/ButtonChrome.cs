/*
 * Content control with five boolean visual-state properties (checked, enabled, focused, mouse
 * over, pressed) that button templates set and styles react to. Each property's change callback
 * casts the sender and passes the old and new values to a protected virtual hook, which is empty
 * here, so subclasses can respond in code. The static constructor points the default style key at
 * this type, so a theme style keyed to ButtonChrome applies.
 */
using System.Windows;
using System.Windows.Controls;

namespace Controls
{
	/// <summary>
	/// A content control used in implementing controls that derive from ButtonBase.
	/// </summary>
	public class ButtonChrome : ContentControl
	{
		#region dependency properties

		/// <summary>
		/// Defaults to false. The static callback ignores senders that are not ButtonChrome.
		/// </summary>
		public static readonly DependencyProperty RenderCheckedProperty =
			DependencyProperty.Register("RenderChecked", typeof(bool), typeof(ButtonChrome),
				new UIPropertyMetadata(false, OnRenderCheckedChanged));
		public bool RenderChecked
		{
			get
			{
				return (bool)GetValue(RenderCheckedProperty);
			}
			set
			{
				SetValue(RenderCheckedProperty, value);
			}
		}
		private static void OnRenderCheckedChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			ButtonChrome chrome = o as ButtonChrome;
			if (chrome != null)
				chrome.OnRenderCheckedChanged((bool)e.OldValue, (bool)e.NewValue);
		}
		/// <summary>
		/// Empty hook for subclasses. The property system calls it only when the effective value
		/// actually changes.
		/// </summary>
		protected virtual void OnRenderCheckedChanged(bool oldValue, bool newValue)
		{
		}
		/// <summary>
		/// Unlike the other four properties this one defaults to true, so a chrome renders as
		/// enabled until it is told otherwise.
		/// </summary>
		public static readonly DependencyProperty RenderEnabledProperty =
			DependencyProperty.Register("RenderEnabled", typeof(bool), typeof(ButtonChrome),
				new UIPropertyMetadata(true, OnRenderEnabledChanged));
		public bool RenderEnabled
		{
			get
			{
				return (bool)GetValue(RenderEnabledProperty);
			}
			set
			{
				SetValue(RenderEnabledProperty, value);
			}
		}
		private static void OnRenderEnabledChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			ButtonChrome chrome = o as ButtonChrome;
			if (chrome != null)
				chrome.OnRenderEnabledChanged((bool)e.OldValue, (bool)e.NewValue);
		}
		protected virtual void OnRenderEnabledChanged(bool oldValue, bool newValue)
		{
		}
		public static readonly DependencyProperty RenderFocusedProperty =
			DependencyProperty.Register("RenderFocused", typeof(bool), typeof(ButtonChrome),
				new UIPropertyMetadata(false, OnRenderFocusedChanged));
		public bool RenderFocused
		{
			get
			{
				return (bool)GetValue(RenderFocusedProperty);
			}
			set
			{
				SetValue(RenderFocusedProperty, value);
			}
		}
		private static void OnRenderFocusedChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			ButtonChrome chrome = o as ButtonChrome;
			if (chrome != null)
				chrome.OnRenderFocusedChanged((bool)e.OldValue, (bool)e.NewValue);
		}
		protected virtual void OnRenderFocusedChanged(bool oldValue, bool newValue)
		{
		}
		public static readonly DependencyProperty RenderMouseOverProperty =
			DependencyProperty.Register("RenderMouseOver", typeof(bool), typeof(ButtonChrome),
				new UIPropertyMetadata(false, OnRenderMouseOverChanged));
		public bool RenderMouseOver
		{
			get
			{
				return (bool)GetValue(RenderMouseOverProperty);
			}
			set
			{
				SetValue(RenderMouseOverProperty, value);
			}
		}
		private static void OnRenderMouseOverChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			ButtonChrome chrome = o as ButtonChrome;
			if (chrome != null)
				chrome.OnRenderMouseOverChanged((bool)e.OldValue, (bool)e.NewValue);
		}
		protected virtual void OnRenderMouseOverChanged(bool oldValue, bool newValue)
		{
		}
		public static readonly DependencyProperty RenderPressedProperty =
			DependencyProperty.Register("RenderPressed", typeof(bool), typeof(ButtonChrome),
				new UIPropertyMetadata(false, OnRenderPressedChanged));
		public bool RenderPressed
		{
			get
			{
				return (bool)GetValue(RenderPressedProperty);
			}
			set
			{
				SetValue(RenderPressedProperty, value);
			}
		}
		private static void OnRenderPressedChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			ButtonChrome chrome = o as ButtonChrome;
			if (chrome != null)
				chrome.OnRenderPressedChanged((bool)e.OldValue, (bool)e.NewValue);
		}
		protected virtual void OnRenderPressedChanged(bool oldValue, bool newValue)
		{
		}
		#endregion // dependency properties

		/// <summary>
		/// Without this override the control would keep the ContentControl default style key and
		/// not pick up a style made for ButtonChrome.
		/// </summary>
		static ButtonChrome()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonChrome), new FrameworkPropertyMetadata(typeof(ButtonChrome)));
		}
	}
}
