using System.Collections.Generic;

namespace Solrovan.Actions
{
    /// <summary>
    /// The method that an ActionOperation invokes; it gets its arguments keyed by parameter name.
    /// </summary>
    public delegate object DMethod(Dictionary<string, object> parameters);

    /// <summary>
    /// What an ActionBlock does when one of its operations fails.
    /// </summary>
    public enum EIfError
    {
        Continue,
        Break
    }

    public interface IActionBlock
    {
        void Bind(IBindingContext context);
        object[] Execute(IExecuteContext context);
    }

    public interface IActionOperation
    {
        DMethod Method { get; set; }
        EIfError IfError { get; set; }
    }

    /// <summary>
    /// One argument of an operation: a constant, a named variable or a default value.
    /// </summary>
    public interface IMethodParam
    {
        string EnvVariableID { get; set; }
        object ConstValue { get; set; }
        bool UsedDefaultValue { get; set; }
        object DefaultValue { get; set; }
    }

    /// <summary>
    /// Finds the method of an operation by its ID (ActionBlock.Bind).
    /// </summary>
    public interface IBindingContext
    {
        DMethod GetMethod(string operation_id);
    }

    /// <summary>
    /// Gives the value of an operation's parameter when the block runs (ActionBlock.Execute).
    /// </summary>
    public interface IExecuteContext
    {
        object GetValue(string operation_id, string param_id, IMethodParam param);
    }
}
