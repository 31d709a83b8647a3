namespace Solrovan.ManCamSystem.Objects
{
	/// <summary>
	/// тип рекламного блока
	/// </summary>
	public enum BlockMediaType
	{
		/// <summary>
		/// Each value is a separate bit, so values can be combined. For example, COMMERCIALS | NEWS
		/// is 3. BLOCK is bit 30.
		/// </summary>
		UNDEFINED   = 0,
		COMMERCIALS = 1,
        NEWS        = 2,
        PROGRAM     = 4,
		MUSIC       = 16,
		BLOCK       = 1073741824
	}
}
