namespace D3API.Common {

	/// <summary>
	/// Timer state; Stopped means paused, and Idle is the default value.
	/// </summary>
	public enum ETimerState {
		Idle = 0,
		Running = 1, //** normal counting down
		Stopped = 2 //** counting paused
	};

}
