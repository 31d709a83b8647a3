/*
 * Carries a layout's id, title, air readiness, master flag, timestamp and type, marked for
 * data-contract serialization and raising change notifications for binding. The constructor copies
 * the fields of another ILayoutInfo and takes a set of GroupInfo items into an observable
 * collection. LayoutGroups is derived from that collection as a list of group ids.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using NJM.Model;

namespace BriraVik.Model2
{
	[DataContract]
	public class JLayoutInfo : ILayoutInfo, INamedUnique, INotifyPropertyChanged
	{
		private string _title;
		private bool _readyOnAir;
		private byte[] _tmStamp;
		/// <summary>
		/// The field is readonly and the collection is exposed without a setter, so callers change
		/// the groups by editing this one instance.
		/// </summary>
		private readonly ObservableCollection<GroupInfo> _layoutGroupsObservable = new ObservableCollection<GroupInfo>();
		private bool _master;

		[DataMember]
		public string Id { get; set; }

		[DataMember]
		public string Title
		{
			get { return _title; }
			set
			{
				_title = value;
				OnPropertyChanged("Title");
			}
		}

		[DataMember]
		public bool ReadyForAir
		{
			get { return _readyOnAir; }
			set
			{
				_readyOnAir = value;
				OnPropertyChanged("ReadyForAir");
			}
		}

		[DataMember]
		public IEnumerable<string> LayoutGroups
		{
			// Builds a new array on every read, in the order of the observable collection. For
			// example, groups with ids "a" and "b" give ["a", "b"].
			get { return _layoutGroupsObservable.Select(c => c.Id).ToArray(); }
			// Any assignment throws, so the group list can only change through
			// LayoutGroupsObservable.
			set { throw new NotSupportedException(); }
		}

		[DataMember]
		public byte[] TmStamp
		{
			get { return _tmStamp; }
			set
			{
				_tmStamp = value;
				OnPropertyChanged("TmStamp");
			}
			
		}

		[DataMember]
		public bool Master
		{
			get { return _master; }
			set
			{
				_master = value;
				OnPropertyChanged("Master");
			}
		}

		[DataMember]
		public int Type { get; set; }

		public ObservableCollection<GroupInfo> LayoutGroupsObservable
		{
			get { return _layoutGroupsObservable; }
		}

		public JLayoutInfo(ILayoutInfo info, IEnumerable<GroupInfo> gr)
		{
			// If either argument is null, construction stops here. The object is left with default
			// values and an empty group collection.
			if (info == null || gr == null)
			{
				return;
			}
			Id = info.Id;
			// TmStamp and Type are not copied from info and keep their default values.
			Title = info.Title;
			ReadyForAir = info.ReadyForAir;
			Master = info.Master;
			foreach (GroupInfo groupInfo in gr)
			{
				_layoutGroupsObservable.Add(groupInfo);
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// The handler is copied to a local first, so a subscriber that detaches between the
			// null check and the call cannot cause a null invocation.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
