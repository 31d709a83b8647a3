/*
 * Defines the view model for the web page plugin. It is registered both as a plugin under its
 * contract name and as a plain MEF export, so the view's constructor can import it. On creation it
 * only opens a log stream and records that it was created.
 */
using Infrastructure.Plugin;
using System;
using System.ComponentModel.Composition;
using TORBEVIA.Core;
using Contracts;

namespace WebPageModule.ViewModels
{

    [PluginExport(ContractName)]
    [Export]
    public class WebPageViewModel : PluginBase
    {
        public const string ContractName = "WebBrowser";
        IDebugLogStream _Stream;

        /// <summary>
        /// WebPage
        /// </summary>
        /// <param name="dbg_log">Debug Log.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when dbg_log is null.</exception>
        [ImportingConstructor]
        public WebPageViewModel(IDebugLog dbg_log)
            : base(WebPageViewModel.ContractName)
        {
            if (dbg_log == null)
                throw new ArgumentNullException();

            _Stream = dbg_log.GetStream(WebPageViewModel.ContractName);

            _Stream.Write(LogLevelEnum.Info, "WebBrowser created");
        }
    }
}
