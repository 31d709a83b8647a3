/*
 * Declares a four-value station state and three interfaces, none implemented here: a callback for
 * station state changes, an action runner keyed by action uid, and a host contract that also reads
 * and sets that state.
 */
using System.Runtime.Remoting;


using TORBEVIA.Core;



namespace D23Common
{
	public enum StationStates
	{		
		Undefined,
		Intermediate,
		Main,
		NotMain
	}



public interface IMainStation
{
	void OnMainStationChanged( StationStates state );
}

public interface IRemoteAction
{
	void DoAction( string action_uid );
}

public interface IWpfHostRemote
{
	void ToggleFullScreen();

	bool CheckPermission( string action );

	void RegisterAction( string command_id, string menu_str, string long_descr, string group );

	void CaptureAction( string action_uid );

	void ProcessKey( uint virtual_key, uint key_mask );


	StationStates GetMainStationStatus();

	void SetMainStationStatus( StationStates state );
}


}
