/*
 * Remote-control event signatures: per-key titration text for an action, and camera use with a
 * flag for a preset change.
 */
using Solrovan.ManCamSystem.Objects;
using System.Collections.Generic;

namespace Solrovan.ManCamSystem.RemoteControl
{
	public delegate void UpdateTitrationTextEventHandler( string actionName, Dictionary<string, string> titrationTextMap );
	public delegate void UpdateUsingCameraEventHandler( UsingCamera usingCamera, bool presetChanged );
}
