/*
 * Copy progress callback that takes total and done counts, elapsed milliseconds, source and
 * destination names, and user data, and returns a bool.
 */
using System;

namespace Solrovan.Sys
{
    public delegate Boolean CopyDelegate(long total, long done, int milisec, string src_name, string dst_name, IntPtr userdata);
}
