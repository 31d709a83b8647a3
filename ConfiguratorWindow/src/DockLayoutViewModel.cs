namespace ConfiguratorWindow
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Linq;
    using System.Windows.Input;
    using System.Xml.Linq;

    using Contracts;

    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.ViewModel;

    /// <summary>
    /// The shell's view host. It creates the views exported as IView by their "Name" metadata, keeps the views it
    /// loads open in the main window, and saves and loads the names of the open views in its layout file.
    /// </summary>
    public class DockLayoutViewModel : NotificationObject, IDockLayoutViewModel
    {
        #region Fields

        private readonly string _layoutPath;

        private DockViewItem _activeView;

        #endregion

        #region Constructors

        public DockLayoutViewModel(string layoutPath)
        {
            this._layoutPath = layoutPath;
            this.Views = new ObservableCollection<DockViewItem>();
            this.LoadLayoutCommand = new DelegateCommand(this.LoadLayout);
            this.SaveLayoutCommand = new DelegateCommand(this.SaveLayout);
            this.OpenViewCommand = new DelegateCommand<string>(name => this.LoadView(name));
            this.CloseViewCommand = new DelegateCommand<DockViewItem>(this.CloseView);
        }

        #endregion

        #region Properties

        [ImportMany(AllowRecomposition = true)]
        public IEnumerable<ExportFactory<IView, IViewMetadata>> ViewFactories { get; set; }

        /// <summary>The views of which the container holds one instance (ExportFactory takes no Shared part).</summary>
        [ImportMany(AllowRecomposition = true, RequiredCreationPolicy = CreationPolicy.Shared)]
        public IEnumerable<Lazy<IView, IViewMetadata>> SharedViews { get; set; }

        /// <summary>The open views, in the order of their tabs.</summary>
        public ObservableCollection<DockViewItem> Views { get; private set; }

        public DockViewItem ActiveView
        {
            get
            {
                return this._activeView;
            }
            set
            {
                this._activeView = value;
                this.RaisePropertyChanged("ActiveView");
            }
        }

        /// <summary>The names of the views that can be opened.</summary>
        public IEnumerable<string> ViewNames
        {
            get
            {
                return this.ViewFactories.Select(f => f.Metadata.Name).Concat(this.SharedViews.Select(v => v.Metadata.Name)).Distinct().OrderBy(n => n).ToList();
            }
        }

        public ICommand LoadLayoutCommand { get; private set; }

        public ICommand SaveLayoutCommand { get; private set; }

        public ICommand OpenViewCommand { get; private set; }

        public ICommand CloseViewCommand { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the view exported under <paramref name="name"/>, or null when none is. The view's LifeTimeContext
        /// releases it; a shared view is the container's one instance.
        /// </summary>
        public IView CreateView(string name)
        {
            var factory = this.ViewFactories.FirstOrDefault(f => f.Metadata.Name == name);
            if(factory == null)
            {
                var shared = this.SharedViews.FirstOrDefault(v => v.Metadata.Name == name);
                return shared != null ? shared.Value : null;
            }
            var context = factory.CreateExport();
            context.Value.LifeTimeContext = context;
            return context.Value;
        }

        /// <summary>
        /// Creates the view and opens it in the shell as the active one (a shared view that is open is made the active one);
        /// null when no view has that name.
        /// </summary>
        public IView LoadView(string Name)
        {
            var view = this.CreateView(Name);
            if(view == null)
            {
                return null;
            }
            var item = this.Views.FirstOrDefault(i => i.View == view);
            if(item == null)
            {
                item = new DockViewItem(Name, view);
                this.Views.Add(item);
            }
            this.ActiveView = item;
            return view;
        }

        /// <summary>Closes the view if it is open and releases it.</summary>
        public void ReleaseView(IView view)
        {
            var item = this.Views.FirstOrDefault(i => i.View == view);
            if(item != null)
            {
                this.Views.Remove(item);
            }
            if(view.LifeTimeContext != null)
            {
                view.LifeTimeContext.Dispose();
            }
        }

        /// <summary>Writes the names of the open views to the layout file.</summary>
        public void SaveLayout()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(this._layoutPath));
            new XElement("Layout", this.Views.Select(i => new XElement("View", new XAttribute("Name", i.Name)))).Save(this._layoutPath);
        }

        /// <summary>
        /// Replaces the open views with those of the layout file; names that no view is exported under are skipped.
        /// Without a layout file the open views stay.
        /// </summary>
        public void LoadLayout()
        {
            if(!File.Exists(this._layoutPath))
            {
                return;
            }
            var names = XElement.Load(this._layoutPath).Elements("View").Select(e => (string)e.Attribute("Name")).ToList();
            foreach(var item in this.Views.ToList())
            {
                this.ReleaseView(item.View);
            }
            foreach(var name in names)
            {
                this.LoadView(name);
            }
        }

        /// <summary>Closes a tab unless its view refuses.</summary>
        private void CloseView(DockViewItem item)
        {
            if(item != null && item.View.CanDestroyWindow())
            {
                this.ReleaseView(item.View);
            }
        }

        #endregion
    }

    /// <summary>An open view with the name it was created by.</summary>
    public class DockViewItem
    {
        public DockViewItem(string name, IView view)
        {
            this.Name = name;
            this.View = view;
        }

        public string Name { get; private set; }

        public IView View { get; private set; }

        /// <summary>The tab's header: the title of the view's plug-in, else the view's name.</summary>
        public string Title
        {
            get
            {
                var plugin = this.View.ViewModel as IPlugin;
                return plugin != null ? plugin.Title : this.Name;
            }
        }
    }
}
