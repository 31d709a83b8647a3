/*
 * Prism module found through MEF whose only work is done in its constructor: it receives the
 * region manager, meter manager and settings manager by injection, rejects a null for any of them,
 * and registers the audio meter service address from settings with the meter manager. Initialize
 * adds nothing after that.
 */
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Peakmeter.Views;
using Peakmeter.ViewModels;
using Infrastructure.Plugin;
using System.ComponentModel.Composition;
using TORBEVIA.Media;

using System;
using System.Windows.Controls;
using TORBEVIA.Core;

namespace Peakmeter
{
    [ModuleExport(typeof(PeakmeterModule))]
    public class PeakmeterModule : IModule
    {
        private readonly IRegionManager _regionManager;


        #region Инициализация класса и создание базовых представлений

        /// <summary>
        /// Инициализация класса
        /// </summary>
        /// <param name="regionManager">Менеджер регионов</param>
        /// <param name="meterManager">Менеджер провайдеров пикометров</param>
        /// <param name="settingsManager">Менеджер настроек</param>

        [ImportingConstructor]
        public PeakmeterModule(IRegionManager regionManager,
            IAudioMeterManager meterManager, SettingsManager settingsManager)
        {
            // The region manager field is assigned inside the null check, so it is set before the
            // other two arguments are tested.
            if ((_regionManager = regionManager) == null ||
                meterManager == null || settingsManager == null)
            {
                throw new ArgumentNullException();
            }
            // The service address is looked up in the settings under this key and passed to the
            // meter manager as a remote source, before Initialize is called.
            meterManager.AddRemote(settingsManager.Services.Urls[@"AudioMeterServiceUrl"]);
            

        }

        /// <summary>
        /// Начальная инициализация
        /// </summary>
        public void Initialize()
        {

        }


        #endregion


    }

}
