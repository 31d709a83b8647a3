/*
 * Appends timestamped lines to a text file in the log directory, with one file per calendar day,
 * and swallows every exception so that logging can never fail its caller.
 */
using System;
using System.IO;

namespace MediaPlanner.Utilities
{
  public class LogWriter
  {
    private LogbookAction LogAction;
    private string LogPath;

    public LogWriter(LogbookAction action, string logPath)
    {
      this.LogAction = action;
      this.LogPath = logPath;
    }

    public void WriteLog(string log)
    {
      try
      {
        if (!Directory.Exists(LogPath)) Directory.CreateDirectory(LogPath);
        // The date is formatted as year.month.day, so all calls on the same day share one file.
        string fileName = String.Format("MediaPlanner_{0}.txt", DateTime.Now.ToString("yyyy.MM.dd"));
        fileName = fileName.Replace('/', '.');
        // Passing true opens the file in append mode, which keeps earlier entries.
        StreamWriter sw = new StreamWriter(String.Format("{0}\\{1}", LogPath, fileName), true);
        sw.WriteLine(String.Format("{0} {1}", DateTime.Now.ToLongTimeString(), log));
        sw.Close();
      }
      catch (System.Exception)
      {
        // doing nothing
      }
    }
  }
}
