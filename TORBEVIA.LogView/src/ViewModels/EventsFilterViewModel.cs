/*
 * Shows the events filter as a tree of checkable menu items built from the EventsFilter model. The
 * tree is built lazily on first access. It then follows model changes: EventRecordChanged inserts
 * new items on the UI thread under the same monitor used to build it. A checked change on any item
 * raises EventsView. Dispose detaches from the model and disposes it.
 */
using TORBEVIA.LogView.Models;
using TORBEVIA.ExpressionFilter.WPF;
using TORBEVIA.ExpressionFilter.WPF.ViewModels;
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Microsoft.Practices.Prism.Commands;
using System.Windows;
using System.Linq.Expressions;
using TORBEVIA.Core;

namespace TORBEVIA.LogView.ViewModels
{
	public class EventsFilterViewModel : FilterBaseViewModel<EventsFilterEnum?, LogItem>, IDisposable
	{
		public EventsFilterViewModel(EventsFilter model)
			: base(model)
		{
		}

		public EventsFilter EventsFilter
		{
			get { return (EventsFilter)ModelT; }
		}

		public ObservableCollection<EventRecordCheckableMenuItem> EventsList
		{
			get
			{
				if (_eventsList != null)
					return _eventsList;
				// Double-checked creation: the unlocked test keeps later reads cheap, and the test
				// repeated under the lock stops two threads from building two lists or subscribing
				// twice.
				using (DbgLock.GetLock(_syncObject))
				{
					if (_eventsList != null)
						return _eventsList;
					EventRecordCheckable[] eventRecordCheckables = EventsFilter.Events;
					// The subscription is made only here, so no model changes are received until
					// EventsList has been read once.
					EventsFilter.EventRecordChanged += EventsFilterHandler;
					_eventsList = new ObservableCollection<EventRecordCheckableMenuItem>();
					foreach (var model in eventRecordCheckables)
					{
						EventRecordCheckableMenuItem itemViewModel = new EventRecordCheckableMenuItem(model);
						itemViewModel.PropertyChanged += propertyChangedHandler;
						// Only two levels are built: each top-level record and its direct
						// children.
						foreach (var childModel in model.Children)
						{
							EventRecordCheckableMenuItem childItemViewModel = new EventRecordCheckableMenuItem(childModel);
							childItemViewModel.PropertyChanged += propertyChangedHandler;
							itemViewModel.AddChildItem(childItemViewModel);
						}
						_eventsList.Add(itemViewModel);
					}
					return _eventsList;
				}
			}
		}


		/// <summary>Обработчик сообщения об изменениии выделения условия фильтрации</summary>
		/// <param name="evt">Номер условия</param>
		private void EventsFilterHandler(EventFilterEventParam evt)
		{
			// The Events array is read on the raising thread, while the insertion runs later on
			// the dispatcher, taking the same monitor as the lazy build.
			EventRecordCheckable[] eventsModel = EventsFilter.Events;
			Application.Current.Dispatcher.BeginInvoke((Action)(() =>
			{
				try
				{
					System.Threading.Monitor.Enter(_syncObject);

					// A main event inserts a top-level item at MainIndex. Otherwise a child taken
					// from Children[SubIndex] is inserted at SubIndex under the item at MainIndex,
					// and its Parent is set to that item.
					if (evt.IsMainEvent())
					{
						EventRecordCheckableMenuItem newItem = new EventRecordCheckableMenuItem(eventsModel[evt.MainIndex]);
						newItem.PropertyChanged += propertyChangedHandler;
						_eventsList.Insert(evt.MainIndex, newItem);
					}
					else
					{
						EventRecordCheckableMenuItem parent = _eventsList[evt.MainIndex];
						EventRecordCheckableMenuItem newItem = new EventRecordCheckableMenuItem(eventsModel[evt.MainIndex].Children[evt.SubIndex]);
						newItem.PropertyChanged += propertyChangedHandler;
						newItem.Parent = parent;
						parent.Childrens.Insert(evt.SubIndex, newItem);
					}
				}
				catch (Exception)
				{

				}
				finally
				{
					System.Threading.Monitor.Exit(_syncObject);
				}
			}));
		}


		public string EventsView
		{
			get { return ((EventsFilter)base.ModelT).EventsView; }
		}

		/// <summary>Обработчик события об изменениии выделения</summary>
		private void propertyChangedHandler(object sender, PropertyChangedEventArgs e)
		{
			// Only IsChecked changes matter, because they alter the EventsView text.
			if (e.PropertyName != "IsChecked")
				return;
			RaisePropertyChanged(() => EventsView);
		}

		protected override void OptionalHandler(MenuItemSelfUncheked<EventsFilterEnum?> param)
		{
			// A null parameter or a null value is ignored. Not is the only option handled; a null
			// IsChecked counts as false, and any other option throws.
			if (param == null || param.Parameter == null)
				return;
			var t = param.Parameter.Value;
			if (t == EventsFilterEnum.Not)
			{
				Not = param.IsChecked ?? false;
			}
			else
				throw new ArgumentException();
		}

		#region IDisposable Members

		public void Dispose()
		{
			// The handler was attached only if the list was built, so it is detached only then.
			if (_eventsList != null)
				EventsFilter.EventRecordChanged -= EventsFilterHandler;
			EventsFilter.Dispose();
		}

		#endregion

		/// <summary>Объект-монитор синхронизации</summary>
		private object _syncObject = new object();

		private ObservableCollection<EventRecordCheckableMenuItem> _eventsList;
	}
}
