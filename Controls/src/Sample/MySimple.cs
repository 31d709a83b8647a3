namespace Controls.Sample
{
	/// <summary>
	/// Simple class for testing listView model.
	/// </summary>
	public class MySimple
	{
		/// <summary>
		/// Used only as sample data for the list view model.
		/// </summary>
		public string Name { get; set; }
		public string Family { get; set; }
	}
}
