/*
 * Starts a process through the Win32 CreateProcess call instead of Process.Start, so the caller
 * can choose whether the child inherits handles. It then wraps the new process in a Process object
 * looked up by its ID. From the ProcessStartInfo it reads only FileName, Arguments,
 * WorkingDirectory, CreateNoWindow and WindowStyle.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace NetHelpers
{
    public static class ProcessHelper
    {
        [DllImport("Kernel32")]
        static extern bool CloseHandle(IntPtr handle);

        [DllImport("kernel32.dll")]
        static extern bool CreateProcess(
            string lpApplicationName,
           string lpCommandLine,
           IntPtr lpProcessAttributes,
           IntPtr lpThreadAttributes,
           bool bInheritHandles,
           uint dwCreationFlags,
           IntPtr lpEnvironment,
           string lpCurrentDirectory,
           ref STARTUPINFO lpStartupInfo,
           out PROCESS_INFORMATION lpProcessInformation);

        public static Process Start(ProcessStartInfo info, bool inherit_handles = false)
        {
            STARTUPINFO sInfo = new STARTUPINFO
            {
                cb = (uint)Marshal.SizeOf(typeof(STARTUPINFO))
            };

            // This flag makes the child honour wShowWindow. That value starts at 0, so the window
            // stays hidden when CreateNoWindow is set or no case matches.
            sInfo.dwFlags = 1; // STARTF_USESHOWWINDOW
            sInfo.wShowWindow = 0;

            if (!info.CreateNoWindow)
                switch (info.WindowStyle)
                {
                    case ProcessWindowStyle.Hidden:
                        sInfo.wShowWindow = 0;
                        break;
                    case ProcessWindowStyle.Maximized:
                        sInfo.wShowWindow = 3;
                        break;
                    case ProcessWindowStyle.Minimized:
                        sInfo.wShowWindow = 2;
                        break;
                    case ProcessWindowStyle.Normal:
                        sInfo.wShowWindow = 5;
                        break;
                }

            PROCESS_INFORMATION pi;

            // The file name is quoted so a path with spaces stays one token. For example, C:\My
            // Apps\a.exe with arguments -v gives "C:\My Apps\a.exe" -v.
            var command_line = '"' + info.FileName + '"';

            if (!string.IsNullOrEmpty(info.Arguments))
                command_line = command_line + " " + info.Arguments;


            // A null environment makes the child use this process's environment, and a null
            // WorkingDirectory makes it start in this process's current directory.
            if (!CreateProcess(info.FileName, command_line, IntPtr.Zero, IntPtr.Zero, inherit_handles, 0, IntPtr.Zero, info.WorkingDirectory, ref sInfo, out pi))
            {
                throw new System.ComponentModel.Win32Exception("Can not start process: " + info.FileName);
            }

            // The ID is resolved before the thread and process handles are closed. The returned
            // Process does not use those handles, so both are released here.
            var proc = Process.GetProcessById((int)pi.dwProcessId);

            if (pi.hThread != IntPtr.Zero)
                CloseHandle(pi.hThread);

            if (pi.hProcess != IntPtr.Zero)
                CloseHandle(pi.hProcess);

            return proc;
        }
    }
}
