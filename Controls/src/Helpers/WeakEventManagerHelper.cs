/*
 * Lets callers attach and detach CollectionChanged and PropertyChanged handlers through WPF's
 * generic WeakEventManager by passing a plain object. Each method ignores a null target and throws
 * InvalidCastException when the object lacks the matching notification interface. Otherwise it
 * forwards to AddHandler or RemoveHandler with the event name from EventNames. Detaching needs the
 * same handler instance that was attached.
 */
namespace Controls.Helpers
{
	using System;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Windows;

	/// <summary>
	/// Static class that contains helper methods for the WeakEventManagers and also the names of the events for which we can use it.
	/// </summary>
	public static class WeakEventManagerHelper
	{
		public static class EventNames
		{
			/// <summary>
			/// These strings must match the real event member names, because the generic
			/// WeakEventManager looks the event up by name on the source type.
			/// </summary>
			public const string PropertyChanged = "PropertyChanged";
			public const string CollectionChanged = "CollectionChanged";
		}

		public static void SubscribeCollection(object target, EventHandler<NotifyCollectionChangedEventArgs> handler)
		{
			// A null target is a silent no-op rather than an error, so callers can pass a source
			// that may not be set yet.
			if (target == null)
				return;
			var target2 = target as INotifyCollectionChanged;
			if (target2 == null)
				throw new InvalidCastException();

			WeakEventManager<INotifyCollectionChanged, NotifyCollectionChangedEventArgs>.AddHandler(target2, EventNames.CollectionChanged, handler);
		}

		public static void UnsubscribeCollection(object target, EventHandler<NotifyCollectionChangedEventArgs> handler)
		{
			if (target == null)
				return;
			var target2 = target as INotifyCollectionChanged;
			if (target2 == null)
				throw new InvalidCastException();

			WeakEventManager<INotifyCollectionChanged, NotifyCollectionChangedEventArgs>.RemoveHandler(target2, EventNames.CollectionChanged, handler);
		}

		public static void SubscribeProperty(object target, EventHandler<PropertyChangedEventArgs> handler)
		{
			if (target == null)
				return;
			var target2 = target as INotifyPropertyChanged;
			if (target2 == null)
				throw new InvalidCastException();

			WeakEventManager<INotifyPropertyChanged, PropertyChangedEventArgs>.AddHandler(target2, EventNames.PropertyChanged, handler);
		}

		public static void UnsubscribeProperty(object target, EventHandler<PropertyChangedEventArgs> handler)
		{
			if (target == null)
				return;
			var target2 = target as INotifyPropertyChanged;
			if (target2 == null)
				throw new InvalidCastException();

			WeakEventManager<INotifyPropertyChanged, PropertyChangedEventArgs>.RemoveHandler(target2, EventNames.PropertyChanged, handler);
		}
	}
}
