/*
 * Wraps a table of four callbacks read from an unmanaged pointer: a permission check, a trailer
 * list request, a playback request and a logger. Create copies the native struct into a managed
 * CallbackTable, turning its function pointers into delegates. Each public method calls its
 * delegate only when it is set and otherwise returns a default: false, an empty array, or nothing.
 * Dispose clears all four delegates so later calls fall back to those defaults, and Empty is one
 * shared instance with no delegates at all.
 */
namespace MediaPlanner
{
    using System;
    using System.Runtime.InteropServices;

    public class SolrovanCallbackTable : IDisposable
    {

        private readonly CallbackTable callbackTable;

        private SolrovanCallbackTable()
        {
            this.callbackTable = new CallbackTable();
        }

        private SolrovanCallbackTable(CallbackTable callbackTable)
        {
            this.callbackTable = callbackTable;
        }

        public static SolrovanCallbackTable Empty { get { return empty; } }

        public static SolrovanCallbackTable Create(IntPtr callbackTablePtr)
        {
            // Marshal.PtrToStructure builds a new managed object from the native memory, so the
            // field order and packing of CallbackTable must match the native table exactly.
            var table = (CallbackTable)Marshal.PtrToStructure(callbackTablePtr, typeof(CallbackTable));
            return new SolrovanCallbackTable(table ?? new CallbackTable());
        }

        public bool RequestPermission(int opCode)
        {
            if (callbackTable.PermissionRequester == null)
            {
                return false;
            }
            return callbackTable.PermissionRequester(opCode);
        }

        public long[] RequestTrailers()
        {
            if (callbackTable.TrailerRequester == null)
            {
                return new long[0];
            }
            long[] trailers;
            // The callee fills a SAFEARRAY of 64-bit integers, which is marshalled back as a long
            // array.
            callbackTable.TrailerRequester(out trailers);
            return trailers;
        }

        public void RequestPlayback(int trailerId)
        {
            if (callbackTable.PlaybackRequester != null)
            {
                // The int id widens to the delegate's long parameter.
                callbackTable.PlaybackRequester(trailerId);
            }
        }

        public void Log(int importance, string message)
        {
            if (callbackTable.Logger != null)
            {
                callbackTable.Logger(importance, message);
            }
        }

        public void Dispose()
        {
            callbackTable.PermissionRequester = null;
            callbackTable.TrailerRequester = null;
            callbackTable.PlaybackRequester = null;
            callbackTable.Logger = null;
        }

        /// <summary>
        /// Sequential layout with Pack = 1 maps the four fields in this order onto consecutive
        /// function pointers; reordering them would bind the wrong callback.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private class CallbackTable
        {

            public PermissionRequester PermissionRequester;

            public TrailersRequester TrailerRequester;

            public TrailerPlaybackRequest PlaybackRequester;

            public MessageLogger Logger;

        }

        private delegate void MessageLogger(int importance, string message);

        private delegate bool PermissionRequester(int opCode);

        private delegate void TrailerPlaybackRequest(long trailerId);

        private delegate void TrailersRequester([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I8)] out long[] trailers);

        /// <summary>
        /// Created with a fresh table whose delegates are all null; Empty returns this same object
        /// every time.
        /// </summary>
        private static readonly SolrovanCallbackTable empty = new SolrovanCallbackTable();

    }
}
