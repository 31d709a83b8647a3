/*
 * Gives each part a process-wide numeric id and Trace logging, and declares two MEF importers of
 * IFeature parts. Importer receives all shared exports as one collection and calls each of them.
 * Importer2 instead receives export factories with metadata, and makes, uses and releases a fresh
 * part on every call. The file also declares the duplex WCF service contract, the creature
 * container and metadata interfaces, two data-contract settings classes exported as
 * ICreatureSettings, and two creatures whose Settings property only holds Parameters1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.ServiceModel;
using System.Runtime.Serialization;

namespace Configurator
{
    #region configurator

    #region Global

    class Global
    {
        /// <summary>
        /// Post-increment returns the old value, so the first caller gets 0, the next 1, and so on
        /// for the life of the process.
        /// </summary>
        static int LastId = 0;
        public static int NewId()
        {
            return LastId++;
        }
    }

    public class Instanced
    {
        /// <summary>
        /// The field initializer runs before any constructor body, so every instance, derived or
        /// not, holds its id from the moment it is built.
        /// </summary>
        int _UID = Global.NewId();
        public int UID { get { return _UID; } }

        public Instanced()
            : base()
        {
        }

        public void Log(string s)
        {
            // D4 pads the id to four digits. For example, id 7 in an Importer logs "(0007
            // Importer) " followed by the message.
            Trace.WriteLine(string.Format("({0:D4} {1}) ", UID, GetType().Name) + s);
        }

        /// <summary>
        /// Only logs what was linked and keeps no reference. A null argument is logged as an
        /// unlink.
        /// </summary>
        public void Link(object other)
        {
            if (other == null)
            {
                Log("Unlink"); return; 
            }
            else
                if (other is Instanced)
                {
                    Log("Link to: " + (other as Instanced).UID.ToString());
                }
                else
                    if (other is IEnumerable<object>)
                    {
                        // Covariance lets an IEnumerable<IFeature> from an import pass this test,
                        // so imported collections take this branch.
                        var l = other as IEnumerable<object>;
                        // Count() enumerates the collection once and the foreach below enumerates
                        // it again.
                        Log("Link to collection. Size: " + l.Count().ToString());
                        foreach (var e in l)
                            if (e is Instanced)
                                Log("  Linked instance: " + (e as Instanced).UID.ToString());
                    }
                    else
                    {
                        Log("Link");
                    }
        }
    }

    #endregion

    #region importers

    /// <summary>
    /// Пример класса, импортирующего зависимости, но не использующих отложенной загрузки
    /// </summary>
    class Importer : Instanced, IFeature
    {
        /// <summary>
        /// Shared policy restricts matches to exports the container hands out as single shared
        /// instances. The container sets this property during composition.
        /// </summary>
        [ImportMany(RequiredCreationPolicy = CreationPolicy.Shared)]
        IEnumerable<IFeature> Imported
        {
            get { return _Imported; }
            set
            {
                _Imported = value;
                // Logs the size and ids of the newly imported set each time composition assigns
                // it.
                Link(value);
            }
        }
        IEnumerable<IFeature> _Imported;

        public void DoFeature()
        {
            // Guards against calling before composition, when the property has never been set.
            if (Imported == null)
            {
                Log("No imports"); return;
            }
            Log("Feature");
            foreach (var f in Imported)
                f.DoFeature();
        }
    }

    /// <summary>
    /// Пример класса, зависящего от фабрики другого класса.
    /// </summary>
    class Importer2 : Instanced, IFeature
    {
        /// <summary>
        /// Each element creates parts on demand and exposes ICreatureMetadata without instantiating
        /// anything.
        /// </summary>
        [ImportMany]
        IEnumerable<ExportFactory<IFeature, ICreatureMetadata>> featureFactorys
        {
            get { return _Imported; }
            set
            {
                _Imported = value;
                if (_Imported != null)
                    Log("Resolve factory import:" + _Imported.Count().ToString());
                else
                    Log("Factory not resolved");
            }
        }
        IEnumerable<ExportFactory<IFeature, ICreatureMetadata>> _Imported;

        public void DoFeature()
        {
            // Every factory produces a new part on each call.
            foreach (var f in _Imported)
            {
                // Disposing the lifetime context releases the created part, so a disposable export
                // such as Exporter logs Dispose right after its feature runs.
                using (var x = f.CreateExport())
                {
                    x.Value.DoFeature();
                }
            }
        }
    }

    #endregion

    #region support types

    #region interfaces from main

    /// <summary>
    /// The service requires a session so that calls can reach the client through the callback
    /// contract.
    /// </summary>
    [ServiceContract(Namespace = "http://components.example",
        CallbackContract = typeof(IComponentConfiguratorCallback),
        SessionMode = SessionMode.Required)]
    public interface IComponentConfiguratorService
    {
        [OperationContract]
        List<CreatureTypeInfo> GetAvailableTypes(string cont_id);

        [OperationContract]
        List<CreatureInstanceInfo> GetExistingObjects(string cont_id);

        [OperationContract]
        CreatureInstanceInfo Create(string cont_id, string type_id, string instance_uid, ICreatureSettings settings);

        [OperationContract]
        ICreatureSettings GetInstanceSettings(string cont_id, string instance_uid);
    }

    public interface IComponentConfiguratorCallback
    {
        /// <summary>
        /// One-way, so the service does not wait for the client to handle the notification.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Instancecreated(string farm_instance, CreatureInstanceInfo instance);
    }

    interface ICreator
    {
        IDisposableValue Create();
    }

    interface IDisposableValue : IDisposable
    {
        object Value { get; }
    }

    public interface ICreature
    {
        ICreatureSettings Settings { get; set; }
    }

    public interface ICreatureContainer : IDisposable
    {
        string ContainerId { get; }
        IEnumerable<CreatureTypeInfo> TypesInfo { get; }
        IEnumerable<CreatureInstanceInfo> ObjectsInfo { get; }
        CreatureInstanceInfo Create(string type_id, string instance_uid, ICreatureSettings settings);
        ICreatureSettings GetSettings(string instance_uid);
        object GetInstance(string instance_uid);
        IEnumerable<Type> GetKnownTypes();
    }

    public interface ICreatureMetadata
    {
        Type SettingsType { get; }
        Type InstanceType { get; }
        string CreatureTypeId { get; }
        string Title { get; }
        string Description { get; }
    }

    public interface IFeature
    {
        void DoFeature();
    }

    public interface IRunningObjectsManager
    {
        void Register(ICreature obj);
        void Unregister(ICreature obj);
    }
    #endregion
    #region Settings

    [Export(typeof(ICreatureSettings))]
    [DataContract(Name = "Parameter1", Namespace = "http://components.example")]
    public class Parameters1 : ICreatureSettings
    {
        [DataMember]
        public DateTime Time;
        [DataMember]
        public string Str;
        [DataMember]
        public double Number;

        /// <summary>
        /// Copies every data member into a new object. The string is immutable, so sharing its
        /// reference does not couple the two copies.
        /// </summary>
        public object Clone()
        {
            return new Parameters1()
            {
                Number = Number,
                Str = Str,
                Time = Time
            };
        }
    }

    [DataContract(Name = "Parameter2", Namespace = "http://components.example")]
    [Export(typeof(ICreatureSettings))]
    public class Parameters2 : ICreatureSettings
    {
        [DataMember]
        public double X;
        [DataMember]
        public string Y;
        [DataMember]
        public DateTime Z;

        /// <summary>
        /// Copies all three data members, in the same way as Parameters1.Clone.
        /// </summary>
        public object Clone()
        {
            return new Parameters2()
            {
                X = X,
                Y = Y,
                Z = Z
            };
        }
    }
    #endregion

    [Export(typeof(IExampleCr))]
    [CreatureExportMetadata(typeof(Creature1), typeof(Parameters1))]
    public class Creature1 : IExampleCr, ICreature
    {
        Parameters1 Par;

        public Creature1() : base(){}

        public ICreatureSettings Settings
        {
            get { return Par; }
            // The cast throws InvalidCastException for any settings object other than Parameters1,
            // such as Parameters2. A null value is accepted.
            set { Par = (Parameters1)value; }
        }
    }

    /// <summary>
    /// Metadata names Parameters1, which the Settings setter below casts to.
    /// </summary>
    [CreatureExportMetadata(typeof(Creature2),typeof(Parameters1))]
    [Export(typeof(IExampleCr))]
    public class Creature2 : IExampleCr, ICreature
    {
        private Parameters1 Par;

        public Creature2() : base(){}

        public ICreatureSettings Settings
        {
            get { return Par; }
            // The same cast as in Creature1, so non-Parameters1 settings throw here too.
            set { Par = (Parameters1)value; }
        }
    }

    #endregion

    #endregion
}
