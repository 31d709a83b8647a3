/*
 * Connection settings of one matrix: read-only name, address and ActiveMatrixType, a settable
 * EvtAddress, and load and save against a Solrovan.IValueContainer.
 */
using Solrovan.Events;

namespace RouterManualControl
{
    public interface IMatrixSettings
    {
        string Name { get; }
        string Address { get; }
        EvtAddress EvtAddress { get; set; }
        ActiveMatrixType ActiveMatrixType { get; }

        void LoadSettings(Solrovan.IValueContainer container);
        void SaveSettings(Solrovan.IValueContainer container);
    }
}
