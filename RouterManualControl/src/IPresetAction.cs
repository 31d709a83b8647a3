/*
 * Task action that refers to one PresetItem, with the same event, load, remove, save and clone
 * contracts as the other task actions.
 */
using System;
using Solrovan;
using MatrixTypes;
using D3API.Common;
using D3API;
using D3API.Common.Generic;

namespace RouterManualControl
{
    public interface IPresetAction : ITaskAction, IDefaultItemEvent2, IDefaultItemLoadEvent, IDefaultItemRemoveEvent2, IDefaultItemSaveEvent2, System.ICloneable
    {
        PresetItem Preset { get; set; }
    }
}
