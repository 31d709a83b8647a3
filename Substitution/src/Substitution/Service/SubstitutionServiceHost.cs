/*
 * WCF host that exposes the CRUD contract over an unsecured TCP binding. The endpoint sits at the
 * relative address SubstitutionService under the given base URI. On open it installs the custom
 * behavior, so service objects are built with the shared logic.
 */
namespace Substitution.Service
{
    using System;
    using System.ServiceModel;
    using TORBEVIA.Substitution.Base;

    internal class SubstitutionServiceHost : ServiceHost
    {
        #region Data Members
        private SubstitutionBehavior _substitutionBehavior;
        #endregion Data Members

        #region Constructors
        public SubstitutionServiceHost(string uri, SubstitutionServiceLogic serviceLogic)
            : base(typeof(SubstitutionCRUD), new Uri(uri))
        {
            _substitutionBehavior = new SubstitutionBehavior(serviceLogic);
            AddServiceEndpoint(typeof(ISubstitutionCRUD), new NetTcpBinding(SecurityMode.None), "SubstitutionService");
        } //SubstitutionServiceHost
        #endregion Constructors

        #region Methods
        protected override void OnOpen(TimeSpan timeout)
        {
            // The behavior must be added before base.OnOpen, because dispatch behaviors are
            // applied while the host opens. Adding it afterwards would leave the default instance
            // creation in place.
            Description.Behaviors.Add(_substitutionBehavior);
            base.OnOpen(timeout);
        } //OnOpen
        #endregion Methods
    } //SubstitutionServiceHost
} //namespace Substitution.Service
