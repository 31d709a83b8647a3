/*
 * Callback carrying a titration action name and its text.
 */
namespace Solrovan.ManCamSystem.Objects
{
	public delegate void EnterTitration( string actionName, string actionText );
}
