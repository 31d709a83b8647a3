namespace Solrovan
{
    /// <summary>
    /// Outcome of an action or task (ActionResultException.Result).
    /// </summary>
    public enum ActionResult
    {
        Success,
        SuccessWithoutEffect,
        Warning,
        Error,
        Fail,
        Cancelled,
        Undefined,
    }
}
