/*
 * Error flags for failed WMI node creation, an interface that carries them, and the comparison
 * operators used by row conditions.
 */
using System;

namespace StateTree.WMISpace
{
	[Flags]
	public enum WmiErrorType
	{
		None = 0,
		CreateNodeFailed,
		CreateRootNodeFailed,
		CreateStaticNodeFailed
	}

	public interface IWmiError
	{
		bool Error { get; set; }

		WmiErrorType WmiErrorType { get; set; }
	}

	public enum Condition
	{
		Less,
		More,
		Equal
	}
}
