/*
 * Exposes the shortcut list and a lookup of one shortcut by name.
 */
using System.Collections.Generic;

namespace Solrovan.ManCamSystem.Objects
{
	public interface IDefaultShortcut
	{
		List<MCSShortcut> Shortcuts { get; }
		MCSShortcut Get( string shurtCutName );
	}
}
