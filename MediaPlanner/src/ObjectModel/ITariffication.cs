namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// A view of a tariffication.
    /// </summary>
    public interface ITariffication
    {
        void Update(TariffScale tariffScale);

        void Save(TariffScale tariffScale);

        void Remove();
    }
}
