/*
 * Keeps one camera's presets in the inherited _presets list and mirrors every change into the
 * CAMERA_PRESETS table through a DbAccessor. LoadPresets rebuilds the list from rows, turning each
 * row into a T instance through RowToPreset. UpdatePreset, RemovePreset and ClearAll change the
 * list and write the matching insert, update or delete. A row's id column is carried as
 * InternalId, which keys every later write.
 */
namespace Solrovan.ManCamSystem.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>Класс, реализующий загрузку, сохранение, создание и удаление пресетов для заданной камеры в базе данных</summary>
    /// <typeparam name="T">Тип камеры.</typeparam>
    [DataContract(Namespace = "solrovan.ru/camera_device_preset_manager")]
    public class CameraPresetManager<T> : IPresetManager, IDisposable
    {
        private string _cameraId;

        private DbAccessor _dbAccessor;

        public CameraPresetManager(string camera_id)
        {
            this._cameraId = camera_id;
            this._dbAccessor = new DbAccessor(Sys.MdbEngine.GetDbConnectionString(Sys.DB_STR_TYPE.DB_STR_TYPE_ADO_NET));
        }

        private Objects.Driver.IDevicePreset RowToPreset(System.Data.DataRow row)
        {
            // T needs a public parameterless constructor and must implement IDevicePreset, or this
            // throws; DbAccessor does not catch such exceptions, so they leave LoadPresets.
            var newItem = (Driver.IDevicePreset)Activator.CreateInstance(typeof(T));
            newItem.FromXml((string)row["preset_node"]);
            newItem.InternalId = row["id"].ToString();
            // CameraId is taken from this manager, whatever FromXml restored.
            newItem.CameraId = this._cameraId;
            // The cast requires schedule_id to hold a non-null int.
            newItem.ScheduleId = (int)row["schedule_id"];
            return newItem;
        }

        public Dictionary<string, object> PresetToParams(Driver.IDevicePreset preset)
        {
            var param = new Dictionary<string, object>();
            param["schedule_id"] = preset.ScheduleId;
            param["camera_id"] = preset.CameraId;
            param["preset_node"] = preset.ToXml();
            return param;
        }

        public void LoadPresets()
        {
            // The list is cleared first, so a failed query (logged by DbAccessor and returned as
            // an empty table) leaves it empty. Quotes in the camera id are doubled, e.g. cam'1
            // becomes 'cam''1'.
            this._presets.Clear();
            var presetList = this._dbAccessor.GetAllRows<Driver.IDevicePreset>(
                    RowToPreset,
                    string.Format("select *from CAMERA_PRESETS where camera_id='{0}'", (this._cameraId ?? string.Empty).Replace("'", "''")));
            this._presets.AddRange(presetList);
        }

        public override void UpdatePreset(Driver.IDevicePreset preset)
        {
            // Matching is by Id; an existing preset is updated in place and keeps its InternalId
            // for the row filter.
            var exPreset = this._presets.FirstOrDefault(x => x.Id == preset.Id);
            if (exPreset != null)
            {
                exPreset.UpdateBy(preset);
                this._dbAccessor.ExecuteUpdateQuery(
                    "CAMERA_PRESETS",
                    string.Format("id={0}", exPreset.InternalId),
                    this.PresetToParams(exPreset));
            }
            else
            {
                // Insert returns 0 on failure, and then the preset is neither cached nor given an
                // InternalId.
                int id = this._dbAccessor.ExecuteInsertQuery("CAMERA_PRESETS", this.PresetToParams(preset));
                if (id > 0)
                {
                    preset.InternalId = id.ToString();
                    // The new row is rewritten with parameters built after InternalId was
                    // assigned, so preset_node is serialized from the preset that now carries its
                    // id.
                    this._dbAccessor.ExecuteUpdateQuery(
                        "CAMERA_PRESETS",
                        string.Format("id={0}", preset.InternalId),
                        this.PresetToParams(preset));

                    this._presets.Add(preset);
                }
            }
        }

        public override int RemovePreset(Driver.IDevicePreset preset)
        {
            // The row is deleted only when the cache held a preset with this Id, and the delete
            // uses the InternalId of the preset passed in.
            int removed = base.RemovePreset(preset);
            if (removed > 0)
            {
                this._dbAccessor.ExecuteDeleteQuery("CAMERA_PRESETS", "id = " + preset.InternalId);
            }

            return removed;
        }

        public override void ClearAll()
        {
            // Ids are gathered before the base clears the list, e.g. presets with InternalId 4 and
            // 7 give "id in (4,7)".
            var internalIds = this._presets.Select(x => x.InternalId).ToArray();
           
            this._dbAccessor.ExecuteDeleteQuery(
                "CAMERA_PRESETS", 
                string.Format("id in ({0})", string.Join(",", internalIds)));

            base.ClearAll();
        }

        public void Dispose()
        {
            this._dbAccessor.Dispose();
        }
    }
}
