/*
 * Builds a periodic histogram of measured intervals. Callers bracket an event with BeginTime and
 * EndTime. The difference is rescaled from input units to output units, its real minimum and
 * maximum are recorded, and it is counted into a bin clamped to the configured range. Each EndTime
 * calls CheckPrint, which at every period boundary logs a summary line and clears the bins, the
 * statistics and the general counter values. Setup must run before any timing call, because it
 * allocates the bin array and sets the scaling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TORBEVIA.Core
{
    public class Statistics
    {
        /// <summary>
        /// Output units per second, copied from Setup's output frequency on each clear; Print shows
        /// it as Unit=1/_unit.
        /// </summary>
        public long _unit;
        public double _expect;
        public double _jitter;
        public double _stddev;
        public double _min;
        public double _max;
        public DateTime _maxValTimeStamp;
        public UInt64 _totalCounter;

        public void Clear()
        {
            _unit = 0;
            _totalCounter = 0;
            _expect = _jitter = _stddev = 0;
            // Sentinels at opposite extremes, so the first recorded value replaces both min and
            // max.
            _min = int.MaxValue;
            _max = int.MinValue;
            _maxValTimeStamp = DateTime.Now;
        }
    }

    public class Histogram
    {
        private IDebugLogStream _debugLogStream;
        private string _title;
        private string _stream;
        private UInt64[] _counters;
        private long _inputUnitsPerSecond;
        private long _outputUnitsPerSecond;
        private int _outMin;
        private int _outMax;
        private long _halfIUPS;
        private long _printPerSec;
        private long _nextPrint;
        private long _beginValue;

        private Statistics _currentValues;
        private Statistics _prevValues;

        public bool EnablePrint = true;

        StringBuilder _sb = new StringBuilder(2048);
        private HistogramMode _mode;
        Dictionary<string, Generalcounter> _generalCounters = new Dictionary<string, Generalcounter>();

        public Histogram(
            IDebugLogStream dbgls,
            string debuglog_stream_id,
            string statistics_title
            )
        {
            _debugLogStream = dbgls;
            _title = statistics_title;
            _stream = debuglog_stream_id;
            _currentValues = new Statistics();
            _prevValues = new Statistics();
        }
        
        public Statistics Stat { get { return _prevValues; } }

        public void Setup(
            HistogramMode mode,
            long period_seconds,
            long input_freq,
            uint output_freq,
            int output_min,
            int output_max
            )
        {
            if (input_freq <= 0 || output_freq <= 0 || output_min >= output_max)
            {
                throw new ArgumentException();
            }

            _mode = mode;
            _inputUnitsPerSecond = input_freq;
            _halfIUPS = input_freq / 2;
            _outputUnitsPerSecond = output_freq;
            // One extra bin on each side catches out-of-range values. With output_min 0 and
            // output_max 10 the bins span -1..11, which gives 13 counters; bin -1 holds everything
            // below 0 and bin 11 everything above 10.
            _outMin = output_min - 1;
            _outMax = output_max + 1;

            UInt32 cnt = (UInt32)(_outMax - _outMin + 1);
            _counters = new UInt64[cnt];

            _printPerSec = period_seconds;
            // Zero tells CheckPrint to compute the first aligned print time on its next call.
            _nextPrint = 0;

            _Clear();
            // From here Stat refers to the same Statistics object that EndTime updates and _Clear
            // resets.
            _prevValues = _currentValues;
        }

        /// <summary>
        /// PrintHistogram appends per-bin percentages only when this static flag is true.
        /// </summary>
        private static bool _enablePrintHistogram;

        private void _Clear()
        {
            for (int i = 0; i < _counters.Length; ++i)
            {
                _counters[i] = 0;
            }
            _beginValue = 0;
            _currentValues.Clear();
            _currentValues._unit = _outputUnitsPerSecond;

            // Keys survive the reset, so a counter once created appears in every later report, as
            // 0 when untouched during the period.
            foreach (var g in _generalCounters)
            {
                _generalCounters[g.Key].Value = 0;
            }               
        }

        public void BeginTime(long v)
        {
            // A start value of 0 means no interval is open. A second BeginTime therefore first
            // closes the pending interval at v, recording the gap between consecutive starts.
            if (_beginValue != 0)
            {
                EndTime(v);
            }
            _beginValue = v;
        }

        public void EndTime(long v)
        {
            // With no open interval, _beginValue is 0 and delta equals v itself.
            long delta = v - _beginValue;
            // The scaling below rounds to nearest by adding half the input rate before dividing.
            // With input 10,000,000 and output 1,000 units per second, a delta of 25,000 gives
            // (25,000 × 1,000 + 5,000,000) / 10,000,000 = 3.
            _beginValue = 0;

            // value is compared to message length or to final priod. 
            int val =
                _inputUnitsPerSecond == _outputUnitsPerSecond
                ? (int)delta
                : (int)((delta * _currentValues._unit + _halfIUPS) / _inputUnitsPerSecond);

            // Min and max are taken before clamping, so they report the real extremes while the
            // bins hold clamped values.
            if (val > _currentValues._max)
            {
                _currentValues._max = val;
                _currentValues._maxValTimeStamp = DateTime.Now;
            }
            if (val < _currentValues._min) _currentValues._min = val;

            // With bins -1..11, a value of 40 is counted in bin 11, at index 12.
            if (val < _outMin) val = _outMin;
            else if (val > _outMax) val = _outMax;

            _counters[val - _outMin]++;
            _currentValues._totalCounter++;

            CheckPrint();
        }

        public void CheckPrint()
        {
            // Wall-clock time in whole seconds, since DateTime ticks are 100 ns.
            long now = DateTime.Now.Ticks / 10000000;

            if (_nextPrint == 0)
            {
                // The first call aligns to the next multiple of the period: with period 10 and now
                // 1003 the first print is at 1010, and at exactly 1000 it is also 1010.
                // period_seconds must be nonzero here because it is a divisor.
                _nextPrint = now + (_printPerSec - (now % _printPerSec));
            }
            else if (now >= _nextPrint)
            {
                PrintReset();
                // Advances only one period per print, so after a pause of several periods
                // consecutive calls each print until _nextPrint passes now.
                _nextPrint += _printPerSec;
            }
        }

        public void CancelTime()
        {
            // Drops the open interval without recording anything.
            _beginValue = 0;
        }

        public void SetCounter(string key, int value)
        {
            Generalcounter g;

            // A missing key is created on first use with Value 0, then assigned.
            if (!_generalCounters.TryGetValue(key, out g))
            {
                g = new Generalcounter();
                _generalCounters[key] = g;
            }

            g.Value = value;
        }

        public void IncCounter(string key)
        {
            Generalcounter g;

            // Same create-on-first-use as SetCounter, so the first increment yields 1.
            if (!_generalCounters.TryGetValue(key, out g))
            {
                g = new Generalcounter();
                _generalCounters[key] = g;
            }

            g.Value++;
        }

        public void CalculateStatistics()
        {
            // Needs a nonzero count, because with n = 0 the divisions give NaN; Print calls this
            // only when values were recorded.
            double n = _currentValues._totalCounter;

            _currentValues._expect = 0;
            // The mean is taken from bin values, so clamped samples count as the edge value and
            // not their real value.
            for (int i = _outMin; i <= _outMax; ++i)
            {
                _currentValues._expect += (double)i * (double)_counters[i - _outMin];
            }
            _currentValues._expect /= n;

            _currentValues._stddev = 0;
            _currentValues._jitter = 0;

            for (int i = _outMin; i <= _outMax; ++i)
            {
                // Population standard deviation and mean absolute deviation. For the values 2 and
                // 4: E = 3, S = sqrt((1 + 1) / 2) = 1 and J = (1 + 1) / 2 = 1.
                double delta = (i - _currentValues._expect);
                double count = _counters[i - _outMin];

                _currentValues._stddev += (delta * delta) * count;
                _currentValues._jitter += Math.Abs(delta) * count;
            }

            _currentValues._stddev = Math.Sqrt(_currentValues._stddev / n);
            _currentValues._jitter /= n;

            _prevValues = _currentValues;
        }

        public void PrintReset()
        {
            // Prints before clearing, so each report covers exactly the time since the previous
            // reset.
            Print();
            _Clear();
        }

        public void Print()
        {
            if (!EnablePrint) return;
            // A period with no recorded values and no general counters writes nothing. Registered
            // counters force a line even when no values were recorded.
            if (_currentValues._totalCounter == 0 && _generalCounters.Count == 0) return;

            _sb.Clear();
            _sb.AppendFormat("STATISTICS: {0}:", _title);

            if (_generalCounters.Count > 0)
            {
                _sb.Append(" GENERAL:");
                foreach (var gc in _generalCounters)
                {
                    _sb.AppendFormat(" {0}={1},", gc.Key, gc.Value.Value);
                }             
            }

            if (_currentValues._totalCounter > 0)
            {
                CalculateStatistics();

                _sb.AppendFormat(" Summary: N={0}, E={1:F3}", _currentValues._totalCounter, _currentValues._expect);

                // Jitter and standard deviation appear only in WithDelayArgument mode.
                if (_mode == HistogramMode.WithDelayArgument)
                    _sb.AppendFormat(", J={0:F3}, S={1:F3}", _currentValues._jitter, _currentValues._stddev);

                // Min and Max are unclamped extremes, while E, J and S come from clamped bins, so
                // Max can exceed the largest bin label.
                _sb.AppendFormat(", Min={0}, Max={1}({2:dd/MM/yyyy HH:mm:ss.fff}), Unit=1/{3}", _currentValues._min, _currentValues._max, _currentValues._maxValTimeStamp, _currentValues._unit);

                PrintHistogram();                
            }

            _debugLogStream.Write(LogLevelEnum.Info, _sb.ToString(), _stream);
        }

        private void PrintHistogram()
        {
            if (!_enablePrintHistogram)
                return;

            _sb.Append(" Histogram: ");

            for (int i = _outMin; i <= _outMax; ++i)
            {
                UInt64 cnt = _counters[i - _outMin];

                if (cnt != 0)
                {
                    // Each non-empty bin is shown as its share in percent: 3 of 4 samples gives
                    // 75.00.
                    double d = ((double)cnt / _currentValues._totalCounter) * 100;

                    // The edge bins are labelled least and greatest because they also hold the
                    // clamped out-of-range values.
                    if (i == _outMin)
                        _sb.AppendFormat(" least:{0:F2}", d);
                    else if (i == _outMax)
                        _sb.AppendFormat(" greatest:{0:F2}", d);
                    else
                        _sb.AppendFormat(" [{0}]:{1:F2}", i, d);
                }
            }
        }

        /// <summary>
        /// A reference type, so an entry is updated in place without writing back to the
        /// dictionary, even while the dictionary is being enumerated.
        /// </summary>
        private class Generalcounter
        {
            public int Value;
        }
    }
}
