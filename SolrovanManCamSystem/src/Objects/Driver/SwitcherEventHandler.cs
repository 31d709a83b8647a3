/*
 * Untyped switcher event handler that takes a sender object and an argument object.
 */
namespace Solrovan.ManCamSystem.Objects.Driver
{
	public delegate void SwitcherEventHandler( object sender, object args );
}
