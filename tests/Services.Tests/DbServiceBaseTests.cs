using System;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.ServiceModel;
using D3ServiceBase;
using D3Services.Base;
using DBApi;
using Moq;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using Xunit;

namespace Services.Tests
{
    /// <summary>
    /// 127's D3ServiceDbBase in the service process's container: the program's MdbProvider (108) hands it the catalogue
    /// DB API with the connection string of the program's settings. The DB API is a mock (156's needs SQL Server); its
    /// context is the program's DBEntities with SaveChanges answering a set count of saved changes.
    /// </summary>
    public class DbServiceBaseTests
    {
        private sealed class Entities : DBEntities
        {
            public int Changes;
            public bool Disposed;

            public Entities(string connection) : base(connection)
            {
            }

            public override int SaveChanges()
            {
                return Changes;
            }

            protected override void Dispose(bool disposing)
            {
                Disposed = true;
                base.Dispose(disposing);
            }
        }

        private sealed class CatalogueService : D3ServiceDbBase
        {
            public CatalogueService() : base("CatalogueService")
            {
            }

            protected override void CreateUserSeparateStream()
            {
            }

            public bool Create(Action<DBEntities> action) { return CreateItem(action); }
            public bool Edit(Action<DBEntities> action) { return EditItem(action, false); }
            public bool Delete(Action<DBEntities> action) { return DeleteItem(action); }
            public bool Call(Action<DBEntities> action, int expected, ExpressionType compare) { return SafeCallEF(action, expected, compare); }
            public bool Check(string component, int version) { return CheckComponent(component, version); }
        }

        private static void Run(bool connected, Action<CatalogueService, Mock<IDBApi>> test)
        {
            using (var composer = ServiceProcess.NewComposer())
            {
                composer.Run();
                var container = composer.Composer.Container;
                var settings = container.GetExportedValue<SettingsManager>();
                settings.D2RootNode.GetOrAddContainerByXPath(string.Format(D2Settings.XPathConnStrFormat, D2Settings.D2Setting))
                    .SetValue(D2Settings.ShParBranchConnStr, "Data Source=" + TestAddress.Host + ";Initial Catalog=D3");
                var db = new Mock<IDBApi>();
                db.SetupProperty(d => d.EntityConnectionString);
                db.SetupGet(d => d.IsConnected).Returns(connected);
                container.ComposeExportedValue(db.Object);

                test(new CatalogueService(), db);
            }
        }

        [Fact]
        public void DbService_SavesItsChangesInTheProgramsDbContext_AndChecksTheirCount()
        {
            Run(true, (service, db) =>
            {
                Assert.Contains("Data Source=" + TestAddress.Host, db.Object.EntityConnectionString);
                Entities context = null;
                db.SetupGet(d => d.Context).Returns(() => context = new Entities(db.Object.EntityConnectionString));

                // A creation needs at least one saved change and runs without proxies; the context goes after the call.
                Assert.True(service.Create(c => ((Entities)c).Changes = 2));
                Assert.False(context.Configuration.ProxyCreationEnabled);
                Assert.True(context.Disposed);
                Assert.False(service.Create(c => { }));
                // An edit that changes nothing succeeds; this one keeps the navigation proxies.
                Assert.True(service.Edit(c => Assert.True(c.Configuration.ProxyCreationEnabled)));
                Assert.False(service.Delete(null));
                Assert.True(service.Call(c => ((Entities)c).Changes = 3, 3, ExpressionType.Equal));
                Assert.True(service.Call(null, 1, ExpressionType.LessThan));
                // A failing action, and a comparison that SafeCallEF does not know, answer false; the context still goes.
                Assert.False(service.Create(c => { throw new InvalidOperationException(); }));
                Assert.True(context.Disposed);
                Assert.False(service.Call(null, 0, ExpressionType.Add));

                db.Setup(d => d.CheckComponent("Substitution", 3)).Returns(true);
                Assert.True(service.Check("Substitution", 3));
            });
        }

        [Fact]
        public void DbService_WithoutConnection_ThrowsTheConnectionFault_BeforeItTouchesTheDatabase()
        {
            Run(false, (service, db) =>
            {
                var ran = false;
                Assert.Throws<FaultException<ConnectionException>>(() => service.Create(c => ran = true));
                Assert.Throws<FaultException<ConnectionException>>(() => service.Check("Substitution", 3));
                Assert.False(ran);
                db.VerifyGet(d => d.Context, Times.Never());
                db.Verify(d => d.CheckComponent(It.IsAny<string>(), It.IsAny<int>()), Times.Never());
            });
        }
    }
}
