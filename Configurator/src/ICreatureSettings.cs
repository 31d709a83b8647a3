namespace Configurator
{
    /// <summary>
    /// Settings of a creature (a component the configurator creates). Each settings class is a data
    /// contract; the creature's metadata names its type, and the container stores and restores it.
    /// </summary>
    public interface ICreatureSettings
    {
    }
}
