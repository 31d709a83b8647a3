/*
 * Turns the application's base directory into an absolute local path by passing it through
 * Uri.LocalPath and then Path.GetFullPath.
 */
using System;
using System.IO;

namespace D23Common
{
    public sealed class PathUtils
    {
        public static string GetStartFolder()
        {
            return NormalizePath(AppDomain.CurrentDomain.BaseDirectory);
        }
        public static string NormalizePath(string path)
        {
            return Path.GetFullPath(new Uri(path).LocalPath);
        }
    }
}
