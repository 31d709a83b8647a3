/*
 * Defines a callback that checks a name and returns a message through an out parameter.
 */
using System.Windows.Forms;

namespace D3API.Common.Forms {
    public delegate bool ValidableNameHandler(string name, out string message);
}
