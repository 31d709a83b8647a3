/*
 * Exception whose message is the resource text formatted with the element's name and DbId.
 */
using System;
using Solrovan;

namespace FZ77
{
	public class ElementStreamIsEmptyException : Exception
	{

		public ElementStreamIsEmptyException()
		{
		}

		public ElementStreamIsEmptyException(IMediaElem element) :
			base(String.Format(Properties.Resources.ElementStreamIsEmptyExceptionMessage, element.Name, element.DbId))
		{
		}
	}
}
