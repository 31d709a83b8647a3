/*
 * Settings for a first and a second matrix, a settable timeout and the current Pfl item, loaded
 * and saved as a whole.
 */
using Solrovan;

namespace RouterManualControl
{
    public interface IRouterControlSettings
    {
        IMatrixSettings FirstMatrixSettings { get; }
        IMatrixSettings SecondMatrixSettings { get; }
        int Timeout { get; set; }
        IPflItem CurrentPfl { get; set; }

        void Load();
        void Save();
    }
}
