namespace MediaPlanner.Forms
{
	using System;
	using System.Resources;
	using System.Windows.Forms;

	public partial class OptionsForm : Form
	{
		/// <summary>Reads the name template counter that the counter dialog edits.</summary>
		private ParseValue<int> counterParser;

		/// <summary>
		/// Succeeds only for text fitting Int32; null, empty or overflowing text returns false with
		/// value 0.
		/// </summary>
		private static bool TryParseCounter(string text_value, out int value)
		{
			return Int32.TryParse(text_value, out value);
		}
	}
}
