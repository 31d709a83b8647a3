using System.Collections.Generic;

using Solrovan.Base;
using Solrovan.Serialization;

namespace Solrovan.Actions
{
    /// <summary>
    /// Handles common context for Binding and Executing action blocks.
    /// This class is used by ActionOperationForm and ActionBlockForm controls.
    /// </summary>
    public class ActionData : IBindingContext, IExecuteContext
    {
        #region Members
        protected IVariablesContext environmentVariables;
        protected Dictionary<string, DMethod> methods = new Dictionary<string, DMethod>();
        #endregion

        #region Public Methods
        /// <summary>
        /// The 'GetMethod' method is required by the IBindingContext interface and 
        /// handles the binding of the operation (selects the method delegate to invoke for the selected operation).
        /// </summary>
        /// <param name="operation_id">ID of the operation</param>
        /// <returns>Method delegate</returns>
        public DMethod GetMethod(string operation_id)
        {
            // Unknown operation IDs give null, so Bind leaves such an operation unchanged.
            if (!methods.ContainsKey(operation_id)) return null;
            return methods[operation_id];
        }

        /// <summary>
        /// The 'GetValue' method is required by the IExecutionContext interface and provides the methodology of determining a value of method parameter, 
        /// (IMethodParam is an interface for ActionOperation.MethodParam objects). All possible scenarios concering value-assigning specified (consant vs. variable, enabled/disabled).
        /// </summary>
        /// <param name="operation_id">ID of the operation to execute</param>
        /// <param name="param_id">Identifier of the parameter (appears as a key of 'Params' dictionary of an ActionOperation object)</param>
        /// <param name="param">Parameter of the operation (an IMethodParam object that will be eventually passed to the method delegate)</param>
        /// <returns>Returns the value to pass in the invocation of method delegate for a specific action operation and its parameter</returns>
        public object GetValue(string operation_id, string param_id, IMethodParam param)
        {
            if(param == null)
                return null;
            
            // Precedence: the default value first, then the variable, then the constant.
            if (param.UsedDefaultValue)
            {
                return param.DefaultValue;
            }
            // With no variable context, a variable-bound parameter falls back to ConstValue, which
            // is normally null for these.
            if (param.EnvVariableID != null && EnvironmentVariables != null)
            {
                return EnvironmentVariables.GetValue(param.EnvVariableID);
            }
            return param.ConstValue;
        }
        #endregion

        #region Properties
        public void AddOperationMethod(string operation, DMethod method)
        {
            // The first method registered for an ID wins; later registrations for it are ignored
            // without any error.
            if (methods.ContainsKey(operation)) return;
            methods.Add(operation, method);
        }

        public IVariablesContext EnvironmentVariables
        {
            get { return environmentVariables; }
            set
            {
                if (environmentVariables == value)
                    return;
                environmentVariables = value;
            }
        }
        #endregion
    }//ActionData
}//Solrovan.Actions
