/*
 * Request and event contract for talking to a matrix host: every request method returns void and
 * takes a reqId first, while data comes back through events, and OnMatrixError and
 * OnMatrixNormalReplyEvent both carry a reqId. Presets and macros travel as IItemEvent, templates
 * and schedule modifiers as IDefaultItemEvent, and stored values as IDefaultItemSaveEvent2 or a
 * location path. Each item family has its own OnLoad event that delivers a whole
 * ICustomItemEntity.
 */
using D3API;
using D3API.Common;
using Solrovan.Events;
using MatrixTypes;
using System.Collections.Generic;

namespace RouterManualControl
{
    public interface IMatrixControlProtocol
    {
        event MatrixEvent OnHostConnected;
        event MatrixEvent OnHostDisconnected;

        event MatrixStatusEvent OnMatrixReplyStatus;
        event MatrixConfig OnMatrixReplyConfig;
        event MatrixConfig OnMatrixChanged;
        event MatrixError OnMatrixError;

        /// <summary>
        /// The one event whose handler returns a value; with several subscribers the multicast call
        /// yields only the last handler's result.
        /// </summary>
        event MatrixNormalReplyEvent OnMatrixNormalReplyEvent;

        event CustomItemReplyEvent OnLoadPresetItems;

        event CustomItemReplyEvent OnLoadMacrosItems;

        event CustomItemReplyEvent OnLoadTemplatesItems;

        event CustomItemReplyEvent OnLoadScheduleItems;

        event CustomItemReplyEvent OnLoadMeterItems;

        /// <summary>
        /// Also passes the raw reply object next to the entity, through CustomItemReplyEventEx.
        /// </summary>
        event CustomItemReplyEventEx OnLoadCustomValueItems;

        event CustomItemReplyEvent OnLoadMatrixSettingsItem;

        event CustomItemReplyEvent OnLoadPflItems;

        void Activate();
        void Deactivate();

        void GetStatusRequest(string reqId);
        void GetConfigRequest(string reqId);
        void SetConnectRequest(string reqId, List<MatrixTypes.MatrixMixArgs> mixArgsItems);
        void SetPinState(string reqId, List<MatrixTypes.MatrixStateArgs> stateArgsItems);
        void SubscribeMeters(string reqId, List<MatrixTypes.ICustomItem> meters);

        void CreatePreset(string reqId, IItemEvent item);
        void RemovePreset(string reqId, IItemEvent item);
        /// <summary>
        /// Batch removal takes an IEnumerable of items under one reqId; macros and templates have
        /// the same form, schedule modifiers have none.
        /// </summary>
        void RemovePresets(string reqId, IEnumerable<IItemEvent> items);
        void UpdatePreset(string reqId, IItemEvent item);
        void ExecutePreset(string reqId, IItemEvent item);
        void GetPresetsList(string reqId);

        void CreateMacros(string reqId, IItemEvent item);
        void RemoveMacros(string reqId, IItemEvent item);
        void RemoveMacroses(string reqId, IEnumerable<IItemEvent> items);
        void UpdateMacros(string reqId, IItemEvent item);
        void ExecuteMacros(string reqId, IItemEvent item);
        void GetMacrosList(string reqId);

        void CreateTemplate(string reqId, IDefaultItemEvent item);
        void RemoveTemplate(string reqId, IDefaultItemEvent item);
        void RemoveTemplates(string reqId, IEnumerable<IDefaultItemEvent> items);
        void UpdateTemplate(string reqId, IDefaultItemEvent item);
        void GetTemplatesList(string reqId);

        void CreateScheduleModifier(string reqId, IDefaultItemEvent item);
        void RemoveScheduleModifier(string reqId, IDefaultItemEvent item);
        void UpdateScheduleModifier(string reqId, IDefaultItemEvent item);

        /// <summary>
        /// Takes the Begin and End of the given IScheduleBase as the requested period.
        /// </summary>
        void GetSchedule(string reqId, IScheduleBase schedule);

        /// <summary>
        /// SetValue and UpdateValue take the same IDefaultItemSaveEvent2 type, so only the method
        /// called tells them apart.
        /// </summary>
        void SetValue(string reqId, IDefaultItemSaveEvent2 item);
        void RemoveValue(string reqId, ICommonValueLocationPath commonValue);
        void RemoveValues(string reqId, IEnumerable<ICommonValueLocationPath> commonValues);
        void UpdateValue(string reqId, IDefaultItemSaveEvent2 item);
        void GetValuesList(string reqId, ICommonValueLocation commonValue);

        void GetConfiguration(string reqId);
        /// <summary>
        /// Configuration and Pfl setters take IDefaultItemSaveEvent rather than
        /// IDefaultItemSaveEvent2.
        /// </summary>
        void SetConfiguration(string reqId, IDefaultItemSaveEvent item);

        void GetPflList(string reqId);
        void SetPfl(string reqId, IDefaultItemSaveEvent item);

        IMatrixSettings Settings { get; }
    }
}
