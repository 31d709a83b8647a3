namespace Configurator
{
    /// <summary>
    /// Contract of the sample creatures (Creature1, Creature2).
    /// </summary>
    public interface IExampleCr
    {
    }
}
