using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using Administration.Service;
using BELTEZO;
using Configurator;
using Contracts;
using D3Administration;
using D3Administration.Interfaces;
using Moq;
using TORBEVIA.Administration.Base;
using TORBEVIA.Administration.Base.Client;
using TORBEVIA.Administration.Base.Interfaces;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using Xunit;

namespace Services.Tests
{
    /// <summary>
    /// The administration service (116) on 144's access model, in the service process's container. No SQL Server runs
    /// here: the service reads its users and groups from App_Data\admin2.pwd beside the program, as it does when the
    /// database is not connected, and the catalogue DB API that its access model imports is a mock (156's needs SQL Server).
    /// </summary>
    public class AdministrationServiceTests
    {
        /// <summary> admin2.pwd as ControlAccess.LoadAdmin2 reads it: a key header, then 148-byte blocks, XORed with the key and their even bytes mirrored. </summary>
        private static void WriteAdministrationFile(IValueContainer root)
        {
            var payload = new MemoryStream();
            payload.Write(new byte[3], 0, 3);
            ChunkStorage.Save(root, payload);
            var data = payload.ToArray();
            const byte key = 0x47;
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            Directory.CreateDirectory(folder);
            using (var file = File.Create(Path.Combine(folder, "admin2.pwd")))
            {
                file.Write(BitConverter.GetBytes((ushort)((key << 8) ^ 0x5500)), 0, 2);
                for (int at = 0; at < data.Length; at += 148)
                {
                    var block = data.Skip(at).Take(148).Select(b => (byte)(b ^ key)).ToArray();
                    for (int i = 0; i < block.Length / 2; i += 2)
                    {
                        var b = block[i];
                        block[i] = block[block.Length - i - 1];
                        block[block.Length - i - 1] = b;
                    }
                    file.Write(block, 0, block.Length);
                }
            }
        }

        private static IValueContainer Entry(IValueContainer parent, string name, params object[] values)
        {
            var entry = parent.GetOrAddContainer(name);
            for (int i = 0; i < values.Length; i += 2)
                entry.AddValue((string)values[i], values[i + 1]);
            return entry;
        }

        [Fact]
        public void AdministrationService_LogsOnAUser_AndChecksItsRightsByItsGroups()
        {
            var root = new ValueContainer("root");
            var editors = Entry(root.GetOrAddContainer("AccTypeArr"), "0", "StrId", "editors", "FullName", "Editors", "Disabled", 0);
            var rights = editors.GetOrAddContainer("Rights");
            Entry(rights, "0", "rightcode", ((int)RightsId.ACC_SCH_ADD_DEL_BLOCKS).ToString(), "perm", "1");
            Entry(rights, "1", "rightcode", ((int)RightsId.ACC_SCH_EDIT_BLOCKS).ToString(), "perm", "0");
            Entry(root.GetOrAddContainer("AccUserArr"), "0", "Login", "anna", "FullName", "Anna", "Psw", "secret", "Group", "editors", "Disabled", 0);
            WriteAdministrationFile(root);

            var port = TestAddress.FreePort();
            using (var composer = ServiceProcess.NewComposer())
            {
                composer.Run();
                var container = composer.Composer.Container;
                container.ComposeExportedValue(new Mock<IDBApi>().Object);
                var settings = container.GetExportedValue<SettingsManager>();
                settings.Services.Urls[ServicesSettings.ADMINISTRATION_SERVICE_KEY] = TestAddress.Url(port, "D3Services/AdministrationService");
                container.GetExportedValue<AdministrationServiceHostControl>().Settings = new AdministrationSettings
                {
                    ServiceSettings = new ServiceConnectionsSettings { Host = TestAddress.Host, Port = port, Name = "D3Services" }
                };

                using (var manager = new AdministrationClientManager(container.GetExportedValue<IDebugLog>(), settings))
                {
                    var client = manager.GetAdministrationClient();
                    string msg;

                    Assert.True(client.AnyUser);
                    Assert.False(client.Logon("anna", "wrong"));
                    Assert.True(client.Logon("anna", "secret"));
                    Assert.True(client.CheckPermission("anna", ((int)RightsId.ACC_SCH_ADD_DEL_BLOCKS).ToString(), null, out msg));
                    Assert.False(client.CheckPermission("anna", ((int)RightsId.ACC_SCH_EDIT_BLOCKS).ToString(), null, out msg));
                    // A right that the group does not name takes the default of its scope: this one starts on, ACC_SETUP off.
                    Assert.True(client.CheckPermission("anna", ((int)RightsId.AR_Pg_GetDeleteInsertCopyExportImport).ToString(), null, out msg));
                    Assert.False(client.CheckPermission("anna", ((int)RightsId.ACC_SETUP).ToString(), null, out msg));
                    Assert.False(client.CheckPermission("bob", ((int)RightsId.ACC_SCH_ADD_DEL_BLOCKS).ToString(), null, out msg));
                }
            }
        }

        /// <summary> ControlAccess as MEF creates it, on administration tables that the database would give. </summary>
        private static ControlAccess AccessFromDatabase(RootLevelServiceComposer composer, Func<IEnumerable<IPrincipal>> groups,
            Func<IEnumerable<IPrincipal>> users, params MdbInfo[] db_rights)
        {
            var tables = new Mock<IDBAdministration>();
            tables.SetupGet(t => t.IsConnected).Returns(true);
            tables.Setup(t => t.LoadGroups()).Returns(groups);
            tables.Setup(t => t.LoadUsers()).Returns(users);
            tables.Setup(t => t.LoadAccRights()).Returns(db_rights.Select(info => new MdbPermission(info, PermissionState.Allow)).ToList());
            var provider = new Mock<IMdbProvider>();
            provider.Setup(p => p.GetDbService<IDBAdministration>()).Returns(tables.Object);
            provider.Setup(p => p.GetDbService<IDBApi>()).Returns(new Mock<IDBApi>().Object);
            var container = composer.Composer.Container;
            return new ControlAccess(provider.Object, container.GetExportedValue<SettingsManager>(), container.GetExportedValue<IDebugLog>());
        }

        private static D3Group Group(string str_id, bool disabled, params ResourcePermission[] rights)
        {
            var group = new D3Group(str_id, str_id + " group", null, disabled);
            foreach (var right in rights)
                group.Rights.TryAdd(right);
            return group;
        }

        private static ResourcePermission Right(RightsId id, PermissionState state)
        {
            return new ResourcePermission { UID = ((int)id).ToString(), DisplayName = id.ToString(), DefaultState = state };
        }

        [Fact]
        public void ControlAccess_FromTheDatabase_ADenyingGroupWins_ADisabledGroupDoesNotCount()
        {
            using (var composer = ServiceProcess.NewComposer())
            {
                composer.Run();
                var access = AccessFromDatabase(composer,
                    () => new[]
                    {
                        Group("news", false, Right(RightsId.ACC_SEND_SCHEDULE, PermissionState.Allow), Right(RightsId.ACC_EDIT_JM, PermissionState.Allow)),
                        Group("night", false, Right(RightsId.ACC_SEND_SCHEDULE, PermissionState.Deny)),
                        Group("old", true, Right(RightsId.ACC_SETUP, PermissionState.Allow))
                    },
                    // The database gives the names of a user's groups.
                    () => new[] { new D3User { Login = "max", Psw = "pw", StrGroups = new[] { "news group", "night", "old" } } });
                var max = (D3User)access.FindUser("MAX");

                Assert.Equal(new[] { "news", "night", "old" }, max.Groups.Keys.OrderBy(k => k));
                Assert.True(max.Test(Right(RightsId.ACC_EDIT_JM, PermissionState.Absent)));
                Assert.False(max.Test(Right(RightsId.ACC_SEND_SCHEDULE, PermissionState.Absent)));
                Assert.False(max.Test(Right(RightsId.ACC_SETUP, PermissionState.Absent)));
                // The built-in groups are always there; max is in none of them, so no administrator exists.
                Assert.NotNull(access.FindGroupsByStrId(ControlAccess.GROUP_STR_ID_ADMIN));
                Assert.False(access.DoesDjinAdminExist());
                Assert.Same(max, access.TestUser("max", "pw"));
                Assert.Null(access.TestUser("max", ""));
            }
        }

        [Fact]
        public void ControlAccess_MediaDatabaseRights_OfACategoryReachItsSubcategories_UnlessTheyDenyThem()
        {
            const int music = 3;
            using (var composer = ServiceProcess.NewComposer())
            {
                composer.Run();
                var edit_and_view = 0x4 | 0x8;
                var access = AccessFromDatabase(composer, () => new[] { Group("editors", false) },
                    () => new[] { new D3User { Login = "eva", StrGroups = new[] { "editors" } } },
                    new MdbInfo { DbId = 1, UserName = "eva", PartitionEnumType = music, CatName = "Pop", Rights = edit_and_view },
                    new MdbInfo { DbId = 2, UserName = "eva", PartitionEnumType = music, CatName = @"Pop\Old", Rights = 0x4 << 16 });
                var eva = (D3User)access.FindUser("eva");

                Assert.True(eva.TestDb((uint)DbAction.Edit, music, 0, @"Pop\New", false));
                Assert.False(eva.TestDb((uint)DbAction.Delete, music, 0, @"Pop\New", false));
                Assert.False(eva.TestDb((uint)DbAction.Edit, music, 0, @"Pop\Old", false));
                Assert.True(eva.TestDb((uint)DbAction.View, music, 0, @"Pop\Old", false));
                Assert.False(eva.TestDb((uint)DbAction.Edit, music, 0, @"Pop\New", true));
                Assert.False(eva.TestDb((uint)DbAction.Edit, music, 0, "Rock", false));
            }
        }
    }
}
