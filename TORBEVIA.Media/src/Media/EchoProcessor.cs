/*
 * Wraps a native echo canceller loaded from Echo\EchoCanceller.dll through P/Invoke. The
 * constructor turns a space-separated parameter string into an argument array and creates the
 * native instance. Process passes three caller-owned buffer pointers to it, and Dispose deletes
 * it. Both take the same lock and check the disposed flag, so Process becomes a no-op once Dispose
 * has run and cannot overlap the deletion.
 */
using System;
using System.Runtime.InteropServices;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    public class EchoProcessor: IDisposable
    {
        /// <summary>
        /// Ready-made parameter strings for the constructor, each paired with a display name
        /// constant.
        /// </summary>
        public const string DefaultParams = "-wb -fpSin -fpRin -fpSout";
        public const string DefaultParamsName = "Default";

        public const string DefaultParamsMicLevel = "-wb -fpSin -fpRin -fpSout -miclvl1 -micspeed1 -miclimits0";
        public const string DefaultParamsMicLevelName = "Auto mic level";

        private readonly IntPtr _handle;
        private readonly int _index;
        private bool _disposed;

        private readonly object _sync = new object();

        public EchoProcessor(string prms = DefaultParams)
        {
            _handle = IntegritWrapper.CreateAECUWB(prms, ref _index);
        }

        /// <param name="Sin">входные (с микрофона) PCM411 данные</param>
        /// <param name="Rin">выходные (на колонки) PCM411. Не забудь перед этим запарить, что бы колонки работали!</param>
        /// <param name="Sout">выходные PCM411 данные</param>
        public void Process(IntPtr Sin, IntPtr Rin, IntPtr Sout)
        {
            using (new DbgLock(_sync))
            {
                if (_disposed)
                {
                    return;
                }
                // The value returned by the native call is discarded.
                IntegritWrapper.Proxy_AECUWBProcess(_handle, Sin, Rin, Sout);
            }
        }

        #region IDisposable
        public void Dispose()
        {
            using (new DbgLock(_sync))
            {
                if (_disposed)
                {
                    return;
                }

                // The handle is deleted at most once, because the flag is set under the same lock
                // right after.
                IntegritWrapper.DeleteAECUWB(_handle);

                _disposed = true;
            }

        }
        #endregion

        private static class IntegritWrapper
        {
            private const string PATH = "Echo\\EchoCanceller.dll";

            [DllImport(PATH, SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, EntryPoint = "Proxy_AECUWBProcess")]
            public static extern ulong Proxy_AECUWBProcess(IntPtr handle, IntPtr Sin, IntPtr Rin, IntPtr Sout);

            [DllImport(PATH, SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, EntryPoint = "CreateAECUWB")]
            private static extern IntPtr CreateAECUWB(Int32 argc, string[] argv);

            [DllImport(PATH, SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, EntryPoint = "DeleteAECUWB")]
            public static extern void DeleteAECUWB(IntPtr handle);

            /// <summary>
            /// Splits on single spaces in the manner of a C main's argc and argv, so "-wb -fpSin"
            /// becomes argc 2 with argv {"-wb", "-fpSin"}.
            /// </summary>
            public static IntPtr CreateAECUWB(string prms, ref int index)
            {
                var args = prms.Split(' ');

                return CreateAECUWB(args.Length, args);
            }

        }
    }
}
