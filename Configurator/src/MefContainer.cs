/*
 * Creates, tracks and persists component instances ("creatures") composed through MEF. Once MEF
 * has set the imports, OnImportsSatisfied opens the log stream and restores state. The restore
 * merges instances requested on the command line with settings stored under the "Creatures" node
 * of the settings manager, deserializes what is needed, and creates each instance. Create checks
 * the licence, builds the instance from its export factory, applies its settings, records it, and
 * then stores its settings under Creatures / type id / instance UID. SerializedContractObject,
 * later in the file, writes an object with DataContractSerializer together with its contract
 * names, so Restore can map them back to types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using TORBEVIA.Core;
using Newtonsoft.Json;
using NetHelpers.Serialization;

namespace Configurator
{
	//-------------контейнер работы с компонентами-------
	public class MefContainer<TImport> : ICreatureContainer, IDisposable, IPartImportsSatisfiedNotification, IUnique
	{
		const string _typeIdProp = "TypeId";
		const string _instanceIdProp = "InstanceId";
		/// <summary>
		/// Settings layout: this node holds one child container per type id, and each child holds
		/// one value per instance UID.
		/// </summary>
		public const string CreatureManyProp = "Creatures";

        /// <summary>
        /// Shared creation policy makes all containers receive the same log, settings manager and
        /// licence manager instances.
        /// </summary>
        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        IDebugLog _debugLog;

        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        TORBEVIA.Core.SettingsManager _settingsManager;

        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        TORBEVIA.Core.LicenceManager _licenceManager;

        /// <summary>
        /// Each factory produces a new instance per Create call; its metadata supplies the type id
        /// and the types.
        /// </summary>
        [ImportMany]
		IEnumerable<ExportFactory<TImport, ICreatureMetadata>> Factories;

        /// <summary>
        /// Null until OnImportsSatisfied runs.
        /// </summary>
        private IDebugLogStream _debugLogStream;

		string _ContainerId { get; }

		/// <summary>
		/// One instance pending during restore; it holds either JSON text from the command line or
		/// settings already read from storage, and CreateMe marks it ready to create.
		/// </summary>
		class InstanceInfo {
			public string TypeId = null;
			public string InstanceId = null;
			public ICreatureSettings DeserealizedSettings = null;
			public string SerializedSettings = null;
			public Type SettingsType = default(Type);
			public bool CreateMe = false;
		}

		class RunCreaturesInfo {
			public void AddInstance(string type_id, string id, Type settings_type, string serialized_settings) {
				ServicesWithParams.Add(new InstanceInfo{ TypeId = type_id, InstanceId = id,SettingsType = settings_type, SerializedSettings = serialized_settings });
			}
			/// <summary>
			/// A negative replace_index appends; any other value replaces the entry at that index
			/// with a new one that carries no JSON text.
			/// </summary>
			public void AddInstance(string type_id, string id, ICreatureSettings deserialized_settings, int replace_index = -1) {
                if(replace_index < 0) { ServicesWithParams.Add(new InstanceInfo{TypeId = type_id, InstanceId = id, DeserealizedSettings = deserialized_settings}); }
                else { ServicesWithParams[replace_index] =new InstanceInfo{TypeId = type_id, InstanceId = id, DeserealizedSettings = deserialized_settings}; }
			}
			public List<InstanceInfo> ServicesWithParams = new List<InstanceInfo>();
			public bool RestoreSettings = true;
			public bool OverwriteSettings = false;
		}
        CreatureTypeList _Types;
		/// <summary>
		/// Built lazily on first access from Factories, so it must not be read before MEF has set
		/// the imports.
		/// </summary>
		CreatureTypeList Types {
			get { if(_Types == null) {
                    _Types = new CreatureTypeList();
					_Types.FillFromExportFactory(Factories);
				}
				return _Types;
			}
		}

		CreatureObjectList Objects = new CreatureObjectList();

		public MefContainer(string id) { _ContainerId = id; }

		//-------------------------------для автоматизации-------------------------------------------------

		private void RestoreState() {
			// The command line is parsed first so that its restore and overwrite flags govern the
			// steps below.
			var rci = ParameterizedRun();

			Objects.Clear();
			ISettingsContainer root_container = _settingsManager.D3RootNode;

			if (rci.RestoreSettings) {
                IValueContainer cont = root_container.GetContainer(CreatureManyProp);
                if (cont != null)
                {
                    foreach (var stored_container in cont.Containers)
                    {
						string type_id = stored_container.Name;
						CreatureTypeCreator ctt = Types.Find(type_id);
                        // Stored entries whose type is unknown or has no settings type are
                        // ignored.
                        if (ctt == null || ctt.SettingsType == null) { continue; }
						foreach(var val in stored_container.Values) {
							string instance_id = val.Name;
                            var settings = (ICreatureSettings)val.GetObject(ctt.SettingsType);
							// Merge rule when a command-line instance has the same id as a stored
							// one: by default the stored settings replace the command-line entry,
							// and with overwrite_settings true the command-line JSON is kept.
							int si = rci.ServicesWithParams.FindIndex(x => x.InstanceId == instance_id);
							if(si >= 0) {
								if(!rci.OverwriteSettings) {
                                    rci.AddInstance(type_id, instance_id, settings, si);
								}
							} else { rci.AddInstance(type_id, instance_id, settings); }
						}
					}
				}
			} else {
                // When restore is turned off, the stored node is deleted so no old instance
                // outlives this run.
                root_container.DeleteContainer(CreatureManyProp);
			}

			foreach(var inst in rci.ServicesWithParams) {
				// Entries read from storage already carry deserialized settings and are ready as
				// they are.
				if(inst.DeserealizedSettings != null) {
					inst.CreateMe = true;
					continue;
				}
				var ctt = Types.Find(inst.TypeId);
				if(ctt == null) {
                    _debugLogStream.LogError("Restore state failed", "Can not find creator for {0}", inst.TypeId);
					continue;
				}
				// Types without a settings type are created with null settings.
				if(ctt.SettingsType == null) {
					inst.CreateMe = true;
					continue;
				}
				object deserialized = null;
				try {
					deserialized = JsonConvert.DeserializeObject(inst.SerializedSettings, ctt.SettingsType);
				} catch(Exception e) {
                    _debugLogStream.LogError("Restore JSON state exception", "Can not deserialize settings for instance {0} of {1}:\n{2}\nException:{3}", inst.InstanceId, inst.TypeId, inst.SerializedSettings, e.ToString());
				}
				// Failed JSON, or a result that does not implement ICreatureSettings, is logged
				// and the instance is not created.
				if(deserialized == null || !(deserialized is ICreatureSettings)) {
                    _debugLogStream.LogError("Restore state falied", "Can not deserialize settings for instance {0} of {1}", inst.InstanceId, inst.TypeId);
					continue;
				}
				inst.DeserealizedSettings = deserialized as ICreatureSettings;
				inst.CreateMe = true;
			}

			foreach(var inst in rci.ServicesWithParams) {
				if(inst.CreateMe) {
					// Entries from storage go through _Create, which does not write them back;
					// command-line entries go through Create, so their settings are persisted.
					if (inst.SerializedSettings == null)
                    {
                        _Create(inst.TypeId, inst.InstanceId, inst.DeserealizedSettings);
					} else {
						Create(inst.TypeId, inst.InstanceId, inst.DeserealizedSettings);
					}
				}
			}
		}
		/// <summary>
		/// Each command-line parameter must be one of three names, and any other name throws. For
		/// run_service with value "Foo", the instance "Foo" of type "FooHostControl" is queued with
		/// the parameter's settings as JSON.
		/// </summary>
		private RunCreaturesInfo ParameterizedRun() {
			RunCreaturesInfo ret = new RunCreaturesInfo();
			foreach(CommandLineParameter p in CommandLineManager.Parameters) {
				switch(p.Name)
				{
				case "run_service":
					if(p.Settings == null) {
						throw new Exception("Service must have startup settings:" + p.Name);
					}
					ret.AddInstance(p.Value + "HostControl", p.Value, null, p.Settings);
					break;
				case "restore_settings":
					ret.RestoreSettings = p.GetValue<Boolean>();
					break;
				case "overwrite_settings":
					ret.OverwriteSettings = p.GetValue<Boolean>();
					break;
				default: throw new Exception("Unknow start argument:" + p.Name);
				}
			}
			return ret;
		}

		/// <summary>
		/// The "Creatures" node and the type container are created when absent; the creature's
		/// current settings are then written under its UID, replacing any value already stored for
		/// that UID.
		/// </summary>
		private void SaveState(CreatureInstanceInfo instanceInfo) {
			if(instanceInfo == null) { throw new ArgumentNullException(); }
			ISettingsContainer sc = null;
			if((sc = _settingsManager.GetContainer(CreatureManyProp, string.Empty)) == null) {
				ISettingsContainer root_cont = _settingsManager.D3RootNode;
                sc = (ISettingsContainer)root_cont.CreateContainer(CreatureManyProp);
				root_cont.AddContainer(sc);
			}
			string type_id = instanceInfo.Type.TypeInfo.UID;
			ISettingsContainer type_cont = null;
            if ((type_cont = (ISettingsContainer)sc.GetContainer(type_id)) == null)
            {
                type_cont = (ISettingsContainer)sc.CreateContainer(type_id);
				sc.AddContainer(type_cont);
			}
			// Matched by reference to the very info object that _Create added to Objects.
			var creature = Objects.FirstOrDefault(o => o.InstanceInfo == instanceInfo);

			if(creature == null) { throw new ArgumentNullException(); }
			string inst_name = instanceInfo.UID;
			type_cont.SetValue(inst_name, creature.Settings);
		}
		//--------------------для ICreatureContainer----------------------
		public string ContainerId => _ContainerId;
		public IEnumerable<CreatureTypeInfo> TypesInfo => Types.GetTypeList();

        public IEnumerable<CreatureInstanceInfo> ObjectsInfo => Objects.GetInstanceList();

        /// <summary>
        /// If the licence manager denies the type, a warning is logged and null is returned with
        /// nothing created or counted. Otherwise the instance is built by the type's export
        /// factory, counted by the licence manager, given the settings and recorded with an empty
        /// title, so its Title shows the UID.
        /// </summary>
        public CreatureInstanceInfo _Create(string type_id, string instance_uid, ICreatureSettings settings)
        {
            var creator = Types.Find(type_id);

            IDisposableValue inst = null;

            string licenceInfo;
            if(_licenceManager.IsAllowedToCreate(creator.Type.InstanceType ,out licenceInfo))
            {
                licenceInfo = string.Format("Module: {0} {1} by licence manager! LicenceInfo: {2}!", creator.Type.Title, "ALLOWED", licenceInfo);
                _debugLogStream.LogInfo("LicenceManager", licenceInfo);

                inst = creator.Creator.Create();
                _licenceManager.Increment(inst.Value);
            }
            else
            {
                licenceInfo = string.Format("Module: {0} {1} by licence manager! LicenceInfo: {2}!", creator.Type.Title, "DENIED", licenceInfo);
                _debugLogStream.LogWarning("LicenceManager", licenceInfo);

                return null;
            }

            // Settings go only to ICreature instances; for other instances they are dropped, with
            // a warning when they are not null.
            var un = inst.Value as ICreature;
            if (un != null) {
                un.Settings = settings;
            } else if (settings != null) {
                _debugLogStream.Write(LogLevelEnum.Warning, "Settings are passed to object that has no settings", "_Create");
            }

            CreatureInstanceInfo ii = new CreatureInstanceInfo(creator.Type, instance_uid, "");
            Objects.Add(new CreatureObject(inst, ii));

            return ii;
        }

		/// <summary>
		/// State is saved only when _Create succeeded, so a denied creation leaves storage
		/// unchanged.
		/// </summary>
		public CreatureInstanceInfo Create(string type_id, string instance_uid, ICreatureSettings settings) {
			CreatureInstanceInfo id = _Create(type_id, instance_uid, settings);
			if(id != null) { SaveState(id); }
			return id;
		}

		public ICreatureSettings GetSettings(string instance_uid) {
			CreatureObject inst = Objects.FirstOrDefault(x => x.InstanceInfo.UID == instance_uid);
			if(inst == null) { return null; }
			return inst.Settings;
		}

		public void Dispose() { Objects.Dispose(); }

		/// <summary>
		/// Returns the raw instance; ComponentConfiguratorService uses it to reach nested
		/// containers.
		/// </summary>
		public object GetInstance(string instance_uid) {
			CreatureObject inst = Objects.GetObjects().FirstOrDefault(x => x.InstanceInfo.UID == instance_uid);
			if (inst == null) { return null; }
			return inst.Instance.Value;
		}
		/// <summary>
		/// These settings types become WCF known types in ConfiguratorServer.
		/// </summary>
		public IEnumerable<Type> GetKnownTypes() { return Types.GetSettingTypes(); }

        /// <summary>
        /// Restore runs here because it needs the settings manager, the licence manager and the
        /// factories, which MEF has set by now.
        /// </summary>
        public void OnImportsSatisfied()
        {

            _debugLogStream = _debugLog.GetStream("MefContainer");

            RestoreState();
        }

        public string UID => ContainerId;
    }

    //--------------------------------класс - служебный для установки найденного имени-----------------------
    [DataContract]
    class DataContractInfo : IEquatable<DataContractInfo>
    {
        [DataMember]
        public string ContractName;
        [DataMember]
        public string ContractSpace;

        public Type RealType;

        public DataContractInfo(string name, string space)
        {
            ContractName = name;
            ContractSpace = space;
        }

        public bool Equals(DataContractInfo other)
        {
            // Equality compares contract name and namespace only, not RealType.
            return other.ContractName.Equals(ContractName) && other.ContractSpace.Equals(ContractSpace);
        }
    }


    //--------------------------------класс - сериализации и репозиции объектов с именованными контрактами---------
    [DataContract]
    public class SerializedContractObject
    {
        [DataMember]
        List<DataContractInfo> StoredContracts;
        List<DataContractInfo> KnownTypeContracts;
        [DataMember]
        string SerializedObject;

        /// <summary>
        /// FindContracts is applied to the root object only and requires a DataContract on it; that
        /// root becomes the first stored contract, which Restore reads as the root type. Repeated
        /// namespace declarations are omitted from the XML.
        /// </summary>
        public static SerializedContractObject Save(object obj)
        {

            List<DataContractInfo> contr_list = new List<DataContractInfo>();

            FindContracts(obj, contr_list, true);

            var ds = new System.Runtime.Serialization.DataContractSerializer(obj.GetType(), contr_list.Select(x => x.RealType));
            var sb = new StringBuilder();
            var writer = new System.IO.StringWriter(sb);

            using (var xmlWrt = System.Xml.XmlWriter.Create(writer, new System.Xml.XmlWriterSettings { NamespaceHandling = System.Xml.NamespaceHandling.OmitDuplicates }))
            {
                ds.WriteObject(xmlWrt, obj);
            }

            SerializedContractObject ret = new SerializedContractObject() { StoredContracts = contr_list, SerializedObject = sb.ToString() };

            return ret;
        }

        static void FindContracts(object obj, List<DataContractInfo> target, bool must_have_contract)
        {
            Type t = obj.GetType();
            if (t.IsDataContractSerialized())  { return; } //--base types are always available
            // A type already recorded is not added twice.
            if (target.Any(x => x.RealType == t)) { return; }

            System.Runtime.Serialization.DataContractAttribute attr = null;
            attr = t.GetCustomAttributes(typeof(System.Runtime.Serialization.DataContractAttribute), true).FirstOrDefault() as DataContractAttribute;

            if (must_have_contract && attr == null) { throw new Exception("Root or known type must have DataContract defined"); }
            
            if (attr != null) { target.Add(new DataContractInfo(attr.Name, attr.Namespace) { RealType = t }); }
        }

        /// <summary>
        /// Each contract without a RealType is looked up first among KnownTypeContracts and then
        /// through DataContractComposer; any contract that cannot be resolved throws.
        /// </summary>
        void ResolveStoredContracts()
        {
            foreach (DataContractInfo contr in StoredContracts)
            {
                if (contr.RealType != null) { continue; }

                //--попробовать найти в известных типах
                var known = KnownTypeContracts?.FirstOrDefault(x => x == contr);
                Type resolved = null;
                if(known != null){ resolved = known.RealType; }
                else {
                    resolved = DataContractComposer.Instance.Value.ResolveDataContract(contr.ContractName, contr.ContractSpace);
                }
                if (resolved == null) { throw new Exception("Can't resolve stored contract for: " + contr.ToString()); }

                contr.RealType = resolved;
            }
        }


        public object Restore()
        {
            ResolveStoredContracts();

            Type root = StoredContracts.First().RealType; //root

            // All resolved types are passed as known types, so the root's members can be read back
            // as any recorded type.
            var ds = new System.Runtime.Serialization.DataContractSerializer(root, StoredContracts.Select(x => x.RealType));

            using (System.IO.StringReader sr = new System.IO.StringReader(SerializedObject))
            {
                using (System.Xml.XmlReader xr = System.Xml.XmlReader.Create(sr))
                {
                    object o = ds.ReadObject(xr);
                    return o;
                }
            }

        }
    }
}
