/*
 * Wraps a ButtonLink between two button view models and writes AutoStart changes back into the
 * underlying links. AutoStart edits this link. AutoStartPrev edits the opposite link, the one that
 * points from the linked button back to Button. Name and PageName are read from Parent.
 */
using System.Linq;
using BriraVik.NewDesign.Buttons.ViewModels;
using NJM.Model;

namespace BriraVik.NewDesign.ButtonLinks
{
	public class ButtonLinkViewModel : Utils.BaseNotifier
	{
		private bool _autoStart;
		private bool _autoStartPrev;

		public BaseButtonViewModel Parent { get; private set; }

		public BaseButtonViewModel Button { get; private set; }

		public ButtonLink OriginalLink { get; private set; }

		public bool AutoStart
		{
			get { return _autoStart; }
			set
			{
				if (_autoStart == value)
				{
					return;
				}
				OriginalLink.AutoStart = value;
				_autoStart = value;
				OnPropertyChanged("AutoStart");
			}
		}

		public bool AutoStartPrev
		{
			get { return _autoStartPrev; }
			set
			{
				if (_autoStartPrev == value)
				{
					return;
				}

				// First throws if no layout button has the link's target id, or if that button has
				// no NextButtons entry pointing back to Button. Both links must therefore exist
				// before this setter runs.
				var linkedButton = Parent.Layout.LayoutButtons.First(c => c.OriginalButton.Id == OriginalLink.BtnId);
				var buttonLink =
					linkedButton.OriginalButton.NextButtons.First(c => c.BtnId == Button.OriginalButton.Id);

				buttonLink.AutoStart = value;
				_autoStartPrev = value;
				OnPropertyChanged("AutoStartPrev");
			}
		}

		public object Tag { get; set; }

		public ButtonLinkViewModel(ButtonLink original_link, BaseButtonViewModel parent, BaseButtonViewModel button)
		{
			OriginalLink = original_link;
			_autoStart = original_link.AutoStart;
			// AutoStartPrev starts from this link's own AutoStart value, not from the opposite
			// link.
			_autoStartPrev = original_link.AutoStart;
			Parent = parent;
			Button = button;
		}

		public string Name
		{
			get { return GetButtonName(); }
		}

		public string PageName
		{
			get { return GetPageName(); }
		}

		private string GetButtonName()
		{
			// Returns null when Parent or its button is missing, rather than throwing.
			var name = Parent == null || Parent.OriginalButton == null ? null : Parent.OriginalButton.Title;
			return name;
		}

		private string GetPageName()
		{
			var name = Parent == null || Parent.OriginalPage == null ? null : Parent.OriginalPage.Title;
			return name;
		}
	}
}
