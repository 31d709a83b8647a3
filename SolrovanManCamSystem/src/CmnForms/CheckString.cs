/*
 * Predicate delegate that validates an IEditStringItem and returns true or false.
 */
namespace Solrovan.ManCamSystem.CmnForms
{
	public delegate bool CheckString( IEditStringItem editStringItem );
}
