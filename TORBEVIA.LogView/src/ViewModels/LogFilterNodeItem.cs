/*
 * Extends the generic And/Or filter node for log items with an events-source field. The root menu
 * gains an events-source item. Choosing that item disposes the current filter action and replaces
 * it with a new EventsFilterViewModel over a new EventsFilter. Any other choice goes to the base
 * handler.
 */
using TORBEVIA.LogView.Models;
using TORBEVIA.ExpressionFilter;
using TORBEVIA.ExpressionFilter.WPF;
using TORBEVIA.ExpressionFilter.WPF.ViewModels;
using System;
using TORBEVIA.LogView.Properties;

namespace TORBEVIA.LogView.ViewModels
{
	/// <summary>Представление для узлов Ветвления И/ИЛИ</summary>
	public class LogFilterNodeItem : FilterNodeItem<LogItem>
	{
		public LogFilterNodeItem(FilterBaseViewModel<LogItem> filterBase, string fieldView)
			: base(filterBase, fieldView, true)
		{
			// Each of the fields Field, Condition and Value starts as null through the indexer.
			foreach (string fieldName in _fields)
				this[fieldName] = null;
		}

		/// <summary>
		/// The default node is a group: a combiner over log items, labelled with the Group
		/// resource.
		/// </summary>
		public LogFilterNodeItem()
			: this(new CombinerFilterViewModel<LogItem>(), ExpressionFilter.Properties.Resources.Group)
		{
		}

		/// <summary>Источник событий</summary>
		private Type _eventsFilterType = typeof(EventsFilterViewModel);

		protected override MenuItemSelfUncheked<Type> GetRootMenuItems(Type t, bool addGroup = true)
		{
			var collection = base.GetRootMenuItems(t, addGroup);

			// Добавление фильтра Выбранных событий
			MenuItemSelfUncheked<Type> itemEvents = new MenuItemSelfUncheked<Type>(Resources.EventsSource, this.FieldCommand, _eventsFilterType, true);
			// The events item is added after the items supplied by the base menu.
			collection.AddChildItem(itemEvents);
			return collection;
		}

		protected override void FieldCommandHandler(MenuItemSelfUncheked<Type> a)
		{
			// The previous filter action is disposed before any replacement, including before the
			// base handler runs. For an EventsFilterViewModel, this detaches it from its model and
			// disposes that model.
			var dispItem = FilterAction as IDisposable;
			if (dispItem != null)
				dispItem.Dispose();

			// Фильтр по выбранным событиям
			if (a.Parameter == _eventsFilterType)
			{
				EventsFilter eventsFilterModel = new EventsFilter();
				EventsFilterViewModel eventsFilteViewModel = new EventsFilterViewModel(eventsFilterModel);
				base.FieldView = Resources.EventsSource;
				base.FilterAction = eventsFilteViewModel;
			}
			else
				base.FieldCommandHandler(a);
		}

		/// <summary>Поля фильтра</summary>
		private static readonly string[] _fields = new[] { "Field", "Condition", "Value" };
	}
}
