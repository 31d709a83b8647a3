using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;

using Solrovan.Base;
using Solrovan.Actions;


namespace Solrovan.Actions
{
    /// <summary>
    /// Contains list of indivisible operations (ActionOperation), to be executed within one action block (test, task, script performance).
    /// 
    /// Operations are executed in the same order as the ActionOperations are stored within the list. Class has 'OnError' event
    /// that indicates an error in execution of a particular action. 'Operations' property represents the list of ordered operations.
    /// 
    /// Use Solrovan.Tools.Comm ActionOperationForm class to enable graphical interface to
    /// read/modify the action block (Solrovan.Tools.Comm.ActionBlockForm class also used by ActionOperationForm class).
    /// </summary>
    [Serializable]
    public class ActionBlock : Identification, IActionBlock
    {
        /// <summary>
        /// Handlers receive the failing operation and its exception, and they may change Break.
        /// </summary>
        public delegate void OnErrorEventHandler(object sender, OnErrorEventArgs ex);
        /// <summary>
        /// If an error occured during the execution of certain action operation, ActionBlock will throw custom-defined OnError (<see cref="OnErrorEventHandler"/>) 
        /// event and allow you code callback of this event, indicating that the action (one of ActionOperations) just failed.
        /// 
        /// You can use OnErrorEventArgs.Break counter to indicate to ActionBlock to stop processing the whole action.
        /// </summary>
        [field: NonSerialized]
        public event OnErrorEventHandler OnError;

        #region Private Members
        // Used when sending OnError event
        private void OnOnError(object sender, OnErrorEventArgs ex)
        {
            if (OnError != null) {
                OnError(sender, ex);
            }
        }
        #endregion


        #region Public Methods
        /// <summary>
        /// Appends an ActionOperation to the list of Operations.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <returns>Returns true on success.</returns>
        public bool AppendOperation(ActionOperation operation)
        {
            if (operation == null) 
                return false;
            Operations.Add(operation);
            return true;
        }

        /// <summary>
        /// Removes the action operation from the list of operations, by index.
        /// </summary>
        /// <param name="index">Zero-based index of the operation to remove.</param>
        /// <returns>Returns true on success.</returns>
        public bool RemoveOperation(int index)
        {
            // An out-of-range index returns false and leaves the list unchanged.
            if (index < 0 || index >= Operations.Count) return false;
            Operations.RemoveAt(index);
            return true;
        }


        /// <summary>
        /// Bind action to the method delegate, defined in the action context (for example ActionData object implements the binding context).
        /// This method needs to be called before Execute (after parsing the XML or complete property assignment).
        /// </summary>
        public void Bind(IBindingContext context)
        {
            if (context == null)
                return;

            DMethod mm;

            // Operations whose ID has no registered method keep the delegate they already had,
            // which may be null; Execute then reports them through OnError.
            foreach (ActionOperation op in Operations)
            {
                mm = context.GetMethod(op.ID);
                if (mm != null)
                    op.Method = mm;
            }
        }
        /// <summary>
        /// Saves the action into an XML file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        public void Save(string filename)
        {
            XmlSerializer ser = new XmlSerializer(this.GetType());
            // The existing file is deleted first because FileMode.CreateNew throws if the file
            // already exists.
            if (System.IO.File.Exists(filename))
                System.IO.File.Delete(filename);

            using (System.IO.FileStream file = new System.IO.FileStream(filename, System.IO.FileMode.CreateNew))
            {
                ser.Serialize( file, this);
            }            
        }

        /// <summary>
        /// Loads the specified action from an XML file (de-serialization support).
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns>ActionBlock. Null if failed to de-serialize.</returns>
        public static ActionBlock Load(string filename)
        {
            ActionBlock act = null;
            XmlSerializer ser = new XmlSerializer(typeof(ActionBlock));
            // A missing file and a file that fails to deserialize both return null, so callers
            // cannot tell them apart.
            if (!System.IO.File.Exists(filename))
                return null;

            using (System.IO.FileStream file = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                try
                {
                    act = (ActionBlock)ser.Deserialize(file);
                }
                catch (Exception)
                {
                    act = null;
                }
            }
            return act;
        }


        /// <summary>
        /// Calls Execute with the null execution context (default).
        /// </summary>
        public object[] Execute()
        {
            return Execute(null);
        }

        /// <summary>
        /// Executes the action-block with specific execution context (ActionData object).
        /// </summary>
        /// <param name="context">ActionData object assumed.</param>
        /// <returns>Method delegate invocation returned values.</returns>
        public object[] Execute(IExecuteContext context)
        {
            if (this.Operations == null)
                return null;

            ActionOperation iter = null;
            OnErrorEventArgs ex = null;
            // One slot per operation, in list order; operations that fail, or come after a break,
            // keep null in their slot.
            object[] results = new object[Operations.Count];
            int oper_index = 0;
            Dictionary<string, object> param_passing;
            MethodParam param;
            object res;
            foreach (ActionOperation operation in this.Operations)
            {
                try
                {
                    iter = operation;
                    // A missing delegate is thrown and caught below, so it goes through the same
                    // OnError and Break handling as a failure inside the method.
                    if (operation.Method == null)
                        throw new Exception(string.Format( "The delegate to method of operation \"{0}\" is null, action name \"{1}\"",
                            operation.DisplayName, DisplayName) );

                    //preparing parameters for the method invocation
                    param_passing = new Dictionary<string, object>( operation.Params.Count );
                    
                    foreach( string param_name in operation.Params.Keys )                    
                    {
                        param = operation.Params[param_name];
                        res = null;
                        // Constants are used directly; a default, a variable, or a null constant
                        // needs the context, and without one the argument is null.
                        if ( !param.UsedDefaultValue && param.EnvVariableID==null && param.ConstValue != null)
                            res = param.ConstValue;
                        else if(context!=null)
                            res = context.GetValue( operation.ID, param_name, param );
                        
                        // The method receives values keyed by the parameter names, so it has to
                        // know the key names of its operation.
                        param_passing.Add( param_name, res );
                    }
                    
                    //invokes the method
                    results[oper_index] = operation.Method.Invoke(param_passing);
                    
                }
                catch (Exception e) 
                {
                    // Break starts from the operation's IfError setting; the handler can override
                    // it before it is checked.
                    ex = new OnErrorEventArgs(iter, e);
                    OnOnError(this, ex);
                    if (ex.Break) break;
                }
                // The index also advances after an error, so results stay aligned with Operations.
                oper_index++;
            }
            iter = null;
            return results;
        }
        #endregion

        #region Properties
        List<ActionOperation> operations = new List<ActionOperation>();
        public List<ActionOperation> Operations
        {
            get { return operations; }
            set { 
                if ( operations == value )
                    return;
                operations = value;
            }
        }
        #endregion


        #region Serializable implementation
        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlSerializer ser = new XmlSerializer(typeof(List<ActionOperation>));
            ser.Serialize(writer, this.operations);
        }
        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            // A missing list sets operations to null, and then Execute returns null.
            if (reader.ReadToFollowing("ArrayOfActionOperation"))
            {
                XmlSerializer ser = new XmlSerializer(typeof(List<ActionOperation>));
                this.operations = (List<ActionOperation>)ser.Deserialize(reader);
            }
            else
            {
                this.operations = null;
            }
            if (reader.NodeType == XmlNodeType.EndElement)
                reader.Skip();
        }
        public override XmlSchema GetSchema()
        {
            return null;
        }
        #endregion


        #region EventArgs class
        /// <summary>
        /// Event arguments containing object of the called ActionOperation and Exception
        /// that has triggered such an event (if IfError property is set to 'Break', it means we
        /// can easily break all processing by setting 'Break' property of OnErrorEventArgs to 'true').
        /// </summary>
        public class OnErrorEventArgs : EventArgs
        {
            private ActionOperation operation;
            #region Properties
            private bool _break;
            /// <summary>
            /// If true, cancels the execution of the entire Action (set it to 'true' while
            /// handling 'OnError' event).
            /// </summary>
            public bool Break
            {
                get { return _break; }
                set { _break = value; }
            }

            private Exception errorException;
            public ActionOperation Operation
            {
                get { return operation; }
            }
            /// <summary>
            /// Returns an Exception that have triggered the OnError event, as reported by the operation delegate method
            /// </summary>
            public Exception ErrorException
            {
                get { return errorException; }
            }
            #endregion
            
            /// <summary>
            /// Constructs an action error arguments.
            /// </summary>
            /// <param name="voperation">The operation.</param>
            /// <param name="ex">The exception.</param>
            public OnErrorEventArgs(ActionOperation voperation, Exception ex)
            {
                operation = voperation;
                // A null operation never breaks by default.
                _break = operation != null ? operation.IfError == EIfError.Break : false;
                errorException = ex;
            }
        }//ActionErorEventArgs
        #endregion
    }//ActionBlock
}
