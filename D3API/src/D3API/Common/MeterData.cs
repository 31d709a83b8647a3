/*
 * Models a level meter whose readings are in dB relative to full scale. Each MeterChannel keeps a
 * bar and a peak value that jump up to a louder input at once. After a hold time the peak falls
 * back at a set rate in dB per second, while the bar falls at its own rate whenever the input
 * drops. MeterData holds a left and a right channel and forwards settings and samples to both.
 * MeterDataSettings supplies the hold time in whole seconds, which is converted to ticks.
 */
using System;
using Solrovan;

namespace D3API.Common
{
    //----------------------------------------------------
    // MeterChannel:
    public class MeterChannel
    {
        public MeterChannel()
        {
            // Field initializers have already run, so this passes the defaults (3 s hold, 15 and
            // 25 dB/s falls, 150 dB floor) through SetParams so that its clamping applies.
            SetParams(PeakHoldTime, PeakFallDbSec, BarFallDbSec, LowestDbfs);
        }

        public void SetParams(long peak_hold_time, float peak_fall_db_sec, float bar_fall_db_sec, float lowes_dbfs)
        {
            PeakHoldTime = peak_hold_time;
            PeakFallDbSec = peak_fall_db_sec;
            BarFallDbSec = bar_fall_db_sec;
            LowestDbfs = lowes_dbfs;

            // Fall rates below 6 dB/s are raised to 6, so a zero or negative rate can never freeze
            // the meter.
            if (PeakFallDbSec < DefaultFallDbSec)
                PeakFallDbSec = DefaultFallDbSec;

            if (BarFallDbSec < DefaultFallDbSec)
                BarFallDbSec = DefaultFallDbSec;
        }

        public void SetParams(MeterDataSettings settings)
        {
            if (settings == null)
            {
                throw new FentetorAssException("MeterDataSettings could not be null");
            }

            // 10,000,000 ticks make one second, so a hold time of 3 gives 30,000,000 ticks. The
            // settings carry no floor, so the current LowestDbfs is kept.
            SetParams(
                (long)(settings.PeakHoldTime * 10000000),
                settings.PeakFallDbSec,
                settings.BarFallDbSec,
                LowestDbfs
            );
        }


        /// <summary>
        /// Starts at 0, so on the first NewPeak the elapsed time is far above 3 s and the meter
        /// snaps to the input.
        /// </summary>
        long PrevTicks;
        long PeakHoldTime = 3 * TimeSpan.TicksPerSecond;
        float PeakFallDbSec = 15F;
        float BarFallDbSec = 25F;
        /// <summary>
        /// A positive magnitude; input is clamped at its negative, so the floor is -150 dBFS.
        /// </summary>
        float LowestDbfs = 150F;

        public float Bar = 0; // показ барграфа (дБ FS)
        public float Peak = 0; // показ пика (дБ FS)
        long PeakTime = 0; // время появления пика

        float DefaultFallDbSec = 6F;

        public void NewPeak(float chan) // новые значения сигнала в абсолютных дБ по полной шкале 
        {
            if (chan < -LowestDbfs)
                chan = -LowestDbfs;

            DateTime now = DateTime.Now;
            long ticks_now = now.Ticks; // текущее время

            long elapsed_ticks = (DateTime.Now.Ticks - PrevTicks); // истекшее время
            PrevTicks = ticks_now;

            float BarDynamicFallStep = 0, PeakDynamicFallStep = 0;

            if (elapsed_ticks > 0)
            {
                // calc dynamic steps
                BarDynamicFallStep = (BarFallDbSec / (TimeSpan.TicksPerSecond / (float)elapsed_ticks));
                // The step equals the rate times the elapsed seconds. At 25 dB/s with 40 ms
                // elapsed (400,000 ticks), the step is 25 / (10,000,000 / 400,000) = 1 dB.
                PeakDynamicFallStep = (PeakFallDbSec / (TimeSpan.TicksPerSecond / (float)elapsed_ticks));
            }

            // если прошло много времени (от стояния в трейсе), то обрезаем бары

            if (elapsed_ticks > TimeSpan.TicksPerSecond * 3)
            {
                // After a gap of more than 3 s, bar and peak both jump straight to the input
                // instead of falling gradually.
                Bar = chan;
                Peak = Bar;
                PeakTime = ticks_now;
                return;
            }

            // если новый пик, или вышел срок задержки
            if (Peak <= chan)
            {
                Peak = chan;
                PeakTime = ticks_now;
            }
            else if ((ticks_now - PeakTime) > PeakHoldTime)
            {
                // Once the hold time has passed, the peak drops by at most one step but not below
                // the input. For example, peak -10, step 0.6 and input -20 give a peak of -10.6.
                float min_peak = Peak - PeakDynamicFallStep;

                Peak = ((chan < min_peak) ? min_peak : chan);
            }

            if (Bar <= chan)
            {
                Bar = chan;
                return;
            }

            // Same rule for the bar, with no hold time. For example, bar -10, step 1 and input -12
            // give a bar of -11.
            float min_bar = Bar - BarDynamicFallStep;
            Bar = (chan < min_bar) ? min_bar : chan;
        }
    }

    //////////////////////////////////////////////

    // MeterData:
    public class MeterData
    {
        public MeterData()
        {
        }

        /// <summary>
        /// Both channels exist from construction. The setters can replace them, and SetParams and
        /// NewPeaks act on whichever instances are held at the time.
        /// </summary>
        MeterChannel leftChannel = new MeterChannel();
        public MeterChannel LeftChannel
        {
            get { return leftChannel; }
            set { leftChannel = value; }
        }

        MeterChannel rightChannel = new MeterChannel();
        public MeterChannel RightChannel
        {
            get { return rightChannel; }
            set { rightChannel = value; }
        }

        public void SetParams(long peak_hold_time, float peak_fall_db_sec, float bar_fall_db_sec, float lowes_dbfs)
        {
            leftChannel.SetParams(peak_hold_time, peak_fall_db_sec, bar_fall_db_sec, lowes_dbfs);
            rightChannel.SetParams(peak_hold_time, peak_fall_db_sec, bar_fall_db_sec, lowes_dbfs);
        }

        public void SetParams(MeterDataSettings settings)
        {
            if (settings == null)
            {
                throw new FentetorAssException("MeterDataSettings could not be null");
            }

            leftChannel.SetParams(settings);
            rightChannel.SetParams(settings);
        }

        public void NewPeaks(float l, float r)
        {
            leftChannel.NewPeak(l);
            rightChannel.NewPeak(r);
        }
        
    }
}
