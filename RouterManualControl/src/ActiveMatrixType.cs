namespace RouterManualControl
{
    /// <summary>
    /// Which matrix is active: the main or the reserve one (RouterControlSettings gives each its
    /// type), None when the panel shows no matrix, Unknown when the manager finds none active.
    /// </summary>
    public enum ActiveMatrixType
    {
        None,
        Main,
        Reserve,
        Unknown
    }
}
