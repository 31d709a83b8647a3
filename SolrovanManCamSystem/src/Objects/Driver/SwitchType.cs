namespace Solrovan.ManCamSystem.Objects.Driver
{
	public enum SwitchType
	{
		/// <summary>
		/// Chooses the switcher output: Program or Preview.
		/// </summary>
		Program = 0,	//выдаем в Program
		Preview = 1		//выдаем в Preview
	}
}
