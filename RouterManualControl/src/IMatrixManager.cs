/*
 * Holds the currently active IMatrixControl and reports through OnChangeActiveMatrix and
 * OnMatrixConfigReply.
 */
namespace RouterManualControl
{
    public interface IMatrixManager
    {
        IMatrixControl ActiveMatrixControl { get; }
        void Activate();
        void Deactivate();
        event ChangeActiveMatrixEvent OnChangeActiveMatrix;
        event MatrixConfigReply OnMatrixConfigReply;
    }
}
