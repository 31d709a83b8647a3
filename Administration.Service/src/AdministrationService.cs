/*
 * Implements the administration WCF service, through which clients log on, check passwords and ask
 * whether a user holds a permission, while rights and resources are registered in the imported
 * ControlAccess store. WCF runs one instance for all clients and allows concurrent calls, so every
 * session shares _access, including its GainedUser, which permission checks fall back on and
 * LowerPrivileges clears. Logon, ReEntry and AutoLogon end either in the Windows-group path
 * (AdEnter) or in the password path (SetAccUser), and both finish in PostSetAccUser. Permission
 * changes raised by _access are pushed to every connected callback channel.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using D23Common.ActiveDirectory;
using TORBEVIA.Administration.Base;
using TORBEVIA.Administration.Base.Interfaces;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using D3Administration;
using D3Services;
using D3Services.Services;
using NetHelpers;
using D3Services.Base.Interfaces;
using Properties = TORBEVIA.Administration.Base.Properties.Resources;

namespace Administration.Service
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class AdministrationService : ServiceBase<IAdministrationCallback>, IAdministrationService, IServiceBase
    {
        /// <summary>
        /// Shared MEF parts filled by the constructor; _access holds the users, groups, rights and
        /// scopes seen by every caller of this single-instance service.
        /// </summary>
        [Import(RequiredCreationPolicy = CreationPolicy.Shared)] private ControlAccess _access;
        [Import(RequiredCreationPolicy = CreationPolicy.Shared)] private SettingsManager _settingsManager;
        [Import(RequiredCreationPolicy = CreationPolicy.Shared)] private IDebugLog _debugLog;
        private readonly IDebugLogStream _debugLogStream;

        #region Конструкторы

        /// <summary>
        /// Fills the imports from the application's composition container and throws
        /// ArgumentNullException if any of the three stays null, so later methods use them without
        /// null checks. The PermissionUpdate subscription made here is removed again in Dispose.
        /// </summary>
        public AdministrationService()
        {
            AttributedModelServices.SatisfyImportsOnce(Configurator.AppComposer.Current.Container, this);
            if (_debugLog == null || _access == null || _settingsManager == null)
                throw new ArgumentNullException();
            // Log stream named after the runtime type, used by the denial and login messages
            // below.
            _debugLogStream = _debugLog.GetStream(GetType().Name);
            _channelManager = new ServiceChannelManager<IAdministrationCallback>(_debugLog);
            _access.PermissionUpdate += Access_PermissionUpdate;
        }

        public bool AnyUser
        {
            // Tells clients whether any user is defined; while none is, AutoLogon admits every
            // logon.
            get { return _access.DoesAnyUserExist(); }
        }

        #endregion

        /// <summary>
        /// Пользователь Clienta должен проайти авторизацитю
        /// </summary>
        public bool Logon(string username, string password)
        {
            // Takes the same path as AutoLogon, including Windows-group logon when the password is
            // the marker value.
            return AutoLogon(username, password);
        }

        /// <summary>
        /// Logs a known user on again without asking for a password: the stored password is decoded
        /// and fed back through AutoLogon. An unknown name returns false.
        /// </summary>
        public bool ReEntry(string username)
        {
            var user = _access.FindUser(username);
            if (user==null) 
                return false;
            var psw = D3Administration.D3User.DecodePsw(user);
            return AutoLogon(username, psw);
        }

        /// <summary>
        /// Checks a password only; it logs no one on and ignores GainedUser. A null pass counts as
        /// empty, and the comparison with the decoded stored password is ordinal, so case matters.
        /// </summary>
        public bool CheckUser(string key, string pass)
        {
            if (pass == null)
                pass = string.Empty;

            var user = _access.FindUser(key);
            if (user == null) 
                return false;
            var psw = D3Administration.D3User.DecodePsw(user);
            return string.CompareOrdinal(psw, pass) == 0;
        }

        /// <summary>
        /// Adds a right to _access from a permission description. MdbPermission and any
        /// non-ResourcePermission are ignored. Without a context the right gets no scope; with a
        /// resource id the scope is the resource type of the PermissionContextResource instance,
        /// otherwise the UID of a PermissionContextResourceType. A context of any other type adds
        /// nothing.
        /// </summary>
        public void RegisterPermission(IPermission permission)
        {
            if (permission is MdbPermission)
                return;
            var resource = permission as ResourcePermission;
            if (resource != null)
            {
                if (resource.Context == null)
                    _access.AddRight(resource.UID, resource.DisplayName, (int)resource.DefaultState);
                else
                {
                    if (resource.HasResourceId())
                    {
                        var context = resource.Context as PermissionContextResource;
                        if (context != null)
                            _access.AddRight(resource.UID, resource.DisplayName, (int)resource.DefaultState, context.Instance.ResourceType.UID);
                    }
                    else
                    {
                        var context = resource.Context as PermissionContextResourceType;
                        if (context != null)
                            _access.AddRight(resource.UID, resource.DisplayName, (int)resource.DefaultState, context.Type.UID);
                    }
                }
            }            
        }

        public string GetCurUserName(D3User user)
        {
            if (user == null)
                return "";
            return user.FullName;
        }

        public string GetCurUserID(D3User user)
        {
            if (user == null)
                return "";
            return user.Login;
        }

        /// <summary>
        /// Decides one permission: first the user's own Test, then the shared GainedUser, and only
        /// if both fail builds and logs a localized denial message. msg is empty on success.
        /// </summary>
        private bool TestAcc(D3User current_user, IPermission permission, out string msg)
        {
            if (current_user == null)
            {
                msg = "_CurrentUser == null";
                return false;
            }
            if (current_user.Test(permission))
            {
                msg = "";
                return true;
            }
            if (_access.GainedUser != null && _access.GainedUser.Test(permission))
            {
                msg = "";
                return true;
            }
            // The resource name comes only from a PermissionContextResource; any other context
            // leaves it empty.
            var resource_name = "";
            var resource_permission = permission as ResourcePermission;
            if (resource_permission != null)
            {
                var resource_context = resource_permission.Context as PermissionContextResource;
                if (resource_context != null)
                    resource_name = resource_context.Instance.DisplayName;
            }
            if (string.IsNullOrEmpty(permission.DisplayName))
            {
                msg = string.Format(Properties.NotAccesses, resource_name);
            }
            else
            {
                var action_name = string.Empty;
                // Removes the resource name from the display name and, if the rest parses as an
                // integer, shows the RightsId with that number. Example: resource "Pump1" and
                // display "Pump1 12" leave " 12", which int.TryParse accepts with its space as 12,
                // so action_name becomes ((RightsId)12).GetDisplayName(); a non-numeric rest
                // leaves action_name empty.
                var action_display = !string.IsNullOrEmpty(resource_name) ? permission.DisplayName.Replace(resource_name, "") : permission.DisplayName;
                if (!string.IsNullOrEmpty(action_display))
                {
                    int code;
                    var action_is_code = int.TryParse(action_display, out code);
                    if (action_is_code)
                    {
                        var rights_id = (RightsId)code;
                        action_name = rights_id.GetDisplayName();
                    }
                }
                // The two resource strings are joined into one format string, with {0} taking the
                // resource name and {1} the action name.
                msg = string.Format(Properties.NotAccesses + Properties.ForAction, resource_name, action_name);
            }                

            _debugLogStream.Write(LogLevelEnum.Info, msg, "TestAcc");
            
            return false;
        }

        /// <summary>
        /// Регистрация ресурса.
        /// </summary>
        /// <param name="resource_instance"></param>
        public void RegisterResource(IResourceInstance resource_instance)
        {
            if (resource_instance.ResourceType.IsNullOrEmpty() || string.IsNullOrEmpty(resource_instance.UID))
            {
                _debugLogStream.Write(LogLevelEnum.Info, "RegisterResource. Wrong resource!", "RegisterResource");
            }

            // The scope is found by the resource type UID; the resource is attached only when that
            // scope is a PermissionGroup, and a missing scope is logged and ignored.
            var found = _access.FindByScopeId(resource_instance.ResourceType.UID);
            if (found == null)
            {
                _debugLogStream.Write(LogLevelEnum.Info, "Not found scope", "RegisterResource");
                return;
            }

            var pg = found as PermissionGroup;
            if (pg != null)
            {
                pg.RegisterResource(resource_instance);
            }
        }

        /// <summary>
        /// Looks the scope up by the instance's own UID and detaches the resource only from a
        /// PermissionGroup; a missing scope is logged and ignored.
        /// </summary>
        public void UnregisterResource(IResourceInstance resource_instance)
        {
            var found = _access.FindByScopeId(resource_instance.UID);
            if (found == null)
            {
                _debugLogStream.Write(LogLevelEnum.Info, "Not found scope", "UnregisterResource");
                return;
            }

            var pg = found as PermissionGroup;
            if (pg != null)
            {
                pg.UnregisterResource(resource_instance);
            }
        }

        /// <summary>
        /// Finds the scope that owns the right by its UID, or else, for a resource permission whose
        /// context carries an instance with a resource type, the scope of that type, and lets that
        /// group format the full name. With no scope the result is "Unknown right:" followed by the
        /// UID.
        /// </summary>
        public string GetRightFullName(IPermission permission)
        {
            var found = _access.FindScopeByRight(permission.UID);
            if (found == null)
            {
                var resource_permission = permission as ResourcePermission;
                if (resource_permission != null)
                {
                    var found_resource = resource_permission.Context as IPermissionContextResource;
                    if (found_resource != null && !found_resource.Instance.ResourceType.IsNullOrEmpty())
                    {
                        found = _access.FindByScopeId(found_resource.Instance.ResourceType.UID);
                    }
                }
            }
            if (found != null)
            {
                // The direct cast throws InvalidCastException when the scope is not a
                // PermissionGroup.
                return ((PermissionGroup)found).GetRightFullName(permission);
            }
            return "Unknown right:" + permission.UID;
        }

        /// <summary>
        /// With no users defined anyone is admitted. A login with the password "ad_sibling_user"
        /// selects Windows-group logon; if that fails, the shared GainedUser is cleared and the
        /// same pair still goes through the ordinary password check. An empty login fails.
        /// </summary>
        public bool AutoLogon(string login, string password)
        {
            if (!_access.DoesAnyUserExist())
                return true;
            if (!string.IsNullOrEmpty(login) && password == "ad_sibling_user") // Вход из под ID
            {
                bool ok = AdEnter(login);
                if (ok)
                {
                    _debugLogStream.Write(LogLevelEnum.Info, string.Format("LOGIN User logged in: {0}", login), "AutoLogon");
                    return true;
                }
                LowerPrivileges(login);                
            }
            if (string.IsNullOrEmpty(login))
                return false;
            return SetAccUser(login, password);
        }

        /// <summary>
        /// _access verifies the pair; the result must be a D3User accepted by CheckAccUser before
        /// the post-logon step runs and the login is logged.
        /// </summary>
        private bool SetAccUser(string user, string psw)
        {
            var current_user = _access.TestUser(user, psw) as D3User;
            var ok = CheckAccUser(current_user);
            if (ok)
            {
                PostSetAccUser(current_user, false);
                _debugLogStream.Write(LogLevelEnum.Info, string.Format("LOGIN User logged in:{0}", GetCurUserName(current_user)), "SetAccUser");
            }
            return ok;
        }

        /// <summary>
        /// Accepts a user that exists, belongs to at least one group and is not disabled. Any other
        /// case, including a failed password (null user), is still accepted when _access has no
        /// entry with the id "ADMIN".
        /// </summary>
        private bool CheckAccUser(D3User current_user)
        {
            if (current_user != null && current_user.Groups.Count > 0 && !current_user.Disabled)
                return true;
            var psw = _access.FindByStrId("ADMIN");
            if (psw == null)
            {
                _debugLogStream.Write(LogLevelEnum.Info, "acc_type == null", "CheckAccUser");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Windows-group logon needs Windows group administration to be configured and the login to
        /// resolve to Windows groups. Local groups matched by those group names are copied into a
        /// new D3User carrying the marker password, which is added to _access.Users. TryAdd keeps
        /// an existing user with the same login, yet the new object still gets the post-logon step
        /// and true is returned, even when no group matched.
        /// </summary>
        private bool AdEnter(string login)
        {
            if (!_access.Groups.IsAdGroups())
            {
                _debugLogStream.Write(LogLevelEnum.Error, "Windows user authentication is not possible, because Windows group administration is not configured.",
                    "AdEnter");
                return false;
            }
            var groups_info = _access.FindGroupsForUser(login);
            if (groups_info == null)
            {
                _debugLogStream.Write(LogLevelEnum.Error, "Windows user not found.", "AdEnter"); // Пользователь (не общего ) Windows не найден
                return false;
            }
            var found_groups = _access.Groups.FindByAdGroups(groups_info.Select(info => info.Name).ToList());
            var new_user = new D3User(login, "ad_sibling_user");
            foreach (var found_group in found_groups)
            {
                new_user.Groups.TryAdd(found_group.Login, found_group);
            }
            _access.Users.TryAdd(new_user.Login, new_user);
            PostSetAccUser(new_user, false);
            return true;
        }

        /// <summary>
        /// Acts only when no Djin admin exists: it optionally logs a setup hint, and if no Windows
        /// admin exists either, grants ADM_ADMIN__ADMIN to each group of the user. The grant
        /// changes the shared group objects, so every member of those groups gains the right.
        /// </summary>
        private void PostSetAccUser(D3User current_user, bool report_no_admin = false)
        {
            if (!_access.DoesDjinAdminExist())
            {
                if (report_no_admin)
                {
                    var msg = "Требуется настройка системы администрирования.\nОбратитесь, пожалуйста, к дежурному инженеру или администратору.\nВы можете продолжать работу, это не критическая проблема.";
                    _debugLogStream.Write(LogLevelEnum.Info, msg, "PostSetAccUser");
                }
                if (!_access.DoesWindowsAdminExist() && current_user != null)
                {
                    foreach (var one_group in current_user.Groups.Values)
                    {
                        if (one_group != null)
                        {
                            one_group.AllowRight(new ResourcePermission(RightsId.ADM_ADMIN__ADMIN.GetDisplayName(), null, null));
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Понизить права пользователя: либо сделать это безусловно, либо сделать login равным режима минимальных прав.
        /// </summary>             
        /// <param name="login"></param>
        private void LowerPrivileges(string login)
        {
            // GainedUser is shared by all sessions, so clearing it affects every later permission
            // check, not only this login's; the log names the login and the former gained user.
            if (_access.GainedUser == null)
                return;
            var gained_user_login = _access.GainedUser.Login;
            _access.GainedUser = null;
            _debugLogStream.Write(LogLevelEnum.Info, string.Format("LOGIN User {0} lowered it's rights to normal level. Was: {1}", login, gained_user_login), "LowerPrivileges");
        }

        /// <summary>
        /// Relays a permission change from _access to each connected client's callback.
        /// </summary>
        void Access_PermissionUpdate(object sender, EventArgs e)
        {
            _channelManager.SendEventToChannels(elem =>
            {
                elem.Callback.PermissionUpdated();
            });
        }

        #region Old AccInterface

        /// <summary>
        /// Checks a database action. Actions from Create through View, plus OutOfOrder and
        /// TeamEdit, are decided by TestDb on the user and then on GainedUser. Any other action
        /// becomes a ResourcePermission whose UID is the action number in invariant culture, e.g.
        /// 57 becomes "57", and is decided by TestAcc.
        /// </summary>
        private bool TestAccDb(D3User current_user, uint action, uint ph_type, int cat_type, string cat_name, bool archive, out string msg)
        {
            if (current_user == null)
            {
                msg = "CurrentUser == null";
                return false;
            }

            if (action >= (uint)DbAction.Create && action <= (uint)DbAction.View || 
                action == (uint)DbAction.OutOfOrder || action == (uint)DbAction.TeamEdit)
            {
                if (current_user.TestDb(action, ph_type, cat_type, cat_name, archive))
                {
                    msg = "";
                    return true;
                }
                else if (_access.GainedUser != null && _access.GainedUser.TestDb(action, ph_type, cat_type, cat_name, archive))
                {
                    msg = "";
                    return true;
                }
                // The denial text names the category when one is given, otherwise the partition
                // type; an action with no case below, such as TeamEdit, leaves the message empty.
                msg = "";
                switch (action)
                {
                    case (uint)DbAction.Create:
                        if (!string.IsNullOrEmpty(cat_name))
                            msg = string.Format("Вы не имеете прав на создание объектов в категории '{0}'!", cat_name);
                        else
                            msg = string.Format("Вы не имеете прав на создание объектов типа '{0}'!", (PartitionEnum)ph_type);
                        break;

                    case (uint)DbAction.Delete:
                        if (!string.IsNullOrEmpty(cat_name))
                            msg = string.Format("Вы не имеете прав на удаление объектов в категории '{0}'!", cat_name);
                        else
                            msg = string.Format("Вы не имеете прав на удаление объектов типа '{0}'!", (PartitionEnum)ph_type);
                        break;

                    case (uint)DbAction.Edit:
                        if (!string.IsNullOrEmpty(cat_name))
                            msg = string.Format("Вы не имеете прав на редактирование объектов в категории '{0}'!", cat_name);
                        else
                            msg = string.Format("Вы не имеете прав на редактирование объектов типа '{0}'!", (PartitionEnum)ph_type);
                        break;

                    case (uint)DbAction.View:
                        if (!string.IsNullOrEmpty(cat_name))
                            msg = string.Format("Вы не имеете прав на просмотр объектов в категории '{0}'!", cat_name);
                        else
                            msg = string.Format("Вы не имеете прав на просмотр объектов типа '{0}'!", (PartitionEnum)ph_type);
                        break;

                    case (uint)DbAction.OutOfOrder:
                        if (!string.IsNullOrEmpty(cat_name))
                            msg = string.Format("Вы не имеете прав на редактирование категории '{0}'!", cat_name);
                        else
                            msg = string.Format("Вы не имеете прав на редактирование категорий типа '{0}'!", (PartitionEnum)ph_type);
                        break;
                }
                _debugLogStream.Write(LogLevelEnum.Info, msg, "TestAccDb");
                return false;              
            }
            var permit = new ResourcePermission(action.ToString(CultureInfo.InvariantCulture), null, null);
            return TestAcc(current_user, permit, out msg);
        }

        #endregion

        #region Позволяется вызывать из MDB-проекта метод для работы с правами доступа.

        public bool DoesAnyUserExist()
        {
            return _access.DoesAnyUserExist();
        }

        /// <summary>
        /// For callers that know only the user name: an empty name throws NotSupportedException,
        /// and an unknown user returns false with an empty message. Otherwise the permission string
        /// is wrapped with a PermissionContextResource built from permission_name and
        /// resource_name.
        /// </summary>
        public bool TestAcc(string username, string permission, string permission_name, string resource_name, out string msg)
        {
            if (string.IsNullOrEmpty(username))
                throw new NotSupportedException("UserName is null or empty");
            var user = _access.FindUser(username) as D3User;
            msg = string.Empty;
            if (user == null)
            {
                return false;
            }
            return TestAcc(user, new ResourcePermission(permission, new PermissionContextResource(permission_name, resource_name)), out msg);            
        }

        /// <summary>
        /// Follows the same rules as TestAcc by name, except that an unknown user is also logged as
        /// an error.
        /// </summary>
        public bool TestAccDb(string username, uint action, uint ph_type, int cat_type, string cat_name, bool archive, out string msg)
        {
            var user = _access.FindUser(username) as D3User;
            if (string.IsNullOrEmpty(username))
                throw new NotSupportedException("UserName is null or empty");
            msg = string.Empty;
            if (user == null)
            {
                _debugLogStream.Write(LogLevelEnum.Error, "User not found " + username, "TestAccDb");
                return false;
            }
            return TestAccDb(user, action, ph_type, cat_type, cat_name, archive, out msg);
        }

        /// <summary>
        /// The user name only gates the call: the right is added to _access for everyone,
        /// optionally under scope_id.
        /// </summary>
        public void AddRight(string username, string permission_UID, string permission_name, int permission_state, string scope_id = null)
        {
            var user = _access.FindUser(username) as D3User;
            if (user == null)
                return;
            _access.AddRight(permission_UID, permission_name, permission_state, scope_id);
        }
        #endregion

        /// <summary>
        /// Alias of ReEntry.
        /// </summary>
        public bool ReEnter(string username)
        {
            return ReEntry(username);
        }

        /// <summary>
        /// Unsubscribes from the shared _access before base disposal, so later permission changes
        /// no longer reach this service.
        /// </summary>
        public override void Dispose()
        {
            if (_isDisposed)
                return;

            _access.PermissionUpdate -= Access_PermissionUpdate;

            base.Dispose();
            Console.WriteLine("Disposed AdministrationService");
        }
    }
}
