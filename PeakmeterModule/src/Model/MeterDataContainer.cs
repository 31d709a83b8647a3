using System;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;

namespace Peakmeter.Model
{

    /// <summary>
    /// Контейнер данных пикового индикатора
    /// </summary>
    class MeterDataContainer
    {
        private LinearInterpolation _todBfs; //Линейная интерполяция перехода уровней
        
        private MeterData[] _items; //Массив данных для каналов

        public MeterDataContainer()
        {
            //Рассчитываем Дб из значения  
            var dataLowest = Math.Pow(10, MeterData._lowestdBFS / 20); //-60 Дб эквивалентно минимальному значению
            // Table of 200 levels from the floor amplitude up to just past 1, so the top entry is
            // above full scale.
            var dataStep = (1.001 - dataLowest) / 199; //Шаг 200 уровней + 0.001 чтобы избежать деления на 0 числителя логарифма, который считается "вручную"):)
            _todBfs = new LinearInterpolation(dataLowest, 1, dataStep, x => (float)(20 * Math.Log10(x)));
        }

        /// <summary>
        /// Элементы контейнера
        /// </summary>

        public MeterData[] Items
        {
            get
            {
                return _items;
            }
        }
        /// <summary>
        /// Были ли определены какие-либо значения
        /// </summary>

        public bool IsDefined()
        {
            bool result = false;
            if (_items == null)
            {
                return result;
            }

            foreach(var i in _items)
            {
                if (i.IsDefined())
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Установить значения согласно значению сервиса
        /// </summary>
        /// <param name="value">Значение сервиса</param>
        public void SetValue(IAudioMeterValue value)
        {
            if (value == null || value.Channels == null)
            {
                throw new ArgumentNullException();
            }
            var chennels = value.Channels;
            var position = value.Position;

            var m_channelCount = chennels.Length;

            // Channel array is rebuilt only while every channel sits at the floor, so a change in
            // channel count while levels are live is not picked up here.
            if (!IsDefined())
            {
                _items = new MeterData[m_channelCount];

                for (int i = 0; i < m_channelCount; i++)
                {
                    _items[i] = new MeterData(_todBfs);
                }

                
            }

            // Assumes the array length matches this reading's channel count; extra channels would
            // index past the array.
            for (int i = 0; i < m_channelCount; i++)
            {
                _items[i].ServiceSetValue(chennels[i], position);
            }
        }
    }
}
