/*
 * Wraps a WCF ServiceHost; the second constructor hosts one given IPlayerService object as a
 * singleton and keeps a reference to it.
 */
using System;
using System.ServiceModel;

using TORBEVIA.Schedule.Types;

namespace D3Services
{
	public class PlayerServiceHost : ServiceHost, IDisposable
	{
		private IPlayerService instance;
		
		public PlayerServiceHost(Type type, params Uri[] baseAddresses)
			: base(type, baseAddresses)
		{
		}
		
		public PlayerServiceHost(IPlayerService singletonInstance, params Uri[] baseAddresses)
			: base(singletonInstance, baseAddresses)
		{
			instance = singletonInstance;
		}
	}
}
