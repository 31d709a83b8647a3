/*
 * Reads the loudness control options for CalculationOperation from a value container. Zone sizes,
 * the range, and the mail texts and addresses are read on first access and cached. The enable
 * flags and the optional min/max limits are read once in the constructor. Each email getter
 * depends on its flag, so the address of a disabled notification is never read and comes back
 * empty.
 */
using D3API.Common.ValueContainer;
using Solrovan;
using Solrovan.Sys;

namespace LoudnessComponent.TaskScheduler
{
    class LoudnessSettings
    {
        readonly IValueContainer _loudnessControlSettings;

        /// <summary>
        /// 0 means not loaded yet, so a stored value of 0 is read from the container again on every
        /// access. CalculateLoudness uses the default 300 as seconds, which gives five-minute
        /// zones.
        /// </summary>
        int _zoneSizeBefore;
        public int ZoneSizeBefore
        {
            get
            {
                if (_zoneSizeBefore == 0)
                {
                    _zoneSizeBefore = VCLoader.Load(_loudnessControlSettings, "ZoneSizeBeforeCommercial", 300);
                }
                return _zoneSizeBefore;
            }
        }

        int _zoneSizeAfter;
        public int ZoneSizeAfter
        {
            get
            {
                if (_zoneSizeAfter == 0)
                {
                    _zoneSizeAfter = VCLoader.Load(_loudnessControlSettings, "ZoneSizeAfterCommercial", 300);
                }
                return _zoneSizeAfter;
            }
        }

        /// <summary>
        /// Largest allowed difference between the block and each surrounding zone, with a default
        /// of 1.5. As with the zone sizes, a value of 0 is treated as not loaded.
        /// </summary>
        double _maxLoudnessRange;
        public double MaxLoudnessRange
        {
            get
            {
                if (_maxLoudnessRange == 0)
                {
                    _maxLoudnessRange = VCLoader.Load(_loudnessControlSettings, "MaxLoudnessRange", 1.5);
                }
                return _maxLoudnessRange;
            }
        }

        /// <summary>
        /// Null when MaxLoudnessValueEnable is false, which makes CheckLoudness skip the upper
        /// limit.
        /// </summary>
        public double? MaxLoudnessValue { get; private set; }

        /// <summary>
        /// Null when MinLoudnessValueEnable is false, which makes CheckLoudness skip the lower
        /// limit.
        /// </summary>
        public double? MinLoudnessValue { get; private set; }

        public bool SuccessMeasuring { get; private set; }

        public bool ViolationsMeasuring { get; private set; }

        public bool FailsMeasuring { get; private set; }

        /// <summary>
        /// null means not loaded yet. The first read result is cached unless the loader returns
        /// null.
        /// </summary>
        string _mailBody;
        public string MailBody
        {
            get
            {
                if (_mailBody == null)
                {
                    _mailBody = VCLoader.Load(_loudnessControlSettings, "MailBody", string.Empty);
                }
                return _mailBody;
            }
        }

        string _mailSubject;
        public string MailSubject
        {
            get
            {
                if (_mailSubject == null)
                {
                    _mailSubject = VCLoader.Load(_loudnessControlSettings, "MailSubject", string.Empty);
                }
                return _mailSubject;
            }
        }

        string _successMeasuringEmail;
        public string SuccessMeasuringEmail
        {
            get
            {
                // When SuccessMeasuring is false, the cache is set to empty without reading the
                // container. The flag is set in the constructor, so this does not depend on the
                // order of reads.
                if (_successMeasuringEmail == null)
                {
                    if (SuccessMeasuring)
                    {
                        _successMeasuringEmail = VCLoader.Load(_loudnessControlSettings, "SuccessMeasuringEmail", string.Empty);
                    }
                    else
                    {
                        _successMeasuringEmail = string.Empty;
                    }
                }
                return _successMeasuringEmail;
            }
        }

        string _violationsEmail;
        public string ViolationsEmail
        {
            get
            {
                if (_violationsEmail == null)
                {
                    if (ViolationsMeasuring)
                    {
                        _violationsEmail = VCLoader.Load(_loudnessControlSettings, "ViolationsEmail", string.Empty);
                    }
                    else
                    {
                        _violationsEmail = string.Empty;
                    }
                }
                return _violationsEmail;
            }
        }

        string _failMeasuringEmail;
        public string FailMeasuringEmail
        {
            get
            {
                if (_failMeasuringEmail == null)
                {
                    if (FailsMeasuring)
                    {
                        _failMeasuringEmail = VCLoader.Load(_loudnessControlSettings, "FailMeasuringEmail", string.Empty);
                    }
                    else
                    {
                        _failMeasuringEmail = string.Empty;
                    }
                }
                return _failMeasuringEmail;
            }
        }

        /// <summary>
        /// Reads the flags and the optional limits eagerly. Each limit is read only when its enable
        /// flag is true; otherwise it stays null.
        /// </summary>
        public LoudnessSettings(IValueContainer loudness_control_settings)
        {
            _loudnessControlSettings = loudness_control_settings;

            bool is_max_loudness_enabled = VCLoader.Load(loudness_control_settings, "MaxLoudnessValueEnable", false);
            if (is_max_loudness_enabled)
            {
                // Uses a floating-point default, so the limit is loaded through the double overload of
                // VCLoader.Load.
                MaxLoudnessValue = VCLoader.Load(loudness_control_settings, "MaxLoudnessValue", 0.0);
            }

            bool is_min_loudness_enabled = VCLoader.Load(loudness_control_settings, "MinLoudnessValueEnable", false);
            if (is_min_loudness_enabled)
            {
                MinLoudnessValue = VCLoader.Load(loudness_control_settings, "MinLoudnessValue", 0.0);
            }
            SuccessMeasuring = VCLoader.Load(loudness_control_settings, "SuccessMeasuring", false);
            ViolationsMeasuring = VCLoader.Load(loudness_control_settings, "Violations", false);
            FailsMeasuring = VCLoader.Load(loudness_control_settings, "FailsMeasuring", false);
        }
    }
}
