/*
 * Starts the log viewer. A bootstrapper adds the TORBEVIA.LogView.dll catalog from the modules
 * folder, runs with shell creation, opens the D3LogView view and sends the process command line to
 * that view's plugin as a "cmd" command. The product version is then appended to the main window
 * title, and on exit the bootstrapper is disposed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using ConfiguratorWindow;
using Configurator;
using Contracts;

namespace TORBEVIA.LogView.App
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		#region Methods

		protected override void OnStartup( StartupEventArgs e )
		{
			base.OnStartup( e );

			_bootstrapper = new D3LogViewBootstrapper();

			_bootstrapper.RunBootstrapper( true, false );

			// Runs after RunBootstrapper so the version is added to the window it left as
			// MainWindow.
			var version = FileVersionInfo.GetVersionInfo( Assembly.GetExecutingAssembly().Location ).ProductVersion;

			MainWindow.Title += " ver: " + version;
		}

		protected override void OnExit( ExitEventArgs e )
		{
			( (AppComposer)_bootstrapper ).Dispose();

			base.OnExit( e );
		}

		#endregion Methods

		#region Private Fields

		private D3LogViewBootstrapper _bootstrapper;

		#endregion Private Fields
	}

	class D3LogViewBootstrapper : Bootstrapper
	{
		#region Public Constructors

		public D3LogViewBootstrapper()
			: base( "TORBEVIA.LogView", null )
		{
			var d3LogViewCatalog = new System.ComponentModel.Composition.Hosting.AssemblyCatalog( Path.Combine( ModulesPath, "TORBEVIA.LogView.dll" ) );
			AddAssemblyCatalog( d3LogViewCatalog );
		}

		#endregion

		#region Public Methods

		public override void RunBootstrapper( bool isCreateShell = true, bool isLoadAvalonLayout = false )
		{
			// Avalon layout loading is always turned off here, whatever the caller passes.
			base.RunBootstrapper( isCreateShell, false );

			var dockLayout = Container.GetExportedValue<IDockLayoutViewModel>();
			var view = dockLayout.LoadView( _d3LogViewProp );

			if ( view == null )
				return;

			// The first element is the executable path, so it is forwarded along with any real
			// arguments.
			var args = Environment.GetCommandLineArgs();

			if ( args.Length == 0 )
				return;

			var plugin = (IPlugin)view.ViewModel;

			plugin.ExecuteCommand( _cmdProp, args );
		}

		#endregion 

		#region Private Fields

		const string _cmdProp = "cmd";
		const string _d3LogViewProp = "D3LogView";
		
		#endregion Private Fields
	}
}
