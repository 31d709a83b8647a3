/*
 * A singleton created at type initialization that holds the AnimProps instance used as the root of
 * AnimatedResourceExtension binding paths.
 */
using Infrastructure.Prism;

namespace BriraVik.AnimationWork
{
	public class AnimationController : NotificationObjectEx
	{
		#region Singleton

		private static readonly AnimationController _instance = new AnimationController();

		private AnimationController()
		{
		}

		public static AnimationController Controller
		{
			get { return _instance; }
		}

		#endregion

		private AnimProps _props;

		public AnimProps Props
		{
			get { return _props; }
			set { SetProperty(ref _props, value, "Props"); }
		}
	}
}
