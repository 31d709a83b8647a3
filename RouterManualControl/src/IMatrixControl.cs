/*
 * Control surface for one matrix: Activate, Deactivate and IsActive manage its active state, the
 * request methods send connect, configuration and pin-state changes, and the pin queries return
 * MatrixPin lists. It also exposes one manager per item kind and raises status and configuration
 * change events.
 */
using D3API.Common.Generic;
using MatrixTypes;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RouterManualControl
{
    public interface IMatrixControl
    {
        bool IsActive();
        void Activate();
        void Deactivate();

        /// <summary>
        /// Two overloads: one takes a single ICommutationAction, the other a batch of mix
        /// arguments.
        /// </summary>
        void SetConnectRequest(ICommutationAction action);
        void SetConnectRequest(List<MatrixMixArgs> mixArgsItems);
        void GetConfigRequest();
        void SetPinState(List<MatrixStateArgs> stateArgsItems);

        List<MatrixPin> GetMatrixConfig();
        List<MatrixPin> GetInputPins();
        List<MatrixPin> GetOutputPins();
        MatrixPin FindPin(string id, InputType type);

        IMatrixSettings Settings { get; }

        ICustomItemManager PresetManager { get; }
        ICustomItemManager MacrosManager { get; }
        ICustomItemManager TemplateManager { get; }
        IClippedManager ScheduleManager { get; }
        ISubscribeMeter SubscribeMeter { get; }
        ICustomItemManager ConfigManager { get; }
        ICustomItemManager PflManager { get; }
        ICustomItemManager IndicatorLayoutManager { get; }
        ICustomItemManager IndicatorSettingsManager { get; }
        ICustomItemManager MatrixLayoutManager { get; }

        event MatrixStatusChange OnMatrixStatusChange;
        event MatrixConfigChange OnMatrixConfigChange;
    }
}
