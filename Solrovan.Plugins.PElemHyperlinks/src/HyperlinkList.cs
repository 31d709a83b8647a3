/*
 * A list of hyperlink strings whose ToString joins them with "; ", adding the separator only once
 * the builder already holds text.
 */
using System.Text;
using System.Collections.Generic;
using Solrovan;

namespace Solrovan.Plugins.PElemHyperlinks
{
  public class HyperlinkList : List<string>
  {

    public override string ToString()
    {
      StringBuilder s = new StringBuilder();

      foreach (string url in this)
      {

        if (s.Length > 0)
        {
          s.Append("; ");
        }
        s.Append(url);
      }

      return s.ToString();
    }
  }
}
