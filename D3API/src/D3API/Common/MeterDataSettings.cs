/*
 * Serializable settings for the level meter: peak hold time in whole seconds, and peak and bar
 * fall rates in dB per second, shown in a property grid under localized names. The default
 * constructor fills in the defaults and registers the resource manager under the "MeterData" key
 * that the localized attributes refer to. The copy constructor and Clone copy the three values.
 * MeterChannel.SetParams reads these values and converts the hold time to ticks.
 */
using System;
using System.ComponentModel;
using D3API.PropertyGrid;
using D3API.Common.Serializable;
using NetHelpers.Localized;
using System.Runtime.Serialization;

namespace D3API.Common
{
    [Serializable()]
    public class MeterDataSettings : BaseSettings, ICloneable
    {
        public MeterDataSettings()
        {
            // These defaults match MeterChannel's initial field values: 3 s, 15 dB/s and 25 dB/s.
            PeakHoldTime = PeakHoldTimeDefault;
            PeakFallDbSec = PeakFallDbSecDefault;
            BarFallDbSec = BarFallDbSecDefault;

            // The copy constructor skips this registration, so it happens only when the default
            // constructor runs.
            LocalizedDisplayNameAttribute.SetResourceManager("MeterData", 
                Properties.Resources.ResourceManager);
            LocalizedDescriptionAttribute.SetResourceManager("MeterData", 
                Properties.Resources.ResourceManager);
            LocalizedCategoryAttribute.SetResourceManager("MeterData", 
                Properties.Resources.ResourceManager);
        }

        public MeterDataSettings(MeterDataSettings settings)
        {
            PeakHoldTime = settings.PeakHoldTime;
            PeakFallDbSec = settings.PeakFallDbSec;
            BarFallDbSec = settings.BarFallDbSec;
        }

        // Для возможности десериализации сериализованных данных
        protected MeterDataSettings(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        /// <summary>
        /// All three values are value types, so the clone shares no state with the source.
        /// </summary>
        public object Clone()
        {
            return new MeterDataSettings(this);
        }

        // Значения по умолчанию
        private const int PeakHoldTimeDefault = 3;
        private const float PeakFallDbSecDefault = 15F;
        private const float BarFallDbSecDefault = 25F;

        // Имя категории параметра, под которым он появится в сетке
        [LocalizedCategory("StrRes_MeterDataCategoryName", "MeterData")]            
        // Описание параметра, которое появится в нижней части сетки
        [LocalizedDescription("StrRes_PeakHoldTime", "MeterData")]
        // Имя параметра в сетке
        [LocalizedDisplayName("SStrRes_PeakHoldTime_UserName", "MeterData")]
        // Атрибут используемый при десериализации объекта
        [DefaultValue(PeakHoldTimeDefault)]                                     
        // простой тип для распознавания в редакторе сетки
        public int PeakHoldTime {get; set;}

        /// <summary>
        /// In dB per second. MeterChannel.SetParams raises values below 6 to 6.
        /// </summary>
        [LocalizedCategory("StrRes_MeterDataCategoryName", "MeterData")]
        [DefaultValue(PeakFallDbSecDefault)]
        [LocalizedDisplayName("StrRes_PeakFallDbSec_UserName", "MeterData")]
        [LocalizedDescription("StrRes_PeakFallDbSec", "MeterData")]  
        public float PeakFallDbSec {get; set;}

        /// <summary>
        /// In dB per second. Like the peak rate, it is raised to at least 6 when applied to a
        /// channel.
        /// </summary>
        [LocalizedDescription("StrRes_BarFallDbSec", "MeterData")]
        [DefaultValue(BarFallDbSecDefault)]
        [LocalizedCategory("StrRes_MeterDataCategoryName", "MeterData")]
        [LocalizedDisplayName("StrRes_BarFallDbSec_UserName", "MeterData")]
        public float BarFallDbSec { get; set; }
    }
}
