/*
 * Attribute that tags a property or field with one or more store paths. Each tag also carries a
 * store type and either a default value or an implementation type, all exposed read-only.
 */
namespace TORBEVIA.Schedule.Types
{
    using System;

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class D2StorePathAttribute : System.Attribute
    {
        public D2StorePathAttribute(string storePath, object defValue = null, D2StoreStoreType storeType = D2StoreStoreType.Value)
        {
            this.itemPath = storePath;
            this.itemType = storeType;
            this.defaultValue = defValue;
        }

        /// <summary>
        /// This form leaves DefaultValue null and requires a store type. The first form leaves
        /// ImplType null and defaults the store type to Value.
        /// </summary>
        public D2StorePathAttribute(String storePath, System.Type implType, D2StoreStoreType storeType)
        {
            this.itemPath = storePath;
            this.implementationType = implType;
            this.itemType = storeType;
        }

        private string itemPath;
        private object defaultValue;
        private System.Type implementationType;
        private D2StoreStoreType itemType;

        public string ItemPath { get { return itemPath; } }

        public System.Type ImplType { get { return implementationType; } }

        public D2StoreStoreType ItemType { get { return itemType; } }

        public object DefaultValue { get { return defaultValue; } }
    }
}
