namespace Solrovan.ManCamSystem.Objects
{
	/// <summary>
	/// детекторы
	/// </summary>
	public enum DetectorType
	{
		/// <summary>
		/// Source type of a detector.
		/// </summary>
		Microphone = 0,
		Player = 1
	}
}
