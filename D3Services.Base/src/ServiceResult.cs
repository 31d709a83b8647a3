/*
 * Adapts the base response type to IServiceResult. It forwards IsSuccess and ErrorText to the
 * inherited members and adds an untyped Result value.
 */
using TORBEVIA.Core;
using D3Services.Base.Interfaces;

namespace D3Services.Base
{
    public class ServiceResult : ServiceResponseBase, IServiceResult
    {
        public object Result { get; set; }

        bool IServiceResult.IsSuccess
        {
            get { return IsSuccess; }
            set { IsSuccess = value; }
        }

        string IServiceResult.ErrorText
        {
            get { return ErrorText; }
            set { ErrorText = value; }
        }
    }
}
