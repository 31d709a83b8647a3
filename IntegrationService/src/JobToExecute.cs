/*
 * Holds a job object with the time it should next run and whether it repeats at a fixed interval.
 */
using System;

namespace IntegrationService
{
    class JobToExecute
    {
        public object Job
        {
            get;
            private set;
        }
        public bool Repeated
        {
            get;
            private set;
        }
        public DateTime NextExecution
        {
            get;
            private set;
        }
        public TimeSpan Interval
        {
            get;
            private set;
        }

        public JobToExecute(object job, bool repeated, TimeSpan interval, bool start_now)
        {
            Job = job;
            Repeated = repeated;
            Interval = interval;

            if (start_now)
            {
                // Even an immediate start is due one second after construction.
                NextExecution = DateTime.Now.AddSeconds(1);
            }
            else
                UpdateExecutionTime();
        }

        public void UpdateExecutionTime()
        {
            // Repeated jobs are due Interval after the current time, not after the previous due
            // time. For example, a five-minute job updated at 10:00:03 is next due at 10:05:03.
            // One-off jobs get DateTime.MinValue.
            if (Repeated)
                NextExecution = DateTime.Now + Interval;
            else
                NextExecution = DateTime.MinValue;
        }
    }
    
}
