/*
 * Callback that receives the collected reply strings of executed commands.
 */
using System.Collections.Generic;

namespace Solrovan.ManCamSystem.Objects.Driver
{
	public delegate void ExecutedResultList( List<string> replyCollection );
}
