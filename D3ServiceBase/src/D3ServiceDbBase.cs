/*
 * Gives database-backed D3 services a common base: it gets a database API from a provider injected
 * by the shared composition container, and optionally attaches a debug log stream. Constructors
 * fill the imports first, then ask the provider for the database API. Create, edit and delete
 * helpers all go through SafeCallEF. SafeCallEF checks the connection, runs the caller's action on
 * a context and saves. It then compares the saved change count with an expected value, logs
 * mismatches or exceptions, and disposes the context.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using Configurator;
using Contracts;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using D3Services.Base;
using DBApi;

namespace D3ServiceBase
{
    /// <summary>
    /// Базовый класс включает общие функции, необходимые для функционирования D3-сервиса, обращающегося к БД
    /// </summary>
    public abstract class D3ServiceDbBase
    {

        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        protected IMdbProvider _mdbProvider;

        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        private IDebugLog _debugLog;

        protected readonly IDBApi MyDBApi;

        /// <summary>
        /// Поток отладочного вывода
        /// </summary>
        protected readonly IDebugLogStream DebugStream;

        protected abstract void CreateUserSeparateStream();

        protected D3ServiceDbBase()
        {
            // Imports must be filled before the next line, because _mdbProvider is only set here.
            AppComposer.Current.Container.SatisfyImportsOnce(this);
            MyDBApi = _mdbProvider.GetDbService<IDBApi>();
        }

        protected D3ServiceDbBase(string stream_id):this()
        {
            // _debugLog can be used here because the chained parameterless constructor has already
            // filled the imports.
            DebugStream = _debugLog.GetStream(stream_id);
        }

        protected D3ServiceDbBase(IDebugLogStream debug_stream) : this()
        {
            DebugStream = debug_stream;
        }

        protected void ThrowIfConnectionIsNotSet()
        {
            if (!MyDBApi.IsConnected)
            {
                throw new FaultException<ConnectionException>(new ConnectionException());
            }
        }

        protected DBEntities GetDbContext(bool disable_navigation_field = true)
        {
            var context = (DBEntities)MyDBApi.Context;
            // With the default true, proxy creation is turned off on the returned context, so
            // entities loaded through it are plain objects without navigation proxies.
            context.Configuration.ProxyCreationEnabled = !disable_navigation_field;
            return context;
        }

        protected bool CheckComponent(string component_name, Int32 version)
        {
            ThrowIfConnectionIsNotSet();

            return MyDBApi.CheckComponent(component_name, version);
        }
        protected bool CreateItem(Action<DBEntities> action)
        {
            // Passes true, so proxies are always off for creates. Success means SaveChanges
            // reported at least one change.
            return SafeCallEF(action,0,ExpressionType.GreaterThan,true);
        }

        protected bool EditItem(Action<DBEntities> action, bool disable_navigation_field = true)
        {
            // With GreaterThanOrEqual and zero, any save that does not throw counts as success,
            // even if nothing changed.
            return SafeCallEF(action, 0, ExpressionType.GreaterThanOrEqual, disable_navigation_field);
        }

        protected bool DeleteItem(Action<DBEntities> action, bool disable_navigation_field = true)
        {
            return SafeCallEF(action, 0, ExpressionType.GreaterThan, disable_navigation_field);
        }

        /// <summary>
        /// The result is the check "changes compare expected_count". For example, expected_count 0
        /// with GreaterThan and SaveChanges returning 2 gives 2 &gt; 0, which is true. method_name
        /// is filled by the compiler with the direct caller, so calls made through the helpers
        /// above log the helper's name.
        /// </summary>
        protected bool SafeCallEF(Action<DBEntities> action, int expected_count, ExpressionType compare, bool disable_navigation_field = true, [CallerMemberName] string method_name = null)
        {
            // Runs outside the try, so a missing connection reaches the caller as a FaultException
            // instead of returning false.
            ThrowIfConnectionIsNotSet();

            DBEntities context = null;

            bool succeeded;
            try
            {
                context = GetDbContext(disable_navigation_field);

                if (action != null)
                {
                    action(context);
                }

                int changes = context.SaveChanges();

                switch (compare)
                {
                    case ExpressionType.LessThan:
                        succeeded = changes < expected_count;
                        break;
                    case ExpressionType.LessThanOrEqual:
                        succeeded = changes <= expected_count;
                        break;
                    case ExpressionType.Equal:
                        succeeded = changes == expected_count;
                        break;
                    case ExpressionType.NotEqual:
                        succeeded = changes != expected_count;
                        break;
                    case ExpressionType.GreaterThan:
                        succeeded = changes > expected_count;
                        break;
                    case ExpressionType.GreaterThanOrEqual:
                        succeeded = changes >= expected_count;
                        break;
                    default:
                        // Thrown inside the try, so an unsupported operator is logged by the catch
                        // and the call returns false.
                        throw new NotImplementedException();
                }

                if (!succeeded)
                {
                    DebugStream.Write(LogLevelEnum.Debug, string.Format("Changes count = {0} expected value = {1} compare = {2}", changes, expected_count, compare), method_name);
                }
            }
            catch (Exception ex)
            {
                DebugStream.WriteException(ex, null, "SafeCallEF");

                succeeded = false;
            }
            finally
            {
                // context is still null when GetDbContext itself threw.
                if (context != null)
                {
                    context.Dispose();
                }
            }

            return succeeded;
        }
    }
}
