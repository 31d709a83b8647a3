/*
 * Defines a two-value choice, Direct or Recoursive, with no behaviour of its own.
 */
using System.DirectoryServices;

using System.DirectoryServices.AccountManagement;

using TORBEVIA.Core;

using NetHelpers;


namespace D23Common.ActiveDirectory
{
	public enum FindInGroupsMethod
	{
		Direct,

		Recoursive
	}

}
