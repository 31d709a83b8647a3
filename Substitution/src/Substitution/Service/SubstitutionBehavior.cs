/*
 * Service behavior that makes WCF create service objects through one shared instance provider,
 * which holds the service logic. The host adds it to its description before opening. When WCF
 * applies dispatch behaviors, each endpoint of each channel dispatcher receives that same
 * provider, so every service object is built around the same logic instance.
 */
namespace Substitution.Service
{
    using System.Collections.ObjectModel;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;

    class SubstitutionBehavior : IServiceBehavior
    {
        #region Data Members
        private SubstitutionInstanceProvider _instanceProvider;
        #endregion Data Members

        #region Constructors
        public SubstitutionBehavior(SubstitutionServiceLogic serviceLogic)
        {
            // One provider is created per behavior and reused for all endpoints.
            _instanceProvider = new SubstitutionInstanceProvider(serviceLogic);
        } //SubstitutionBehavior
        #endregion Constructors

        #region Methods
        /// <summary>
        /// No binding parameters are added; the interface requires the method.
        /// </summary>
        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        } //AddBindingParameters

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcherBase channelDispatcherBase in serviceHostBase.ChannelDispatchers)
            {
                // Only ChannelDispatcher exposes endpoints; other dispatcher kinds are skipped.
                var channelDispatcher = channelDispatcherBase as ChannelDispatcher;
                if (channelDispatcher != null)
                {
                    foreach (EndpointDispatcher endpointDispatcher in channelDispatcher.Endpoints)
                        endpointDispatcher.DispatchRuntime.InstanceProvider = _instanceProvider;
                }
            }
        } //ApplyDispatchBehavior

        /// <summary>
        /// Nothing is validated; the interface requires the method.
        /// </summary>
        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        { 
        } //Validate
        #endregion Methods
    } //SubstitutionBehavior
} //namespace Substitution.Service
