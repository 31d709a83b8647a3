namespace RouterManualControl
{
    /// <summary>
    /// The result shown by an IAcyncResult (a reply, an error or a timeout).
    /// </summary>
    public delegate void AcyncResultEvent(object result);
}
