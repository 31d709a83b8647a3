/*
 * Reads configuration lines into a SkylarkDriverManager and ties it to the plugin life cycle:
 * ConfigFinished activates it once all lines have been processed, and Shutdown deactivates it.
 */
using System;
using Solrovan.Plugins;
using System.ComponentModel;
using Solrovan.Events;
using Solrovan.Sys;

namespace Solrovan.ManCamSystem.Driver
{
    [Browsable(false)]
    public class SkylarkDriverPlugin : Solrovan.Plugins.IBasePlugin,IConfigMember, IConfigPart
    {
        IPluginSite PluginSite;
        private SkylarkDriverManager driverManager = new SkylarkDriverManager();

        public SkylarkDriverPlugin()
        {
        }

        #region IBasePlugin Members

        public void SetSite(IPluginSite environment)
        {
            this.PluginSite = environment;
        }

        public void Shutdown()
        {
            driverManager.Deactivate();
            this.PluginSite = null;
        }

        #endregion

        #region IConfigMember Members
        /// <summary>
        /// Keys are matched case-insensitively, unknown keys are ignored and the result is always
        /// true. The list-valued keys append, so a repeated layers or graphicsclipmap line adds to
        /// what earlier lines set.
        /// </summary>
        public bool ProcessConfig(string[] strings)
        {
            switch (strings[0].ToLower( ))
            {
            case "ip":
                this.driverManager.Address = strings[1];
                break;
            case "port":
                this.driverManager.Port = Convert.ToInt32(strings[1]);
                break;
            // A value of "Main, Overlay" adds the trimmed names Main and Overlay, keeping
            // duplicates.
            case "layers":
                string layers = strings[1];
                var layerArray = layers.Split( ',' );
                for ( var i = 0; i < layerArray.Length;++i )
                {
                    this.driverManager.Layers.Add( layerArray[ i ].Trim( ) );
                }
                break;
            // Each comma-separated item is key:layer; "a:L1, b:L2" adds a mapped to (L1, false)
            // and b mapped to (L2, false), every layer starting unused. An item without a colon
            // throws on item[1].
            case "graphicsclipmap":
                string map = strings[1];
                var mapArray = map.Split( ',' );
                for ( var i = 0; i < mapArray.Length;++i )
                {
                    var item = mapArray[ i ].Split( ':' );
                    this.driverManager.GraphicsClipMap.Add( item[0].Trim( ),new GraphicsClipMapState(item[1].Trim( ),false));
                }
                break;
            case "titrationmoduleaddr":
                driverManager.TitrationModuleAddr = new Solrovan.Events.EvtAddress(strings[1]);
                break;
            case "cameracontrolmoduleaddr":
                driverManager.CameraControlModuleAddr = new Solrovan.Events.EvtAddress(strings[1]);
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
