/*
 * Describes creatable component types to MEF and to remote clients. CreatureExportMetadata is an
 * export attribute whose properties become MEF metadata read through ICreatureMetadata.
 * CreatureTypeInfo copies the title, instance type and type id out of that metadata into a data
 * contract. CreatureInstanceInfo pairs an instance UID with its type info. Both contracts fall
 * back to the UID as their title when no title is set.
 */
using System;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;

namespace Configurator
{
	//Метаданные для экспорта классов для последующего создания автоматом
	[MetadataAttribute][AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class CreatureExportMetadata : ExportAttribute, ICreatureMetadata {

        /// <summary>
        /// The type id defaults to the class name, so an export on class Foo gets the id "Foo".
        /// </summary>
        public CreatureExportMetadata(Type instanceType, Type settingsType, string title = null)
            : this(instanceType.Name, instanceType, settingsType, title)
        {
        }
        public CreatureExportMetadata(string typeId, Type instanceType, Type settingsType, string title) {
            // The property is assigned inside the condition, so it is set before the check; a null
            // or empty id throws.
            if( string.IsNullOrEmpty(CreatureTypeId = typeId))
                throw new ArgumentNullException();
            InstanceType = instanceType;
            SettingsType = settingsType;
            Title = title;
        }

        public Type SettingsType { get; private set; }

		public string CreatureTypeId { get; private set; }

		public Type InstanceType { get; private set; }

		public string Title { get; set; }

		public string Description { get; set; }
	}

    //Сериализуемый класс уникального идентификатора типа
    [DataContract(Namespace = "http://solrovan.ru")]
    public class CreatableTypeInfo
    {
        [DataMember]
        public string UID;

        [DataMember]
        public string SettingsDCName;
        [DataMember]
        public string SettingsDCNamespace;
    }

	//Сериализуемый класс информации о типе объекта
	[DataContract(Namespace = "http://solrovan.ru")]
	public class CreatureTypeInfo {

		/// <summary>
		/// Not a DataMember, so clients receive the type only through TypeInfo.UID.
		/// </summary>
		public readonly Type InstanceType; //тип объекта создаваемого через MEF рефлекшном.

		[DataMember]
		public string Description = null;

		[DataMember]
		public bool Container = false;

		[DataMember]
		public bool Factory = false;

		[DataMember]
		public CreatableTypeInfo TypeInfo = new CreatableTypeInfo();

        public CreatureTypeInfo(ICreatureMetadata metadata)
        {
			if(metadata == null) { throw new ArgumentNullException(); }
			Title = metadata.Title;
			InstanceType = metadata.InstanceType;
            TypeInfo.UID = metadata.CreatureTypeId;
        }

		private string _Title;
		[DataMember]
		public string Title {
			// With no title set and UID "Foo", Title returns "Foo"; if TypeInfo is null it returns
			// an empty string.
			get { if (!string.IsNullOrEmpty(_Title)) { return _Title; } else { return TypeInfo != null ? TypeInfo.UID : string.Empty; } }
			set {  _Title = value; }
		}

		public string UID { get { return TypeInfo.UID; } }
    }

    //Сериализуемый класс информации об инстансе объекта
    [DataContract(Namespace = "http://solrovan.ru")]
    public class CreatureInstanceInfo
    {
        [DataMember]
        public string UID;

        [DataMember]
        public CreatureTypeInfo Type;

        string _Title;
        [DataMember]
        public string Title
        {
            get
            {
                if (!string.IsNullOrEmpty(_Title))
                    return _Title;
				// The empty default title passed by the constructor makes Title return the UID.
				return UID;
            }
            set
            {
                _Title = value;
            }
        }

        public CreatureInstanceInfo(CreatureTypeInfo type, string uid, string title = "")
        {
            UID = uid;
            Title = title;
            Type = type;
        }
    }
}
