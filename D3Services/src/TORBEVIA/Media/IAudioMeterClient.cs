namespace TORBEVIA.Media
{
    /// <summary>
    /// The client side of the audio meter service (the audio meter manager's RemoteMeterManager): it takes the
    /// service's notices of the meter list and of meter values.
    /// </summary>
    public interface IAudioMeterClient : IAudioMeterCallback
    {
    }
}
