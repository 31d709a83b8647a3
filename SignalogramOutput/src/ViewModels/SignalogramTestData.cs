/*
 * Test data for a signalogram: Calc synchronously fills a buffer with constant values and reports
 * every pixel as filled, while Cancel, Dispose and Duration do nothing.
 */
using TORBEVIA.Media;
using System;
using System.Threading.Tasks;

namespace SignalogramOutput.ViewModels
{
    internal class SignalogramTestData : ISignalogramData, IDisposable
    {
        private int numPixel;
        private int channels;

        public event EventHandler Updated;

        public SignalogramTestData(int numPixel, int channels)
        {
            this.numPixel = numPixel;
            this.channels = channels;
        }

        public float[] Data { get; protected set; }

        public long FilledPixels { get; protected set; }

        private void OnDataUpdated()
        {
            if ( Updated != null )
                Updated(this, EventArgs.Empty);
        }

        public void Cancel()
        {
        }

        /// <summary>
        /// The buffer holds two interleaved floats per pixel whatever channel count the constructor
        /// received; for numPixel 3 it is six values, each 0.5.
        /// </summary>
        public Task Calc()
        {
            int numChannels = 2;
            Data = new float[numPixel * numChannels];

            for ( int j = 0; j < numPixel; j++ )
                for ( int i = 0; i < numChannels; i++ ) {
                    Data[ j * numChannels ] = 0.5f;
                    Data[ j * numChannels + 1 ] = 0.5f;
                }
            FilledPixels = numPixel;
            // Returns an already completed task, so awaiting callers continue at once.
            return Task.FromResult(0);
        }


        public MediaTime Duration {
            get {
                return default(MediaTime);
            }
        }

        public void Dispose()
        {
        }
    }
}
