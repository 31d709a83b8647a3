namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Name and value pair attached to an organization.
    /// </summary>
    class OrganizationAttribute : BusinessEntity
    {
        #region Private fields

        private Organization organization;
        private string name;
        private string value;
        #endregion

        #region Public constructors

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <remarks>Sets id to -1.</remarks>
        public OrganizationAttribute()
        {
           
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="id">Organization id.</param>
        public OrganizationAttribute(int id)
            : base(id)
        {

        }
        #endregion

        #region Public accessors
        /// <summary>
        /// Gets or sets organization of the attribute.
        /// </summary>
        public Organization Organization
        {
            get { return organization; }
            set { organization = value; }
        }

        /// <summary>
        /// Gets or sets attribute name.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets value.
        /// </summary>
        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }
        #endregion
    }
}
