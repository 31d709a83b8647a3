namespace TORBEVIA.Substitution.Base.Properties
{
    /// <summary>
    /// The texts of Resources.resx (the substitution states' display names).
    /// </summary>
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal Resources()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager(typeof(Resources));
                return resourceMan;
            }
        }
    }
}
