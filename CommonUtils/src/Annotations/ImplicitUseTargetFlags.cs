/*
 * Bit flags for what implicit use covers; WithMembers sets both bits, value 3.
 */
using System;

namespace CommonUtils.Annotations
{
	[Flags]
	public enum ImplicitUseTargetFlags
	{
		Default = Itself,
		Itself = 1,
		Members = 2,
		WithMembers = Itself | Members
	}
}
