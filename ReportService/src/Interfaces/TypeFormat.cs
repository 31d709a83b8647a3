/*
 * Enumerates two formats; by default numbering, String is 0 and Number is 1.
 */
using System;

namespace ReportService.Interfaces
{
	public enum TypeFormat
	{
		String,
		Number,

  }
}
