/*
 * Shows messages in a read-only, top-most window: Fill appends each string followed by a blank
 * line, and Clear empties the window.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Solrovan.ManCamSystem.CaptionManager
{
    public partial class ConsoleMessages : Form
    {
        public ConsoleMessages()
        {
            InitializeComponent();
        }

        public void Fill(List<string> items)
        {
            string val = string.Empty;
            foreach (string str in items)
                val += str+"\r\n\r\n";

            MessagesTextBox.Text +=val;
        }

        public void Clear()
        {
            MessagesTextBox.Text = "";
        }
    }
}
