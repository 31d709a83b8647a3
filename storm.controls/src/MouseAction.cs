/*
 * Empty serializable class; MouseActionBinding pairs its instances with mouse buttons.
 */
using System;

namespace storm.controls {
	[Serializable()]
	public class MouseAction {
		public MouseAction() { }
	}
}
