namespace Peakmeter.Model
{
    /// <summary>
    /// Один канал данных пикового индикатора
    /// </summary>
    class MeterData
    {
        /// <summary>
        /// A held peak stays put for this many seconds after its last rise before it starts
        /// falling; a gap longer than this between readings also resets both bar and peak.
        /// </summary>
        private const double _peakHoldTime = 1.7; //Время удержания пика

        private const float _peakFalldBSec = 12; //Скорость падения пика
        private const float _barFalldbSec = 25; //Скорость падения бара 

        /// <summary>
        /// Floor of the scale: readings below it are clamped here, and a peak sitting exactly here
        /// counts as "nothing defined".
        /// </summary>
        internal const float _lowestdBFS = -60; //Самый низкий уровень 

        private TORBEVIA.Media.LinearInterpolation _todBfs; //Линейная интерполяция перехода уровней

        private float _bardBfs;  //Дb бара
        private float _peakdBfs; //Дб пика

        private TORBEVIA.Media.MediaTime _lastPosition; //Позиция последнего принятого значения
        private TORBEVIA.Media.MediaTime _peakPosition; //Позиция последнего пика

        private TORBEVIA.Media.MediaTime _timerPosition = TORBEVIA.Media.MediaTime.CreateFromSecondsInTicks(0); //Позиция таймера для задержки

        public MeterData(TORBEVIA.Media.LinearInterpolation todBfs)
        {
            _todBfs = todBfs;
        }


        /// <summary>
        /// Уровень бара
        /// </summary>
        public float BardBfs
        {
            get
            {
                return _bardBfs;
            }
        }

        /// <summary>
        /// Уровень пика
        /// </summary>
        public float PeakdBfs
        {
            get
            {
                return _peakdBfs;
            }
        }

        /// <summary>
        /// Установить значения дБф
        /// </summary>
        /// <param name="channel">Уровень канала</param>
        /// <param name="position">Позиция установки</param>
        public void ServiceSetValue(float channel, TORBEVIA.Media.MediaTime position)
        {
            // Any service reading restarts the idle timer, so timer-driven decay only begins after
            // readings stop for longer than the hold time.
            _timerPosition.Milliseconds = 0;
            var todBfs = _todBfs.GetY(channel);
            
            if (todBfs < _lowestdBFS)
            {
                TORBEVIA.Diagnostics.Debug.Assert(false);
                todBfs = _lowestdBFS;
            }

            // First reading: bar and peak jump straight to it, since there is no earlier position
            // to measure a fall from.
            if (!_lastPosition.IsDefined)
            {
                _lastPosition = _peakPosition = position;
                _bardBfs = _peakdBfs = todBfs;
                return;
            }

            // Positions that go backwards or repeat give a zero time step, so the bar holds
            // instead of moving up by a negative fall.
            double deltaSec = 0;
            if (position > _lastPosition)
            {
                deltaSec = position.Seconds - _lastPosition.Seconds;
            }
            _lastPosition = position;

            // Если времени превышено - рестартуем и выходим
            if (deltaSec > _peakHoldTime)
            {
                _bardBfs = _peakdBfs = todBfs;
                _peakPosition = position;
                return;
            }

            // Согласно состоянию бара задаём новую позицию бара            
            if (_bardBfs <= todBfs)
            {
                _bardBfs = todBfs;
            }
            else
            {
               // Bar falls linearly, e.g. 0.04 s at 25 dB/s drops it by 1 dB, but never below the
               // current reading.
               float newPos = _bardBfs - (float)(_barFalldbSec * deltaSec); //Рассчитали позицию бара

               _bardBfs = (todBfs < newPos) ? newPos : todBfs;                
              
            }

            // Согласно состоянию пика задаём новую позицию пика
            if (_peakPosition > position)  //Если своя позиция впереди -  установим как для последней установленной позиции
            {
                _peakPosition = position;
            }

            if (_peakdBfs <= todBfs) //Если Дб пика <= вновь полученному - установим вновь полученный
            {
                _peakdBfs = todBfs;
                _peakPosition = position;
            }
            else
            {
                double realDelaySec = position.Seconds - _peakPosition.Seconds;
                //Если реальная задержка больше - падаем

                if (realDelaySec > _peakHoldTime)
                {
                    // Only the time beyond the hold, and at most the time since the last reading,
                    // counts toward the fall, e.g. 2.2 s since the peak gives 0.5 s × 12 dB/s = 6 dB.
                    realDelaySec = System.Math.Min(realDelaySec - _peakHoldTime, deltaSec);
                    var newPosPeak = _peakdBfs - (float)(_peakFalldBSec * realDelaySec);
                    _peakdBfs = (todBfs < newPosPeak) ? newPosPeak : todBfs;
                    //Рассчитали позицию пика
                }
            }
            
        }

        /// <summary>
        /// Устанавливает значения согласно таймерному обновлению
        /// </summary>
        public void TimerSetValue(int milisec)
        {
            // Accumulates time since the last service reading; it is reset only by
            // ServiceSetValue.
            _timerPosition.Milliseconds += milisec;
            double realDelaySec = _timerPosition.Seconds;
            if (realDelaySec <= _peakHoldTime)
            {
                return;
            }

            // With no readings past the hold time the bar drops at once to the floor, while the
            // peak keeps decaying.
            _bardBfs = _lowestdBFS;
            // Fall is taken from the whole overdue time on every tick, not just the last interval,
            // so the peak speeds up the longer readings stay absent.
            _peakdBfs -= (float)(_peakFalldBSec * (realDelaySec - _peakHoldTime)); //Рассчитали позицию пика
            if (_peakdBfs < _lowestdBFS)
            {
                _peakdBfs = _lowestdBFS;
            }
        }

        /// <summary>
        /// Были ли определены какие-либо значения
        /// </summary>

        public bool IsDefined()
        {
            // A channel whose peak has decayed to the floor reports false, which stops further
            // timer updates for it.
            return _peakdBfs != _lowestdBFS;
        }
    }
}
