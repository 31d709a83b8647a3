/*
 * Places a button's icon and title inside a parent element by setting their left and top margins.
 * Each position is computed in one of two modes: automatic, from alignment settings and the title
 * height, or manual, from fractions stored on model.OriginalButton.
 * ApplyManuallyContentPositioningMode links the two by taking the automatic positions and writing
 * them back as those fractions, turning the current automatic layout into manual settings. The
 * icon size is set before the icon offsets are computed, because the automatic offsets read the
 * icon's Width and Height.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NJM.Model;
using BriraVik.NewDesign.Buttons.ViewModels;

namespace BriraVik.NewDesign.Buttons.Model
{
	public static class ButtonContentPositionHelper
	{
		public static void UpdateIconPosition(
			this Image icon_element,
			FrameworkElement parent,
			BaseButtonViewModel model,
			double title_actual_height)
		{
			// Runs before UpdateIconSize because that method reads IconCustomWidth and
			// IconCustomHeight in manual mode, and this call may have just seeded them.
			CheckImagePosition(model);
			UpdateIconSize(model, icon_element, parent, model.IconImage.Height, model.IconImage.Width);

			double iconLeftOffset;
			double iconTopOffset;

			if (model.OriginalButton.ContentPositioningMode == ContentPositioningModeEnum.Automatic)
			{
				iconLeftOffset = CalculateIconAutomaticLeftOffset(icon_element, parent, model);
				iconTopOffset = CalculateIconAutomaticTopOffset(icon_element, parent, model, title_actual_height);
			}
			else
			{
				iconLeftOffset = CalculateIconManualLeftOffset(icon_element, parent, model);
				iconTopOffset = CalculateIconManualTopOffset(icon_element, parent, model);
			}

			// Only the left and top margins carry the position; right and bottom stay zero.
			icon_element.Margin = new Thickness(
				iconLeftOffset.ToZeroIfNan(),
				iconTopOffset.ToZeroIfNan(),
				0,
				0);
		}

		/// <summary>
		/// In manual mode, when all four custom values are within 0.00001 of zero, seeds each with
		/// 0.5: the icon then takes half the parent in each direction and sits centred, e.g. parent
		/// 200 wide gives width 100 and left (200 - 100) * 0.5 = 50.
		/// </summary>
		private static void CheckImagePosition(BaseButtonViewModel model)
		{
			if (model.OriginalButton.ContentPositioningMode != ContentPositioningModeEnum.Manual)
			{
				return;
			}

			if (Math.Abs(model.OriginalButton.IconCustomHeight) > 0.00001
				|| Math.Abs(model.OriginalButton.IconCustomWidth) > 0.00001
				|| Math.Abs(model.OriginalButton.IconCustomLeftOffset) > 0.00001
				|| Math.Abs(model.OriginalButton.IconCustomTopOffset) > 0.00001)
			{
				return;
			}

			model.OriginalButton.IconCustomWidth = 0.5;
			model.OriginalButton.IconCustomHeight = 0.5;
			model.OriginalButton.IconCustomLeftOffset = 0.5;
			model.OriginalButton.IconCustomTopOffset = 0.5;
		}

		public static void UpdateTitlePosition(
			this TextBlock title_element,
			FrameworkElement parent,
			BaseButtonViewModel model)
		{
			double titleLeftOffset;
			double titleTopOffset;
			if (model.OriginalButton.ContentPositioningMode == ContentPositioningModeEnum.Automatic)
			{
				titleLeftOffset = CalculateTitleAutomaticLeftOffset(title_element, parent, model);
				titleTopOffset = CalculateTitleAutomaticTopOffset(title_element, parent, model);
			}
			else
			{
				titleLeftOffset = CalculateTitleManualLeftOffset(title_element, parent, model);
				titleTopOffset = CalculateTitleManualTopOffset(title_element, parent, model);
			}

			title_element.Margin = new Thickness(
				titleLeftOffset.ToZeroIfNan(),
				titleTopOffset.ToZeroIfNan(),
				0,
				0);
		}

		public static void ApplyManuallyContentPositioningMode(
			this BaseButtonViewModel model,
			Image icon_element,
			TextBlock title_element,
			FrameworkElement parent,
			double title_actual_height)
		{
			double icon_offset_left = CalculateIconAutomaticLeftOffset(icon_element, parent, model);
			double icon_offset_top = CalculateIconAutomaticTopOffset(icon_element, parent, model, title_actual_height);
			double title_offset_left = CalculateTitleAutomaticLeftOffset(title_element, parent, model);
			double title_offset_top = CalculateTitleAutomaticTopOffset(title_element, parent, model);

			// Joins a change group that is already open; otherwise opens one here and closes it at
			// the end, so the six values written below are grouped together.
			var groupIsStarted = model.Layout.UndoRedoManager.GroupChangingMode;
			if (!groupIsStarted)
			{
				model.Layout.UndoRedoManager.StartGroupChanging(null);
			}

			// The title is stored by its centre as a fraction of the parent: left 40, width 120,
			// parent 200 gives (40 + 60) / 200 = 0.5, which CalculateTitleManualLeftOffset turns
			// back into 200 * 0.5 - 60 = 40.
			model.OriginalButton.TitleCustomLeftOffset = (title_offset_left + title_element.ActualWidth.ToZeroIfNan() / 2) / parent.ActualWidth.ToZeroIfNan();
			model.OriginalButton.TitleCustomTopOffset = (title_offset_top + title_element.ActualHeight.ToZeroIfNan() / 2) / parent.ActualHeight.ToZeroIfNan();
			// The icon is stored as a fraction of the free space, so 0 is flush left and 1 flush
			// right: icon left 50, pad 200, icon 100 gives 50 / 100 = 0.5. When the icon fills the
			// pad, there is no free space and 0 is stored.
			double free_width = parent.ActualWidth.ToZeroIfNan() - icon_element.ActualWidth.ToZeroIfNan();
			double free_height = parent.ActualHeight.ToZeroIfNan() - icon_element.ActualHeight.ToZeroIfNan();
			model.OriginalButton.IconCustomLeftOffset = free_width > 0d ? icon_offset_left / free_width : 0d;
			model.OriginalButton.IconCustomTopOffset = free_height > 0d ? icon_offset_top / free_height : 0d;

			// Icon size is stored as a fraction of the parent, the same form UpdateIconSize
			// multiplies back in manual mode.
			model.OriginalButton.IconCustomHeight = icon_element.ActualHeight.ToZeroIfNan() / parent.ActualHeight.ToZeroIfNan();
			model.OriginalButton.IconCustomWidth = icon_element.ActualWidth.ToZeroIfNan() / parent.ActualWidth.ToZeroIfNan();

			if (!groupIsStarted)
			{
				model.Layout.UndoRedoManager.StopGroupChanging();
			}
		}

		/// <summary>
		/// In automatic mode the bitmap's aspect ratio is kept and the icon fits within the full
		/// parent width and half its height: parent 200 x 100 with a bitmap 100 wide and 50 high
		/// gives 200 * 50 / 100 = 100 &gt; 50, so height 50 and width 100; a bitmap 20 high gives
		/// 40, not above 50, so width 200 and height 40.
		/// </summary>
		private static void UpdateIconSize(
			this BaseButtonViewModel model,
			Image icon_element,
			FrameworkElement parent,
			double bitmap_height,
			double bitmap_width)
		{
			if (model.OriginalButton.ContentPositioningMode == ContentPositioningModeEnum.Automatic)
			{
				if (parent.ActualWidth.ToZeroIfNan() * bitmap_height / bitmap_width > parent.ActualHeight.ToZeroIfNan() / 2)
				{
					icon_element.Height = parent.ActualHeight.ToZeroIfNan() / 2;
					icon_element.Width = icon_element.Height * bitmap_width / bitmap_height;
				}
				else
				{
					icon_element.Width = parent.ActualWidth.ToZeroIfNan();
					icon_element.Height = icon_element.Width * bitmap_height / bitmap_width;
				}
			}
			else
			{
				// Manual mode ignores the bitmap's proportions and scales each side by its own
				// stored fraction.
				icon_element.Width = parent.ActualWidth.ToZeroIfNan() * model.OriginalButton.IconCustomWidth;
				icon_element.Height = parent.ActualHeight.ToZeroIfNan() * model.OriginalButton.IconCustomHeight;
			}
		}

		private static double CalculateIconAutomaticLeftOffset(Image icon_element, FrameworkElement parent, BaseButtonViewModel model)
		{
			switch (model.IconHorizontalAlignment)
			{
				case HorizontalAlignment.Left:
					return 0;
				case HorizontalAlignment.Right:
					return parent.ActualWidth.ToZeroIfNan() - icon_element.Width;
				case HorizontalAlignment.Center:
				default:
					return (parent.ActualWidth.ToZeroIfNan() - icon_element.Width) / 2;
			}
		}

		/// <summary>
		/// With IconAboveTitle the title sits at the bottom, otherwise at the top, and the icon is
		/// aligned within the remaining height: parent 100, icon 40, title 20 gives Center (100 -
		/// 40 - 20) / 2 = 20 above the title, or (100 - 40 + 20) / 2 = 40 below it, centred in
		/// 20..100.
		/// </summary>
		private static double CalculateIconAutomaticTopOffset(
			Image icon_element,
			FrameworkElement parent,
			BaseButtonViewModel model,
			double title_actual_height)
		{
			switch (model.IconVerticalAlignment)
			{
				case VerticalAlignment.Top:
					return model.IconAboveTitle ? 0 : title_actual_height;
				case VerticalAlignment.Bottom:
					return model.IconAboveTitle ? parent.ActualHeight.ToZeroIfNan() - icon_element.Height - title_actual_height : parent.ActualHeight.ToZeroIfNan() - icon_element.Height;
				case VerticalAlignment.Center:
				default:
					return model.IconAboveTitle ? 
						(parent.ActualHeight.ToZeroIfNan() - icon_element.Height - title_actual_height) / 2 : 
						(parent.ActualHeight.ToZeroIfNan() - icon_element.Height + title_actual_height) / 2;
			}
		}

		/// <summary>
		/// Left and Right alignment keep the title 2 units from the edge; Center and any other
		/// value centre it.
		/// </summary>
		private static double CalculateTitleAutomaticLeftOffset(
			this TextBlock title_element,
			FrameworkElement parent,
			BaseButtonViewModel model)
		{
			switch (model.Title.HorizontalAlignment)
			{
				case HorizontalAlignment.Left:
					return 2;
				case HorizontalAlignment.Right:
					return parent.ActualWidth.ToZeroIfNan() - title_element.ActualWidth.ToZeroIfNan() - 2;
				case HorizontalAlignment.Center:
				default:
					return (parent.ActualWidth.ToZeroIfNan() - title_element.ActualWidth.ToZeroIfNan()) / 2;
			}
		}

		private static double CalculateTitleAutomaticTopOffset(
			this TextBlock title_element,
			FrameworkElement parent,
			BaseButtonViewModel model)
		{
			return model.IconAboveTitle ? 
				parent.ActualHeight.ToZeroIfNan() - title_element.ActualHeight.ToZeroIfNan() : 
				0;
		}

		/// <summary>
		/// Inverse of the icon left fraction written by ApplyManuallyContentPositioningMode.
		/// </summary>
		private static double CalculateIconManualLeftOffset(Image icon_element, FrameworkElement parent, BaseButtonViewModel model)
		{
			return (parent.ActualWidth.ToZeroIfNan() - icon_element.ActualWidth.ToZeroIfNan()) * model.OriginalButton.IconCustomLeftOffset;
		}

		private static double CalculateIconManualTopOffset(Image icon_element, FrameworkElement parent, BaseButtonViewModel model)
		{
			return (parent.ActualHeight.ToZeroIfNan() - icon_element.ActualHeight.ToZeroIfNan()) * model.OriginalButton.IconCustomTopOffset;
		}

		private static double CalculateTitleManualLeftOffset(
			this TextBlock title_element,
			FrameworkElement parent,
			BaseButtonViewModel model)
		{
			// A title wider than the parent is centred, giving a negative offset so it overhangs
			// both sides equally, e.g. parent 100 and title 140 give -20.
			if (parent.ActualWidth.ToZeroIfNan() < title_element.ActualWidth.ToZeroIfNan())
			{
				return (parent.ActualWidth.ToZeroIfNan() - title_element.ActualWidth.ToZeroIfNan()) / 2;
			}

			var title_left_offset = parent.ActualWidth.ToZeroIfNan() * model.OriginalButton.TitleCustomLeftOffset - title_element.ActualWidth.ToZeroIfNan() / 2;
			// The offset is passed through LimitValue with 0 and the free width as bounds, so the
			// stored centre cannot push the title past either edge.
			title_left_offset = title_left_offset.LimitValue(0, parent.ActualWidth.ToZeroIfNan() - title_element.ActualWidth.ToZeroIfNan());

			return title_left_offset;
		}

		private static double CalculateTitleManualTopOffset(
			this TextBlock title_element,
			FrameworkElement parent,
			BaseButtonViewModel model)
		{
			// Same rules as the left offset, applied to heights and TitleCustomTopOffset.
			if (parent.ActualHeight.ToZeroIfNan() < title_element.ActualHeight.ToZeroIfNan())
			{
				return (parent.ActualHeight.ToZeroIfNan() - title_element.ActualHeight.ToZeroIfNan()) / 2;
			}

			var title_left_offset = parent.ActualHeight.ToZeroIfNan() * model.OriginalButton.TitleCustomTopOffset - title_element.ActualHeight.ToZeroIfNan() / 2;
			title_left_offset = title_left_offset.LimitValue(0, parent.ActualHeight.ToZeroIfNan() - title_element.ActualHeight.ToZeroIfNan());

			return title_left_offset;
		}
	}
}
