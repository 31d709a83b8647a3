/*
 * Base storyboard that runs on one element: a subclass picks and fills a timeline, and a restart
 * stops any running run first.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace BriraVik.AnimationWork
{
	public abstract class AbstractStoryboard : Storyboard
	{
		protected FrameworkElement Elem { get; private set; }
		public bool IsActive { get; protected set; }

		public void ExtRestart(FrameworkElement element)
		{
			// Only the first element is kept; later arguments are ignored.
			if (Elem == null)
				Elem = element;

			if (IsActive)
				ExtStop();

			Timeline anim = GetAnimation();
			if (anim != null)
			{
				PrepareAnimation(anim);

				// Begun as controllable so ExtStop's Stop(Elem) can halt it.
				Begin(Elem, true);
				IsActive = true;
			}
		}

		public void ExtRestart()
		{
			if (Elem != null)
				ExtRestart(Elem);
		}

		public void ExtStop()
		{
			if (IsActive)
				Stop(Elem);
			IsActive = false;
		}

		public abstract Timeline GetAnimation();
		public abstract void PrepareAnimation(Timeline anim);
	}
}
