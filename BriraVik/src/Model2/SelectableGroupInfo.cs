/*
 * Pairs one GroupInfo with a checked flag that can be bound to a checkbox, and notifies when the
 * flag changes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using NJM.Model;

namespace BriraVik.Model2
{
	public class SelectableGroupInfo : INotifyPropertyChanged
	{
		private bool _isChecked;

		public GroupInfo GroupInfoItem { get; private set; }

		public bool IsChecked
		{
			get { return _isChecked; }
			set
			{
				_isChecked = value;
				OnPropertyChanged("IsChecked");
			}
		}

		/// <summary>
		/// The group is set only here, because the setter is private. A new item starts unchecked.
		/// </summary>
		public SelectableGroupInfo(GroupInfo gi)
		{
			GroupInfoItem = gi;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
