/*
 * Removes a source-specific number of leading header lines from an imported item's body, and is
 * registered as a preprocessor for both mail and file imports. Process picks the line count from
 * the source name, then edits a copy of the item. Items from unmatched sources come back as the
 * same object, unchanged.
 */
using Solrovan.DbImport;
using System;
using System.ComponentModel;

namespace Solrovan.Plugins
{
  [Browsable(false)]
  [Extender("DbImportPOP3Preprocessors")]
  [Extender("DbImportFilePreprocessors")]
  public class DbImportPreprocessor : IDbImportPreprocessor, IBasePlugin
  {
    private IPluginSite PluginSite;

    public void SetSite(IPluginSite site)
    {
      this.PluginSite = site;
    }

    public void Shutdown()
    {
      this.PluginSite = null;
    }

    public DbImportItem Process(DbImportItem src, string source_name)
    {
      int linesToSkip = 0;
      // Prefix checks ignore case, so "afp-x" skips 2 lines, while the COM_ names must equal the
      // whole name with matching case.
      if (source_name.StartsWith("DPA", StringComparison.CurrentCultureIgnoreCase))
        linesToSkip = 1;
      else if (source_name.StartsWith("Prensa-Latina", StringComparison.CurrentCultureIgnoreCase) || source_name.StartsWith("Prensa_Latina", StringComparison.CurrentCultureIgnoreCase))
        linesToSkip = 6;
      else if (source_name.StartsWith("IF_", StringComparison.CurrentCultureIgnoreCase) || source_name.StartsWith("IF-", StringComparison.CurrentCultureIgnoreCase))
        linesToSkip = 1;
      else if (source_name.StartsWith("Ria", StringComparison.CurrentCultureIgnoreCase))
        linesToSkip = 1;
      else if (source_name.StartsWith("AFP", StringComparison.CurrentCultureIgnoreCase) || source_name.CompareTo("COM_4") == 0 || source_name.CompareTo("COM_5") == 0)
        linesToSkip = 2;
      else if (source_name.CompareTo("COM_3") == 0)
        linesToSkip = 1;
      if (linesToSkip > 0)
      {
        DbImportItem dbImportItem = new DbImportItem(src);
        // An empty char array makes TrimStart remove leading white space, so leading blank lines
        // are not counted as skipped lines.
        dbImportItem.Body = dbImportItem.Body.TrimStart(new char[0]);
        for (int line = 0; line < linesToSkip; ++line)
        {
          int index = dbImportItem.Body.IndexOf('\n');
          // If the body has fewer newlines than lines to skip, the remaining text stays as it is.
          if (index >= 0)
            dbImportItem.Body = dbImportItem.Body.Remove(0, index + 1);
        }
        return dbImportItem;
      }
      return src;
    }
  }
}
