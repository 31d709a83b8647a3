/*
 * Starts the application with an AppComposer and a root MefContainer of root-level services. Run
 * composes with that container as the import target, then checks whether this is a first run.
 * Creating instances is delegated to the root container. Dispose tears down the root container
 * before the composer. BeforeRun and FirstRun subscriptions are updated with lock-free
 * compare-and-swap loops.
 */
namespace Configurator
{
    using System;

    using TORBEVIA.Core;

    public class RootLevelServiceComposer : IDisposable
    {
        #region Fields

        public readonly AppComposer Composer;

        MefContainer<IRootLevelService> _rootContainer;

        private EventHandler beforeRun;
        private EventHandler<FirstRunEventArgs> firstRun;

        private bool _isDisposed;
        #endregion
        #region Constructors

        public RootLevelServiceComposer(string rootPath)
            : base()
        {
            this.Composer = new AppComposer(rootPath);
            // Passed as the root object in Run, so the composer's container satisfies its imports.
            this._rootContainer = new MefContainer<IRootLevelService>("ApplicationRoot");
        }
        #endregion

        #region Events

        public event EventHandler BeforeRun
        {
            add
            {
                // Builds the combined delegate from the value read and stores it only if the field
                // still holds that value; otherwise it retries with the newer value, so concurrent
                // subscribers do not overwrite each other.
                var initialHandler = this.beforeRun;
                EventHandler comparand, value2;
                do
                {
                    comparand = initialHandler;
                    value2 = (EventHandler)System.Delegate.Combine(comparand, value);
                    initialHandler = System.Threading.Interlocked.CompareExchange(ref this.beforeRun, value2, comparand);
                } while(initialHandler != comparand);
            }
            remove
            {
                // Same retry loop as add, with Delegate.Remove.
                var initialHandler = this.beforeRun;
                EventHandler comparand, value2;
                do
                {
                    comparand = initialHandler;
                    value2 = (EventHandler)System.Delegate.Remove(comparand, value);
                    initialHandler = System.Threading.Interlocked.CompareExchange(ref this.beforeRun, value2, comparand);
                } while(initialHandler != comparand);
            }
        }
        public event EventHandler<FirstRunEventArgs> FirstRun
        {
            add
            {
                // Same retry loop as BeforeRun.
                var initialHandler = this.firstRun;
                EventHandler<FirstRunEventArgs> comparand, value2;
                do
                {
                    comparand = initialHandler;
                    value2 = (EventHandler<FirstRunEventArgs>)System.Delegate.Combine(comparand, value);
                    initialHandler = System.Threading.Interlocked.CompareExchange(ref this.firstRun, value2, comparand);
                } while(initialHandler != comparand);
            }
            remove
            {
                var initialHandler = this.firstRun;
                EventHandler<FirstRunEventArgs> comparand, value2;
                do
                {
                    comparand = initialHandler;
                    value2 = (EventHandler<FirstRunEventArgs>)System.Delegate.Remove(comparand, value);
                    initialHandler = System.Threading.Interlocked.CompareExchange(ref this.firstRun, value2, comparand);
                } while(initialHandler != comparand);
            }
        }

        private void RaiseBeforeRun()
        {
            if(this.beforeRun != null)
            {
                this.beforeRun(this, EventArgs.Empty);
            }
        }
        private void RaiseFirstRun(InstallationSettings installation_settings)
        {
            if(this.firstRun != null)
            {
                this.firstRun(this, new FirstRunEventArgs() { InstallationSettings = installation_settings});
            }
        }
        #endregion
        #region Methods

        public void Run()
        {
            // BeforeRun fires before composition, so handlers cannot rely on imports being
            // satisfied yet.
            this.RaiseBeforeRun();
            this.Composer.Run(this._rootContainer);

            var settingsManager = this.Composer.Container.GetExportedValue<SettingsManager>();
            // A non-null result deletes the Creatures container, which sends Run down the FirstRun
            // path below.
            var result = settingsManager.GetAndAcceptInstallationSettings();
            if(result != null)
            {
                settingsManager.D3RootNode.DeleteContainer("Creatures");
            }

            // With a Creatures container present, Run ends without raising FirstRun.
            if(settingsManager.D3RootNode.GetContainer("Creatures") != null)
            {
                return;
            }

            // FirstRun gets the accepted settings or, if none were accepted, the defaults;
            // SaveLazy is called after the handlers return.
            result = result ?? InstallationSettings.CreateDefault();
            this.RaiseFirstRun(result);
            settingsManager.SaveLazy();
        }

        public CreatureInstanceInfo Create(string type_id, string instance_uid, ICreatureSettings settings)
        {
            return this._rootContainer.Create(type_id, instance_uid, settings);
        }

        public void Dispose()
        {
            if(this._isDisposed)
            {
                return;
            }
            this._isDisposed = true;

            this._rootContainer.Dispose();
            this.Composer.Dispose();
        }
        #endregion
    }
}
