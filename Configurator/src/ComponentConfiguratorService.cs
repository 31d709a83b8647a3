/*
 * Exposes a tree of creature containers to remote clients, forwarding each call to the container
 * it names. Every operation first resolves its container: a null id means the root container, and
 * any other id means the root's instance with that id, provided that instance is itself a
 * container. An unknown id or a non-container instance gives an empty list or null rather than an
 * error. Dispose passes disposal to the root container.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.ServiceModel;
using System.ServiceModel.Configuration;

namespace Configurator
{
	/// <summary>
	/// ServiceHost is given a ready object by ConfiguratorServer, which WCF allows only with
	/// InstanceContextMode.Single; with ConcurrencyMode.Multiple calls are not serialized, so
	/// concurrent access is left to the containers.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
	public class ComponentConfiguratorService : IComponentConfiguratorService, IDisposable {

		ICreatureContainer Container = null;

		public ComponentConfiguratorService(ICreatureContainer root_container) {
			Container = root_container;
		}
		private ICreatureContainer GetContainerById(string instance_id) {
			if(instance_id == null) { return Container; }
			// The "as" cast makes an existing instance that is not a container look the same as a
			// missing one: both give null.
			ICreatureContainer ret = Container.GetInstance(instance_id) as ICreatureContainer;
			return ret;
		}

		public List<CreatureTypeInfo> GetAvailableTypes(string farm_instance_id) {
			ICreatureContainer farm = GetContainerById(farm_instance_id);
			if(farm == null) { return new List<CreatureTypeInfo>(); }
			// The enumerable is copied into a new List, so the client gets a snapshot taken at
			// call time.
			return new List<CreatureTypeInfo>(farm.TypesInfo);
		}

		public List<CreatureInstanceInfo> GetExistingObjects(string farm_instance_id) {
			ICreatureContainer farm = GetContainerById(farm_instance_id);
			if (farm == null) { return new List<CreatureInstanceInfo>(); }
			return new List<CreatureInstanceInfo>(farm.ObjectsInfo);
		}

		public CreatureInstanceInfo Create(string farm_instance_id, string type_id, string instance_uid, ICreatureSettings settings) {
			ICreatureContainer farm = GetContainerById(farm_instance_id);
			if (farm == null) { return null; }
            return  farm.Create(type_id, instance_uid, settings);
		}

		public ICreatureSettings GetInstanceSettings(string farm_instance_id, string instance_uid) {
			ICreatureContainer farm = GetContainerById(farm_instance_id);
			if (farm == null) { return null; }
			return farm.GetSettings(instance_uid);
		}

		public void Dispose() { Container.Dispose(); }
	}
}
