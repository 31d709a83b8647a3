using System;
using System.Text;
using HtmlConvertor;
using Xunit;

namespace Libraries.Tests
{
    public class HtmlConvertorTests
    {
        [Fact]
        public void TurnsHtmlIntoItsText()
        {
            var text = new Convertor().ConvertHtmlToTxt(new StringBuilder("<p>Morning <b>news</b></p><p>Weather</p>"));

            Assert.Equal("Morning news<br />Weather", text.ToString());
        }

        [Fact]
        public void EncodedMarkupIsDecodedBeforeParsing()
        {
            var text = new Convertor().ConvertHtmlToTxt(new StringBuilder("&lt;p&gt;News&lt;/p&gt;&lt;p&gt;Sport&lt;/p&gt;"));

            Assert.Equal("News<br />Sport", text.ToString());
        }

        [Fact]
        public void Tables_BecomePreBlocksWithPaddedColumns()
        {
            var html = "<table><tr><td>ab</td><td>x</td></tr><tr><td>abcde</td><td>yz</td></tr></table>";

            var text = new Convertor().ConvertHtmlToTxt(new StringBuilder(html)).ToString();

            var nl = Environment.NewLine;
            Assert.Equal("<pre>ab     x   " + nl + "abcde  yz  " + nl + "</pre>", text);
        }
    }
}
