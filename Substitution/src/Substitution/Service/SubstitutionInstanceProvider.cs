/*
 * Instance provider that WCF calls to create and release service objects. Each request produces a
 * new SubstitutionCRUD built with the one logic object given at construction. Release disposes any
 * instance that implements IDisposable.
 */
namespace Substitution.Service
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Dispatcher;
    
    class SubstitutionInstanceProvider : IInstanceProvider
    {
        #region Data Members
        private SubstitutionServiceLogic _serviceLogic;
        #endregion Data Members

        #region Constructors
        public SubstitutionInstanceProvider(SubstitutionServiceLogic serviceLogic)
        {
            _serviceLogic = serviceLogic;
        } //SubstitutionInstanceProvider
        #endregion Constructors

        #region Methods
        public object GetInstance(InstanceContext instanceContext, Message message)
        {
            return new SubstitutionCRUD(_serviceLogic);
        } //GetInstance

        public object GetInstance(InstanceContext instanceContext)
        {
            // Delegates to the other overload with no message; the message is not used in either
            // case.
            return GetInstance(instanceContext, null);
        } //GetInstance

        public void ReleaseInstance(InstanceContext instanceContext, object instance)
        {
            // The cast yields null for non-disposable instances, and those are skipped.
            var disposable = instance as IDisposable;
            if (disposable != null)
                disposable.Dispose();
        } //ReleaseInstance
        #endregion Methods
    } //SubstitutionInstanceProvider
} //namespace Substitution.Service
