/*
 * Describes one argument of an operation as a constant value, the ID of an environment variable,
 * or a default value selected by the UsedDefaultValue flag, and round-trips that choice through
 * custom XML. ActionBlock.Execute passes ConstValue straight to the method only when the flag is
 * off, no variable ID is set and the constant is non-null. Every other case goes to
 * IExecuteContext.GetValue, which in ActionData checks the default flag first, then the variable,
 * then the constant.
 */
using System;
using System.Xml;
using System.Reflection;
using System.Xml.Schema;
using System.Xml.Serialization;

using Solrovan.Base;

namespace Solrovan.Actions
{
    /// <summary>
    /// Represents the parameter of one method to invoke from an ActionOperation.
    /// </summary>
    [Serializable]
    public class MethodParam : Displayed, IMethodParam
    {
        private string envVariableID;
        public string EnvVariableID
        {
            get { return envVariableID; }
            set
            {
                if (envVariableID == value)
                    return;
                envVariableID = value;
            }
        }
            
        // Constant/initial value 
        private object _value = null;    
        public object ConstValue
        {
            get { return _value; }
            // Assigning null simply clears the stored constant; ToString and WriteXml treat a null
            // constant as having no value.
            set { 
                this._value = null;
                if (value == null)
                    return;
                _value = value; 
            }
        }

        // Default value 
        private object defaultValue = null;
        private bool usedDefaultValue;
        public bool UsedDefaultValue
        {
            get { return usedDefaultValue;}
            set { usedDefaultValue = value; }
        }

        public object DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }

        public MethodParam()
        {
        }

        public MethodParam(object val)
            : this()
        {
            ConstValue = val;
        }

        /// <summary>
        /// A string argument binds to this overload rather than the object one, so new
        /// MethodParam("abc") names a variable and a string constant has to be set through
        /// ConstValue.
        /// </summary>
        public MethodParam(string env_variable_id)
            : this()
        {
            EnvVariableID = env_variable_id;
            ConstValue = null;
        }


        public override string ToString()
        {
            if (EnvVariableID == null)
            {
                if (ConstValue == null)
                    return "(none)";
                return ConstValue.ToString();
            }
            return EnvVariableID;
        }

        /// <summary>
        /// Copies each public property, including the inherited DisplayName, onto a new instance
        /// through reflection; values are shared by reference, so a mutable constant or default is
        /// the same object in both copies.
        /// </summary>
        public MethodParam Clone()
        {
            MethodParam p = new MethodParam();
            PropertyInfo[] props = p.GetType().GetProperties();
            foreach (PropertyInfo prop in props)
            {
                prop.SetValue(p, prop.GetValue(this, null), null);
            }
            return p;
        }

        #region Serializable implementation
        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            base.WriteXml(writer);
            // Only one of the constant or the variable ID is written, chosen by whether a variable
            // ID is set, while UsedDef is written either way; a constant int 5 becomes a Value
            // element with Type System.Int32 and text 5.
            bool using_env_var = EnvVariableID != null;
            writer.WriteAttributeString("EnvVar", using_env_var.ToString());
            writer.WriteAttributeString("UsedDef", UsedDefaultValue.ToString());

            if (!using_env_var)
            {
                if (ConstValue != null)
                {
                    writer.WriteStartElement("Value");
                    
                    writer.WriteAttributeString("Type", ConstValue.GetType().FullName);
                    writer.WriteValue(ConstValue.ToString());
                    writer.WriteEndElement();
                }
            }
            else
            {
                writer.WriteElementString("EnvVarID", EnvVariableID);
            }
            if(DefaultValue!=null)
            {
                writer.WriteStartElement("DefaultValue");
                writer.WriteAttributeString("Type", DefaultValue.GetType().FullName);
                writer.WriteValue(DefaultValue.ToString());
                writer.WriteEndElement();
            }
        }

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            base.ReadXml(reader);
            // Attributes are read before ReadStartElement because they belong to the start tag
            // that call consumes; a missing EnvVar or UsedDef attribute means false.
            bool using_env_var = false;
            string val = reader.GetAttribute("EnvVar");
            if(val!=null)
                using_env_var = bool.Parse(val);

            UsedDefaultValue = false;
            val = reader.GetAttribute("UsedDef");
            if (val != null)
                UsedDefaultValue = bool.Parse(val);

            // Captured before the start tag is consumed, since an empty element has no children
            // and no end tag to read.
            bool is_empty = reader.IsEmptyElement;
            reader.ReadStartElement(GetType().Name);
            
           
            if (!using_env_var)
            {
                // Children must come in the order WriteXml writes them: Value or EnvVarID first,
                // then DefaultValue.
                if (!is_empty && reader.Name == "Value")
                {
                    string stype = reader.GetAttribute("Type");
                    reader.ReadStartElement("Value");

                    if (stype != null)
                    {
                        Type t = Type.GetType( stype );
                        string s = reader.ReadString();
                        // Converts the text back with the recorded type name, so "5" with
                        // System.Int32 yields the int 5; this works only for types
                        // Convert.ChangeType can produce from a string.
                        ConstValue = Convert.ChangeType(s, t);
                    }
                    else
                        ConstValue = null;

                    reader.ReadEndElement();
                }
                else
                {
                    ConstValue = null;
                }
                // Whichever branch is taken, the other field is cleared so a reused instance keeps
                // no stale value.
                EnvVariableID = null;
            }
            else
            {
                if (!is_empty && reader.Name == "EnvVarID")
                {
                    EnvVariableID = reader.ReadElementString("EnvVarID");
                }
                else
                {
                    EnvVariableID = null;
                }
                ConstValue = null;
            }


            //DefaultValue
            if (!is_empty && reader.Name == "DefaultValue")
            {
                string stype = reader.GetAttribute("Type");
                reader.ReadStartElement("DefaultValue");

                if (stype != null)
                {
                    Type t = Type.GetType(stype);
                    string s = reader.ReadString();
                    DefaultValue = Convert.ChangeType(s, t);
                }
                else
                    DefaultValue = null;

                reader.ReadEndElement();
            }
            else
            {
                DefaultValue = null;
            }

            // An empty element was fully consumed by ReadStartElement, so the end tag is read only
            // otherwise.
            if (!is_empty)
                reader.ReadEndElement();
        }

        public override XmlSchema GetSchema()
        {
            return base.GetSchema();
        }
        #endregion
    }
}
