/*
 * Contract for building an IPropertyLayout from any given object.
 */
namespace Contracts.Settings
{
   	public interface IPropertyLayoutHelper { 
		IPropertyLayout TryBuildPropertyLayout (object obj); 
	}
}
