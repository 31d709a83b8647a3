namespace TORBEVIA.Schedule.Types
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TORBEVIA.Media;

    /// <summary>
    /// Gain envelope for an item: a type, a level range and a list of points sampled at
    /// SamplingPeriod.
    /// </summary>
    public interface IMediaGain:ICloneable
    {
        /// <summary>
        /// Тип гейна
        /// </summary>
        GainType GainType { get; set; }

        /// <summary>
        /// Максимально допустимый уровень сигнала для проигрывателя. Соответствует +12dB sv.
        /// (+12 dBm) or 0.966 Vpp (miliVolts from -1000 to 996 mv)
        /// </summary>
        int DbMax { get; set; }

        /// <summary>
        /// Минимально допустимый уровень (шум). соответствует -36 dBm
        /// </summary>
        int DbMin { get; set; }

        /// <summary>
        /// Список параметров гейна (точки)
        /// </summary>
        List<IMediaGainElem> MediaGainElems { get; set; }

        /// <summary>
        /// Период дискретизации параметров гейна. (Если null - значит это универсальный гейн)
        /// </summary>
        Fractional SamplingPeriod{ get; set; }

        /// <summary>
        /// вернет строку для описания свойств
        /// </summary>
        /// <returns></returns>
        string GetPropertiesInfo();
    }
}
