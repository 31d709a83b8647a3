namespace Solrovan.ManCamSystem.CmnForms
{
	public interface IEditStringItem
	{
		/// <summary>
		/// CheckStringText is the text to check against the list, and StringValue is the string
		/// being checked.
		/// </summary>
		string CheckStringText { get; set; }	//текст, который нужно проверить из списка
		string StringValue { get; set; }	//проверяемая строка, например: Прямая линия
	}
}
