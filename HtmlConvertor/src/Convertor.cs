/*
 * Converts an HTML fragment to mostly plain text: each top-level table becomes space-padded
 * columns inside a pre block, and each other top-level node adds its inner text, joined by br
 * tags. ConvertHtmlToTxt walks the parsed top-level nodes and calls GetMaxTextLength for each cell
 * so that columns line up. When parsing yields no nodes, or any step throws, the input builder
 * itself is returned.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using HtmlAgilityPack;
namespace HtmlConvertor
{
    public class Convertor
    {
        public StringBuilder ConvertHtmlToTxt(StringBuilder decodingHtml)
        {
            try
            {
                HtmlDocument htmlDoc = new HtmlDocument();
                // The input is entity-decoded before parsing, so encoded markup such as
                // &lt;table&gt; is parsed as real elements and not kept as text.
                htmlDoc.LoadHtml(WebUtility.HtmlDecode(decodingHtml.ToString()));
                HtmlNode htmlNode = htmlDoc.DocumentNode;
                if (htmlNode.ChildNodes.Count == 0)
                    return decodingHtml;
                string Html = "";
                foreach (HtmlNode node in htmlNode.ChildNodes)
                {
                    if (node.Name.ToLower() == "table")
                    {
                        Html += "<pre>";
                        // Each child node of the table counts as a row and each of its children as
                        // a cell, whether or not it is an element.
                        foreach (HtmlNode child in node.ChildNodes)
                        {
                            for(int i =0;i< child.ChildNodes.Count; i++)
                            {
                                HtmlNode innerChild = child.ChildNodes[i];
                                int maxTextLength = GetMaxTextLength(node, i);
                                string text = innerChild.InnerText;
                                if (!string.IsNullOrEmpty(text))
                                {
                                    // Example: if the column's widest cell has 5 characters, "ab"
                                    // gets 3 spaces to reach 5, plus the 2-space gap, for 7
                                    // characters.
                                    if (text.Length < maxTextLength)
                                        text += new string(' ', (maxTextLength - text.Length));
                                    text += new string(' ', 2);
                                    Html += text;
                                }        
                            }   
                            Html += Environment.NewLine;
                        }
                        Html += "</pre>";
                    }
                    else if (!string.IsNullOrEmpty(node.InnerText))
                    {
                        // A br is added only when earlier output exists, so the result never
                        // starts with one; output from a table also counts.
                        if (!string.IsNullOrEmpty(Html))
                        {
                            Html += "<br />";
                        }
                        Html += node.InnerText;
                    }
                }

                return new StringBuilder(Html);
            }
            catch (Exception e) { }
            return decodingHtml;
        }

        /// <summary>
        /// Returns the length of the longest InnerText at index columnNum across all rows; rows
        /// with too few children are skipped, and the result is 0 if none has that index.
        /// </summary>
        private int GetMaxTextLength(HtmlNode node,int columnNum)
        {
            int maxLength = 0;
            foreach (HtmlNode child in node.ChildNodes)
            {
                if(child.ChildNodes.Count>columnNum)
                {
                    HtmlNode innerChild = child.ChildNodes[columnNum];
                    maxLength = Math.Max(maxLength, innerChild.InnerText.Length);
                }
            }
            return maxLength;
        }
    }
}
