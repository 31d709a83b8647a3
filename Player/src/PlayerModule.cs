/*
 * Registers the Player module with Prism through MEF. The constructor receives the region manager
 * and the dialog mapping service by import, rejects either one being null, and keeps both in
 * fields. Initialize does no work.
 */
using System;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Regions;
using System.ComponentModel.Composition;
using System.Windows;
using Controls.Services;

namespace Player
{
	[ModuleExport(typeof(PlayerModule))]
	public class PlayerModule : IModule
	{
		private IRegionManager _regionManager;
		private IDialogModelViewMappingService _dialogMapService;

		[ImportingConstructor]
		public PlayerModule(IRegionManager regionManager, IDialogModelViewMappingService dialogMapService)
		{
			if (regionManager == null || dialogMapService == null) throw new ArgumentNullException();

			_regionManager = regionManager;
			_dialogMapService = dialogMapService;
		}

		#region IModule Members

		public void Initialize()
		{
		}
		#endregion
	}
}
