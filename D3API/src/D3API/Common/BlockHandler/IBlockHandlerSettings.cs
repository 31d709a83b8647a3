/*
 * Declares cloneable handler settings that record which handler kind they configure.
 */
using System;

namespace D3API.Common.BlockHandler
{
	public interface IBlockHandlerSettings : ICloneable
	{
		HandlerType HandlerType { get; set; }
	}
}
