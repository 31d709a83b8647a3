namespace Solrovan.ManCamSystem.Objects
{
    using System.Collections.Generic;

    using D3API.Common.Generic;

    using Solrovan.ManCamSystem.Objects.Driver;

    /// <summary>Базовый класс для управления пресетами</summary>
    public abstract class IPresetManager
    {
        /// <summary>
        /// The list is shared with subclasses; matching everywhere is by preset Id.
        /// </summary>
        protected ThreadSafeList<IDevicePreset> _presets = new ThreadSafeList<IDevicePreset>();
        /// <summary>
        /// No limit unless a subclass lowers it.
        /// </summary>
        protected int maxPresetCount = int.MaxValue;

        public IPresetManager()
        {
        }

        public virtual int MaxAvailablePresets
        {
            get
            {
                return this.maxPresetCount;
            }
        }

        public virtual List<IDevicePreset> Presets
        {
            get
            {
                return (List<IDevicePreset>)this._presets.Collections();
            }
        }

        /// <summary>Сохраняет пресет в списке допустимых пресетов. 
        /// Из общего списка будет удален пресет, у которого совпадает Id с добавляемым пресетом.
        /// </summary>
        /// <param name="preset">Объект <see cref="IDevicePreset" /></param>
        public virtual void UpdatePreset(IDevicePreset preset)
        {
            // Removal goes through the virtual RemovePreset, so overrides such as the database one
            // also run here.
            this.RemovePreset(preset);
            this._presets.Add(preset);
        }

        /// <summary>Удаляет из списка пресеты с тем же Id, что и у заданного</summary>
        /// <param name="preset">Объект <see cref="IDevicePreset" /></param>
        /// <returns>Возвращает число удаленных элементов</returns>
        public virtual int RemovePreset(IDevicePreset preset)
        {
            return this._presets.RemoveAll(x => x.Id == preset.Id);
        }

        /// <summary>Определяет, находится ли элемент в общем списке пресетов</summary>
        /// <param name="preset">Объект <see cref="IDevicePreset" /></param>
        /// <returns>Возвращает true, если элемент находится в списке; иначе false</returns>
        public virtual bool Contains(IDevicePreset preset)
        {
            return this._presets.Exists(item => item.Id == preset.Id);
        }

        /// <summary>Удаляет все элементы из списка</summary>
        public virtual void ClearAll()
        {
            this._presets.Clear();
        }
    }
}
