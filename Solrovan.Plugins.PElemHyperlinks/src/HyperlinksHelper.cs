/*
 * Reads the hyperlinks of a media element from its "CustomTypes" node. Each value there whose
 * content converts to the hyperlink type id names a stored entry, and that entry's text is loaded
 * through VCLoader. One method returns the entry at a position among hyperlink entries, and the
 * other collects every non-empty one.
 */
using System;
using Solrovan.Actions;
using Solrovan.ExtProperty;
using Solrovan;

namespace Solrovan.Plugins.PElemHyperlinks
{
	public static class HyperlinksHelper
	{
		enum CustomTypeId
		{
			DateTime = 254,
			Boolean = 255,
			Hyperlink = 256
		}

		public static string GetHyperlinksByIndex(IMediaElem elem, int index)
		{
			IValueContainer vc = elem.FindNode("CustomTypes");

			if (vc != null)
			{
				int count = 0;
				foreach (IValue value in vc.Values)
				{
					if (Convert.ToInt32(value.Value) == (int)CustomTypeId.Hyperlink)
					{
						// index counts only hyperlink-typed values, so index 1 is the second
						// hyperlink entry, whatever values of other types come between.
						if (count == index)
						{
							return D3API.Common.ValueContainer.VCLoader.Load(elem, value.Name, "");
						}
						count++;
					}
				}
			}
			return null;
		}

		public static HyperlinkList GetAllHyperlinks(IMediaElem elem)
		{
			HyperlinkList tmp_out_list = new HyperlinkList();

			IValueContainer vc = elem.FindNode("CustomTypes");

			if (vc != null)
			{
				foreach (IValue value in vc.Values)
				{
					if (Convert.ToInt32(value.Value) == (int)CustomTypeId.Hyperlink)
					{
						string s = D3API.Common.ValueContainer.VCLoader.Load(elem, value.Name, "");
						// Null or empty loads are dropped, so positions in this list can differ
						// from the indexes GetHyperlinksByIndex uses.
						if (!String.IsNullOrEmpty(s))
							tmp_out_list.Add(s);

					}
				}
			}


			return tmp_out_list;
		}
	}
}
