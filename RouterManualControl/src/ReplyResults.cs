namespace RouterManualControl
{
    /// <summary>
    /// The matrix took the request: the item or items it sent back.
    /// </summary>
    public class SuccessResult : IReplyResult
    {
        private readonly object result;

        public SuccessResult(object result)
        {
            this.result = result;
        }

        public object SpecifyResult
        {
            get { return result; }
        }
    }

    /// <summary>
    /// The matrix refused the request: the error it sent back.
    /// </summary>
    public class ErrorResult : IReplyResult
    {
        private readonly IReplyError error;

        public ErrorResult(IReplyError error)
        {
            this.error = error;
        }

        public object SpecifyResult
        {
            get { return error; }
        }
    }

    /// <summary>
    /// No answer came within the timeout (or the user gave up waiting).
    /// </summary>
    public class TimeoutResult : IReplyResult
    {
        public object SpecifyResult
        {
            get { return null; }
        }
    }

    /// <summary>
    /// No answer yet.
    /// </summary>
    public class EmptyResult : IReplyResult
    {
        public object SpecifyResult
        {
            get { return null; }
        }
    }

    /// <summary>
    /// Hands the result of a save that a dialog asked for back to the dialog.
    /// </summary>
    public class AcyncResult : IAcyncResult
    {
        public event AcyncResultEvent OnAcyncResultEvent;

        public void ShowResult(object result)
        {
            AcyncResultEvent handler = OnAcyncResultEvent;
            if (handler != null)
                handler(result);
        }
    }
}
