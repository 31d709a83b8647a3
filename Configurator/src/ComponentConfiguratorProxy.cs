/*
 * Forwards each configurator-service call to the wrapped service and turns any exception into a
 * call to OnException followed by a null result, so callers cannot tell a failure from a genuine
 * null.
 */
namespace Configurator
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Diagnostics;

    public class ComponentConfiguratorProxy : IComponentConfiguratorService
    {
        #region Properties

        /// <summary>
        /// ConfigClient sets this through its Client property; while it is null, every call fails
        /// inside the try and returns null.
        /// </summary>
        public IComponentConfiguratorService ComponentConfiguratorService { get; set; }
        #endregion
        #region Methods

        /// <summary>
        /// Writes the exception to Trace; subclasses override it to handle failures differently.
        /// </summary>
        public virtual void OnException(Exception e)
        {
            Trace.WriteLine(e.ToString());
        }

        /// <summary>
        /// The farm id is passed through unchanged; ConfigClient calls the service's version with
        /// null while connecting.
        /// </summary>
        public List<CreatureTypeInfo> GetAvailableTypes(string farm_id)
        {
            try
            {
                return this.ComponentConfiguratorService.GetAvailableTypes(farm_id);
            }
            catch(Exception e)
            {
                this.OnException(e);
                return null;
            }
        }

        public List<CreatureInstanceInfo> GetExistingObjects(string farm_id)
        {
            try
            {
                return this.ComponentConfiguratorService.GetExistingObjects(farm_id);
            }
            catch(Exception e)
            {
                this.OnException(e);
                return null;
            }
        }

        public CreatureInstanceInfo Create(string farm_id, string type_id, string instance_uid, ICreatureSettings settings)
        {
            try
            {
                return this.ComponentConfiguratorService.Create(farm_id, type_id, instance_uid, settings);
            }
            catch(Exception e)
            {
                this.OnException(e);
                return null;
            }
        }

        public ICreatureSettings GetInstanceSettings(string farm_id, string instance_uid)
        {
            try
            {
                return this.ComponentConfiguratorService.GetInstanceSettings(farm_id, instance_uid);
            }
            catch(Exception e)
            {
                this.OnException(e);
                return null;
            }
        }

        #endregion
    }
}
