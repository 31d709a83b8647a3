// Stand-in for Prism 4's Microsoft.Practices.Prism.Regions (IRegionManager, RegionManager,
// IRegion, Region, IRegionCollection; Prism is not served): named regions in the shell that show
// the views registered with them. A ContentControl region shows its last activated view, an
// ItemsControl region all of its views.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegion
    {
        string Name { get; }
        IEnumerable<object> Views { get; }
        IEnumerable<object> ActiveViews { get; }
        void Add(object view);
        void Remove(object view);
        void Activate(object view);
        void Deactivate(object view);
    }

    public class Region : IRegion
    {
        private readonly ObservableCollection<object> _views = new ObservableCollection<object>();
        private readonly ObservableCollection<object> _activeViews = new ObservableCollection<object>();

        public Region(string name)
        {
            Name = name;
            Views = new ReadOnlyObservableCollection<object>(_views);
            ActiveViews = new ReadOnlyObservableCollection<object>(_activeViews);
        }

        public string Name { get; }

        /// <summary>The views, observable (INotifyCollectionChanged) for the control that shows them.</summary>
        public IEnumerable<object> Views { get; }

        public IEnumerable<object> ActiveViews { get; }

        public void Add(object view)
        {
            if (view == null) throw new ArgumentNullException(nameof(view));
            if (_views.Contains(view))
                throw new InvalidOperationException("The view is already in region '" + Name + "'.");
            _views.Add(view);
        }

        public void Remove(object view)
        {
            _activeViews.Remove(view);
            if (!_views.Remove(view))
                throw new ArgumentException("The view is not in region '" + Name + "'.", nameof(view));
        }

        public void Activate(object view)
        {
            if (!_views.Contains(view))
                throw new ArgumentException("The view is not in region '" + Name + "'.", nameof(view));
            if (!_activeViews.Contains(view))
                _activeViews.Add(view);
        }

        public void Deactivate(object view)
        {
            _activeViews.Remove(view);
        }
    }

    public interface IRegionCollection : IEnumerable<IRegion>
    {
        IRegion this[string regionName] { get; }
        void Add(IRegion region);
        bool Remove(string regionName);
        bool ContainsRegionWithName(string regionName);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);
        IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);
    }

    public class RegionManager : IRegionManager
    {
        private readonly RegionCollection _regions;
        private readonly Dictionary<string, List<Func<object>>> _registrations = new Dictionary<string, List<Func<object>>>();

        public RegionManager()
        {
            _regions = new RegionCollection(this);
        }

        public IRegionCollection Regions => _regions;

        /// <summary>
        /// The view is made by the ambient service locator (the MEF container in the shell), or by
        /// its default constructor where no locator is set.
        /// </summary>
        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            if (viewType == null) throw new ArgumentNullException(nameof(viewType));
            return RegisterViewWithRegion(regionName, () => ServiceLocator.IsLocationProviderSet
                ? ServiceLocator.Current.GetInstance(viewType)
                : Activator.CreateInstance(viewType));
        }

        /// <summary>Adds the view to the region now if it exists, else when the region is created.</summary>
        public IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            if (getContentDelegate == null) throw new ArgumentNullException(nameof(getContentDelegate));
            List<Func<object>> list;
            if (!_registrations.TryGetValue(regionName, out list))
                _registrations.Add(regionName, list = new List<Func<object>>());
            list.Add(getContentDelegate);
            if (_regions.ContainsRegionWithName(regionName))
                _regions[regionName].Add(getContentDelegate());
            return this;
        }

        private void OnRegionAdded(IRegion region)
        {
            List<Func<object>> list;
            if (_registrations.TryGetValue(region.Name, out list))
                foreach (var getContent in list)
                    region.Add(getContent());
        }

        private class RegionCollection : IRegionCollection
        {
            private readonly RegionManager _owner;
            private readonly Dictionary<string, IRegion> _regions = new Dictionary<string, IRegion>();

            public RegionCollection(RegionManager owner) { _owner = owner; }

            public IRegion this[string regionName]
            {
                get
                {
                    IRegion region;
                    if (!_regions.TryGetValue(regionName, out region))
                        throw new KeyNotFoundException("The region manager does not contain the region '" + regionName + "'.");
                    return region;
                }
            }

            public void Add(IRegion region)
            {
                if (region == null) throw new ArgumentNullException(nameof(region));
                if (string.IsNullOrEmpty(region.Name)) throw new InvalidOperationException("The region has no name.");
                if (_regions.ContainsKey(region.Name))
                    throw new ArgumentException("A region named '" + region.Name + "' is already registered.");
                _regions.Add(region.Name, region);
                _owner.OnRegionAdded(region);
            }

            public bool Remove(string regionName) => _regions.Remove(regionName);

            public bool ContainsRegionWithName(string regionName) => _regions.ContainsKey(regionName);

            public IEnumerator<IRegion> GetEnumerator() => _regions.Values.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        #region Attached properties

        /// <summary>Makes a ContentControl or ItemsControl a region of the region manager above it.</summary>
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(OnRegionNameChanged));

        /// <summary>Set by the bootstrapper on the shell; regions below it join this manager.</summary>
        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null));

        public static string GetRegionName(DependencyObject regionTarget) => (string)regionTarget.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject regionTarget, string regionName) => regionTarget.SetValue(RegionNameProperty, regionName);

        public static IRegionManager GetRegionManager(DependencyObject target) => (IRegionManager)target.GetValue(RegionManagerProperty);

        public static void SetRegionManager(DependencyObject target, IRegionManager value) => target.SetValue(RegionManagerProperty, value);

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var name = e.NewValue as string;
            if (string.IsNullOrEmpty(name))
                return;
            var region = new Region(name);
            Adapt(d, region);
            var element = d as FrameworkElement;
            if (element == null || element.IsLoaded)
            {
                Join(d, region);
                return;
            }
            RoutedEventHandler onLoaded = null;
            onLoaded = (s, a) =>
            {
                element.Loaded -= onLoaded;
                Join(d, region);
            };
            element.Loaded += onLoaded;
        }

        /// <summary>Adds the region to the nearest region manager up the logical or visual tree.</summary>
        private static void Join(DependencyObject target, IRegion region)
        {
            for (var node = target; node != null; node = LogicalTreeHelper.GetParent(node) ?? (node is Visual ? VisualTreeHelper.GetParent(node) : null))
            {
                var manager = GetRegionManager(node);
                if (manager != null)
                {
                    if (!manager.Regions.ContainsRegionWithName(region.Name))
                        manager.Regions.Add(region);
                    return;
                }
            }
        }

        private static void Adapt(DependencyObject target, Region region)
        {
            var contentControl = target as ContentControl;
            if (contentControl != null)
            {
                NotifyCollectionChangedEventHandler update = (s, e) =>
                {
                    if (!region.ActiveViews.Any() && region.Views.Any())
                        region.Activate(region.Views.First());
                    contentControl.Content = region.ActiveViews.LastOrDefault();
                };
                ((INotifyCollectionChanged)region.Views).CollectionChanged += update;
                ((INotifyCollectionChanged)region.ActiveViews).CollectionChanged += update;
                return;
            }
            var itemsControl = target as ItemsControl;
            if (itemsControl != null)
            {
                itemsControl.ItemsSource = region.Views;
                return;
            }
            throw new InvalidOperationException("A region must be a ContentControl or an ItemsControl, not " + target.GetType() + ".");
        }

        #endregion
    }
}
