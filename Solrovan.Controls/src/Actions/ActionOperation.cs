using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;

using Solrovan.Base;
using Solrovan.Serialization;
using Solrovan.Actions;

namespace Solrovan.Actions
{
    /// <summary>
    /// (One) indivisible operation of an ActionBlock (note that it can be complex or trivial).
    /// </summary>
    [Serializable]
    public class ActionOperation : Identification, IActionOperation
    {
        #region Properties
        //will be filled by ActionData instance when executing an action block

        // Parameters of the operation delegate method to invoke
        private SerDictionary<string, MethodParam> _params;
        public SerDictionary<string, MethodParam> Params
        {
            get { return _params; }
            set{
                if ( _params == value )
                    return;
                _params = value;
            }
        }

        // When error in this operation, the behavior of entire action (ActionBlock)
        private EIfError goto_iferror;
        public EIfError IfError
        {
            get { return goto_iferror; }
            set { goto_iferror = value; }
        }

        // Ptr by ActionData instance to the method invocation delegate
        private DMethod method;
        [XmlIgnore()]
        public DMethod Method
        {
            get { return method; }
            set {
                if (method == value)
                    return;
                method = value;
            }
        }
        #endregion

        #region Construction

        public ActionOperation()
            :base()
        {
        }

        /// <summary>
        /// Constructs operation from the operation id, method delegate, and variable list of objects - the arguments
        /// of such a method invocation.
        /// 
        /// Example, assume you have a static method defined as:
        /// <code>public static void HelloWorld( string text);</code>
        /// To define an action operation invoking this method, write:
        /// <code>ActionOperation op = new ActionOperation( "hello_world_operation_id", new DMethod( HelloWorld ), 
        ///     "Hello, this is the 1st parameter!" );</code>
        /// In this example all parameters are set as constant/initial values. Use GetParam(param_name).EnvironmentVariableID 
        /// property to bind parameter to a named variable looked-up by the context provided to ActionBlock.Execute method.
        /// </summary>
        /// <param name="id">operation ID</param>
        /// <param name="method">the method to invoke</param>
        /// <param name="parameters">variable list of 'object' type</param>
        public ActionOperation( string id, DMethod method, params object[] parameters)
            :this()
        {
            // A null argument array leaves ID, Params and Method all unset, and Params stays null.
            if (parameters == null)
                return;

            ID = id;
            Params = new SerDictionary<string, MethodParam>();
            Method = method;

            MethodParam p;
            foreach (object o in parameters)
            {
                p = new MethodParam( o );
                // Keys are random and unrelated to the method's parameter names, so a context that
                // looks values up by param_id will not find these names.
                Params.Add("Param_" + System.IO.Path.GetRandomFileName(), p );
            }
        }

        /// <summary>
        /// Constructs operation from the method delegate and variable list of objects - the arguments
        /// of such a method invocation. This is an alternative constructor to the one above - the only difference is that
        /// here the operation ID is assigned randomly; but can be changed later.
        /// </summary>
        /// <param name="method">the method to invoke</param>
        /// <param name="parameters">variable list of 'object' type</param>
        public ActionOperation( DMethod method, params object[] parameters )
            :this("Oper_" + System.IO.Path.GetRandomFileName(), method, parameters )
        {
        }

        /// <summary>
        /// Constructs operation from the operation id, method to invoke, dictionary of named parameters (preserving order of insertion, thus called ordered dictionary, not hashtable).
        /// </summary>
        public ActionOperation( string id, DMethod method, Dictionary<string, MethodParam> parameters)
            :this()
        {
            if (parameters == null)
                return;

            ID = id;
            Params = new SerDictionary<string, MethodParam>();
            Method = method;

            MethodParam p;
            // Values are copied in enumeration order, and the MethodParam instances are shared
            // with the caller's dictionary, not cloned.
            foreach( string pname in  parameters.Keys)
            {
                p = parameters[pname];
                Params.Add(pname, p );
            }
        }

        /// <summary>
        /// Constructs operation from the method to invoke and a parameter array of variable list of objects
        /// </summary>
        /// <param name="list">list of parameters being any objects</param>
        public ActionOperation(DMethod method, List<MethodParam> list)
            : this("Oper_" + System.IO.Path.GetRandomFileName(), method, ToParamDictionary(list) )
        {
        }

        private static Dictionary<string, MethodParam> ToParamDictionary(List<MethodParam> list)
        {
            if (list == null)
                return null;
            Dictionary<string, MethodParam> d = new Dictionary<string, MethodParam>();
            foreach (MethodParam p in list)
                d.Add("Param_" + System.IO.Path.GetRandomFileName(), p);
            return d;
        }
        #endregion




        /// <summary>
        /// Returns null rather than an empty array when Params has never been set.
        /// </summary>
        public MethodParam[] GetParams()
        {
            if(Params==null)
                return null;

            MethodParam[] pp = new MethodParam[Params.Count];
            Params.Values.CopyTo(pp, 0);
            return pp;
        }


        #region Overrides
        public override string ToString()
        {
            if (DisplayName == null)
                return ID;
            return DisplayName;
        }
        #endregion


        #region Serializable implementation
        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            // IfError is stored as its enum name, which Enum.Parse reads back in ReadXml.
            writer.WriteAttributeString("IfError", this.IfError.ToString());

            XmlSerializer ser = new XmlSerializer(typeof(SerDictionary<string, MethodParam>));
            ser.Serialize(writer, Params);
        }
        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            string val = reader.GetAttribute("IfError");
            if( val!=null )
                this.IfError = (EIfError)Enum.Parse(typeof(EIfError), val);
            else
                this.IfError = EIfError.Continue;

            // ReadToFollowing searches forward past other elements too, so the first "Dictionary"
            // element found further on, even outside this operation, would be read as Params.
            if (reader.ReadToFollowing("Dictionary"))
            {
                XmlSerializer ser = new XmlSerializer(typeof(SerDictionary<string, MethodParam>));
                _params = (SerDictionary<string, MethodParam>)ser.Deserialize(reader);
            }
            if (reader.NodeType == XmlNodeType.EndElement)
                reader.Skip();
        }
        public override XmlSchema GetSchema()
        {
            return null;
        }
        #endregion
    }
}
