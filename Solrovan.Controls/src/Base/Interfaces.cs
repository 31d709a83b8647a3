namespace Solrovan.Base
{
    /// <summary>
    /// An object known by a unique ID (see Identification).
    /// </summary>
    public interface IIdentification
    {
        string ID { get; set; }
    }

    /// <summary>
    /// Named variables that action parameters can be bound to (ActionData.EnvironmentVariables).
    /// </summary>
    public interface IVariablesContext
    {
        object GetValue(string variable_id);
    }
}
