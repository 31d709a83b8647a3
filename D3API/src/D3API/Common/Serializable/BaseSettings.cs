using System;
using System.Runtime.Serialization;
using System.Reflection;

namespace D3API.Common.Serializable
{
    public abstract class BaseSettings : ISerializable
    {
        /// <summary>
        /// Each public property is first reset to its DefaultValue attribute, then
        /// OverrideDefaultValues runs, so derived defaults can rely on that order.
        /// </summary>
        protected BaseSettings()
        {
            SetDefaultValues();            
        }

        #region ISerializable Members

        // Called by the CLR when serializing.
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // First, get the type of the current object.
            Type objInfo = this.GetType();

            // Get the public instance properties.
            PropertyInfo[] members = 
                objInfo.GetProperties(BindingFlags.Instance | BindingFlags.Public);

            // Loop over each property and add name/value pairs to the
            // serialization but with agroomin less exceptions.
            object val;
            // A property whose value cannot be added is skipped; only SerializationException is
            // absorbed, other exceptions propagate.
            foreach (PropertyInfo mi in members)
            {
                try
                {
                    val = mi.GetValue(this, null);
                    info.AddValue(mi.Name, val);
                }
                catch (SerializationException e)
                {
                    string s = e.Message;
                }
            }
        }

        #endregion ISerializable Members

        #region class constructors

        // Deserialization constructor. 
        protected BaseSettings(SerializationInfo info,
          StreamingContext context)
        {
            // just to make sure default values in any case is set
            SetDefaultValues();

            // Get the type of the current object.
            Type objInfo = this.GetType();

            // Get the public instance properties.
            PropertyInfo[] members =
                objInfo.GetProperties(BindingFlags.Instance | BindingFlags.Public);

            // Loop over each property and read its value from the
            // serialization but with agroomin less exceptions.
            object val;
            foreach (PropertyInfo mi in members)
            {
                try
                {
                    // Missing names throw SerializationException, which is caught so older streams
                    // still load.
                    val = info.GetValue(mi.Name, mi.PropertyType);
                    mi.SetValue(this, val, null);
                }
                catch (SerializationException e)
                {
                    string s = e.Message;
                }
            }
        }

        /// <summary>
        /// Copy constructor: properties are read from obj using this type's metadata, so obj must
        /// be the same type or a subtype. Defaults are not applied first, and non-public properties
        /// are copied too.
        /// </summary>
        protected BaseSettings(BaseSettings obj)
        {
            // Get the type of the current object.
            Type objInfo = this.GetType();

            // Get the instance properties.
            PropertyInfo[] members = objInfo.GetProperties(
              BindingFlags.Instance | BindingFlags.Public |
              BindingFlags.NonPublic);

            // Loop over each property and copy its value.
            object val;
            foreach (PropertyInfo mi in members)
            {
                val = mi.GetValue(obj, null);
                mi.SetValue(this, val, null);
            }
        }

        #endregion class constructors

        #region public methods
        protected void SetDefaultValues()
        {
            // Get the type of the current object.
            Type objInfo = this.GetType();

            // Get the public instance properties.
            PropertyInfo[] members =
              objInfo.GetProperties(BindingFlags.Instance | BindingFlags.Public);


            // Loop over each property and set its default value.
            foreach (PropertyInfo prop in members)
            {
                // Every public property must be writable here; a property without a setter throws.
                prop.SetValue(this, DefaultValueAttributeHelper.GetValue(prop), null);
            }

            OverrideDefaultValues();
        }

        protected virtual void OverrideDefaultValues()
        {
        }


        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue("1.0")]
        public string Version { get; protected set; }

        /// <summary>
        /// Version must parse as a version string such as "1.0", the attribute default; otherwise
        /// the Version constructor throws.
        /// </summary>
        public Version GetVersion()
        {
            return new Version(Version);
        }
        #endregion public methods
    }
}
