/*
 * A base class that raises PropertyChanged, used by view models such as ButtonLinkViewModel.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BriraVik.NewDesign.Utils
{
	public class BaseNotifier : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string property_name = null)
		{
			// The handler is copied to a local before the null check, so a subscriber that
			// detaches in between cannot cause a null invocation.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(property_name));
		}
	}
}
