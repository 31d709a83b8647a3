// Stand-in for Prism 4's Microsoft.Practices.Prism.Logging (Prism is not served): the logger
// contract that 046 and 134 name.
namespace Microsoft.Practices.Prism.Logging
{
    public enum Category { Debug, Exception, Info, Warn }

    public enum Priority { None, High, Medium, Low }

    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }
}
