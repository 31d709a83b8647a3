/*
 * Exposes a MagicSoftCGManager to the plugin host. ProcessConfig passes the address, input and
 * output ports and titration module address into it, then ConfigFinished activates it and Shutdown
 * deactivates it.
 */
using System;
using System.ComponentModel;
using Solrovan.Plugins;
using Solrovan.ManCamSystem.Objects;
using Solrovan.Events;

namespace Solrovan.ManCamSystem.Driver
{
	[Browsable(false)]
	public class MagicSoftCGPlugin : IBasePlugin,
								  IConfigMember,
								  IConfigPart
	{
		//	Service
		#region
		private IPluginSite PluginSite;
		#endregion

		//	Driver
		#region
		private MagicSoftCGManager driverManager = new MagicSoftCGManager();
		#endregion
		
		//	IBasePlugin
		#region
		public MagicSoftCGPlugin()
		{
		}
		public void SetSite( Solrovan.Plugins.IPluginSite environment )
		{
			PluginSite = environment;
		}
		public void Shutdown()
		{
			driverManager.Deactivate();
			PluginSite = null;
		}
		#endregion

		//	IConfigPart
		#region
		public bool ProcessConfig( string[] strings )
		{
			// Keys match case-insensitively and unknown keys are ignored. Every line returns true,
			// even when a port value fails to parse.
			switch(strings[0].ToLower())
			{
				case "ip":
					driverManager.Address = strings[1];
					break;

                // A value that does not convert to a 32-bit integer is logged, and the port keeps
                // its previous value.
                case "inpport":
                    try
                    {
                        driverManager.InpPort = Convert.ToInt32(strings[1]);
                    }
                    catch (Exception ex)
                    {
                        Solrovan.Sys.DebugLog.DoDbgLog("MagicSoftCGManager", "ProcessConfig", ex.Message, Solrovan.Sys.EVT_LOG_TYPE.DL_ERROR);
                    }
                    break;
                
                case "outport":
                    try
                    {
                        driverManager.OutPort = Convert.ToInt32(strings[1]);
                    }
                    catch(Exception ex)
                    {
                        Solrovan.Sys.DebugLog.DoDbgLog("MagicSoftCGManager", "ProcessConfig", ex.Message, Solrovan.Sys.EVT_LOG_TYPE.DL_ERROR);
                    }
                    break;
				    
				case "titrationmoduleaddr":
					driverManager.TitrationModuleAddr = new Events.EvtAddress(strings[1]);
					break;
				default:
					break;
			}

			return true;
		}

		public void ConfigFinished()
		{
			driverManager.Activate();
		}
		#endregion
	}
}
