namespace RouterManualControl
{
    /// <summary>
    /// Tells the panels which matrix is active now.
    /// </summary>
    public delegate void ChangeActiveMatrixEvent(ActiveMatrixType matrixType);
}
