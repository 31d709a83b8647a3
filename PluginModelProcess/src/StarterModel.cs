/*
 * Plugin adapter that fills its dock layout import from the static bootstrapper's container and
 * takes the view name from the host's startup info. It builds that view on demand and forwards
 * admin, remote action, main station and window-close calls to it. CreateControl must run first;
 * until then the forwarding methods do nothing.
 */
namespace PluginModelProcess
{
  using System;
  using System.ComponentModel.Composition;
  using System.Linq;
  using System.Windows;

  using Contracts;

  using Controls;
  using Controls.ViewModels;

  using D23Common;

  using WpfHost.Interfaces;

  using IPlugin = WpfHost.Interfaces.IPlugin;

  using TORBEVIA.Diagnostics;

  public class StarterModel : IPCServiceBase, IPlugin, IServiceProvider, IDisposable, IAdministrable, IRemoteAction, IMainStation
  {
    private readonly string _viewName;
    private FrameworkElement _innerControl;
    private bool _isDisposed;

    [Import(typeof(IDockLayoutViewModel))]
    private IDockLayoutViewModel _layout;

    public StarterModel(IWpfHost host)
    {
      // Imports are filled only once Program has built the bootstrapper. Otherwise _layout stays
      // null and CreateControl returns null.
      if (Program.PluginAppComposer != null)
        AttributedModelServices.SatisfyImportsOnce(Program.PluginAppComposer.Container, this);
      
      var sinfo = ServiceProviderUtil.GetService<HostStartupInfo>(host);
      if (sinfo != null)
      {
        _viewName = sinfo.Parameters;
      }

      var theme_vm = new ThemesViewModel();
      // Applies the first theme whose id contains "White"; if none matches, the current theme is
      // kept.
      var light_theme = theme_vm.AllThemes.FirstOrDefault(info => info.ThemeId.Contains("White"));
      if (light_theme != null) light_theme.ApplyTheme();
    }

    public object GetService(System.Type service_type)
    {
      // Returns this instance for any type it implements or derives from, such as IPlugin or
      // IRemoteAction. Any other type gives null.
      if (service_type.IsAssignableFrom(GetType()))
        return this;
      return null;
    }

    /// <summary>
    /// При запуске приложения UI=Null, к моменты вызова рантайм подгружает все зависимости
    /// </summary>
    public FrameworkElement CreateControl()
    {
      if (_layout == null)
      {
        Debug.Fail(new NullReferenceException("Layout == null in StarterModel CreateControl()"));
        return null;
      }
      var view = _layout.CreateView(_viewName);
      // A view that is not a FrameworkElement is replaced by an empty element, which still
      // receives the view model as its DataContext.
      var res = view as FrameworkElement ?? new FrameworkElement();
      
      if (view.ViewModel != null)
        res.DataContext = view.ViewModel; // content for plugins

      res.MaxWidth = 5000d;
      res.MaxHeight = 5000d;

      // Kept so the forwarding methods below can reach the view. Until it is set they return at
      // once, and CanDestroyWindow returns true.
      _innerControl = res;

      return res;
    }

    public void TestControl()
    {
      if (_innerControl != null)
      {
        Solrovan.Tests.PluginsTestRunner.Test(_innerControl);
      }
    }

    public bool CanDestroyWindow()
    {
      var viewSite = _innerControl as IView;
      return viewSite == null || viewSite.CanDestroyWindow();
    }

    public void UserChanged(string user)
    {
      var admControl = _innerControl as IAdministrable;
      if (admControl == null) return;
      
      admControl.UserChanged(user);
    }

    public void DoAction(string action_uid)
    {
      var act_contorl = _innerControl as IRemoteAction;
      if (act_contorl == null) return;

      act_contorl.DoAction(action_uid);
    }


    public void OnMainStationChanged(StationStates state)
    {
      var ststCtrl = _innerControl as IMainStation;
      if(ststCtrl == null) return;

      ststCtrl.OnMainStationChanged(state);
    }


    public void Dispose()
    {
      if (_isDisposed)
        return;

      _isDisposed = true;
      
      // Disposes the shared bootstrapper as well, which Program's finally block also disposes.
      if (Program.PluginAppComposer != null)
        Program.PluginAppComposer.Dispose();
      
      GC.SuppressFinalize(this);
    }

    ~StarterModel()
    {
      if (!_isDisposed)
        Dispose();
    }

  }


}
