/*
 * Two helpers. CmdShell starts an external program and can wait for it, closing or killing it when
 * a timeout runs out. SettingsObject pairs a settings object with a state and a display title. The
 * title comes from, in order: an explicit title, a property named by TitlePropertyName and read by
 * reflection, or the object's ToString.
 */
using System;
using System.Diagnostics;
using System.IO;

using Solrovan;

namespace D3API.Common
{

  
	public class CmdShell
    {
		/// <summary>
		/// RUn some acctions that says to be a cmd
		/// </summary>
		/// <param name="execute">file to run</param>
		/// <param name="arguments">arguments for program</param>
		/// <param name="no_window">if true running program has no window</param>
		/// <param name="use_shell_execute">if true window will show cmd,.bat, etc iterface over it</param>
		/// <param name="wait_option">
		///		-1 - wait till it ends
		///		0 - dont wait
		///		N>0 - wait and close for N sec
		/// </param>
        public static void Run(string execute, string arguments, bool no_window,bool use_shell_execute, int wait_option)
		{
			// A null or empty name throws before any Process is created.
			if (string.IsNullOrEmpty(execute))
				throw new Exception("Execute commant or application name is null");

			Process process = new Process();
			// The finally block disposes the process on every path, including when Start throws.
			try
			{
				process.StartInfo = new System.Diagnostics.ProcessStartInfo(execute);
				process.StartInfo.Arguments = arguments;
				process.StartInfo.CreateNoWindow = no_window;
				process.StartInfo.UseShellExecute = use_shell_execute;
				process.Start();

				// With -1 the call waits with no limit. With 0, or any negative value other than
				// -1, it returns right after Start and leaves the process running.
				if (wait_option == -1)
				{
					process.WaitForExit();
				}
				// give a chance to Process exited in "wait-time" to kill him anyway

				if (wait_option > 0)
				if (!process.WaitForExit(wait_option * 1000))
				{
					// On timeout, the main window title is cut to a lowercase name with no folder
					// or extension. For example, "C:\Windows\cmd.exe" becomes "cmd". Only that
					// name gets a CloseMainWindow attempt before any kill.
					string process_name = System.IO.Path.GetFileNameWithoutExtension(process.MainWindowTitle).ToLower();
					bool is_closed = false;
					if (process_name == "cmd")
					{
						is_closed = process.CloseMainWindow();
					}
					if (!is_closed)
					{
						// Kill is used when the close was not tried or was refused. The
						// WaitForExit that follows blocks until termination completes, before the
						// finally block disposes the process.
						process.Kill();
						process.WaitForExit();
					}
				}
			}
			finally
			{
				process.Dispose();
			}
            
		}
	}

    public class SettingsObject : ISettingsObject
    {
        public object objSettings;
        public ITunable ParentObject;
        /// <summary>
        /// Chains to the title constructor with the parent's TunableSettings, then keeps the parent
        /// itself. A null parent fails on the TunableSettings access.
        /// </summary>
        public SettingsObject(string title, ITunable parentObjectWithDesc) : this(title, parentObjectWithDesc.TunableSettings, SettingsObjectStates.Present)
        {
            ParentObject = parentObjectWithDesc;
        }

        string objTitle = string.Empty;
        /// <summary>
        /// No explicit title is stored here, so Title falls through to the property named by
        /// prop_name.
        /// </summary>
        public SettingsObject(object settings,string prop_name, SettingsObjectStates state = SettingsObjectStates.Present)
        {
            TitlePropertyName = prop_name;
            objSettings = settings;
            State = state;
            
        }

        public SettingsObject(string title, object settings, SettingsObjectStates state = SettingsObjectStates.Present)
        {
            objTitle = title;
            objSettings = settings;
            State = state;
        }

        public string TitlePropertyName { get; set; }

        public SettingsObjectStates State {get;set;}
        
        public string Title
        {
            get
            {
                if (!string.IsNullOrEmpty(objTitle))
                    return objTitle;

                // The property is looked up on the runtime type of objSettings, so objSettings
                // must be non-null whenever no explicit title was given. An empty property name
                // skips reflection altogether.
                var pi = !string.IsNullOrEmpty(TitlePropertyName) ? objSettings.GetType().GetProperty(TitlePropertyName) : null;
                object res=null;
                
                try {
                    if (pi != null)
                        res = pi.GetValue(objSettings, null);
                } catch (Exception ex)
                {
                    // A failing getter is logged, and the title then falls back to ToString. A
                    // missing property or a null value falls back the same way.
                    FentetorException.AssertAndLog("Can't get property:" + TitlePropertyName, ex);
                }

                if (res == null)
                    return objSettings.ToString();
                return res.ToString();
            }
        }

        public object Settings
        {
            get { return objSettings; }
            set { objSettings = value; }
        }
    }

}
