namespace Intercom.TestWizard.Model
{
	using System.Collections.Generic;

	/// <summary>
	/// The ports reserving.
	/// </summary>
	public class PortsReserving
	{
		/// <summary>
		/// The number of ports in the range.
		/// </summary>
		private readonly int limit;

		/// <summary>
		/// The _sync.
		/// </summary>
		private readonly object _sync = new object();

		/// <summary>
		/// The used ports.
		/// </summary>
		private readonly HashSet<int> UsedPorts = new HashSet<int>();

		/// <summary>
		/// The _step next.
		/// </summary>
		private readonly int _stepNext = 4;

		/// <summary>
		/// The _min port.
		/// </summary>
		private readonly int _minPort = 10000;

		/// <summary>
		/// The _max port.
		/// </summary>
		private readonly int _maxPort = 10000;

		/// <summary>
		/// The last_used_port.
		/// </summary>
		private int last_used_port = 10000;

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="PortsReserving"/>.
		/// </summary>
		/// <param name="minPort">The min port.</param>
		/// <param name="maxPort">The max port.</param>
		/// <param name="stepNext">The step next.</param>
		/// <remarks>каждый следующий порт выделяется с шагом stepNext</remarks>
		public PortsReserving(int minPort, int maxPort, int stepNext)
		{
			this._minPort = minPort;
			this._maxPort = maxPort;
			this._stepNext = stepNext;
			// Number of slots, for example min 10000, max 10100, step 4 gives (10100-10000)/4 =
			// 25.
			this.limit = (this._maxPort - this._minPort) / this._stepNext;
		}

		#region Methods

		/// <summary>
		/// The get available port.
		/// </summary>
		/// <returns>
		/// The System.Int32.
		/// </returns>
		public int GetAvailablePort() {
			lock (this._sync) {
				for (var i = 0; i < this.limit; i++) {
					// The search starts after the last port handed out. Leaving the range wraps
					// back to min: 10096+4 = 10100, which is at least max, so the next port is
					// 10000.
					this.last_used_port += this._stepNext;
					// maxPort itself is never returned.
					if (this.last_used_port < this._minPort || this.last_used_port >= this._maxPort) {
						this.last_used_port = this._minPort;
					}

					if (!this.UsedPorts.Contains(this.last_used_port)) {
						this.UsedPorts.Add(this.last_used_port);
						return this.last_used_port;
					}
				}

				// -1 means each of the limit attempts hit a port already in use.
				return -1;
			}
		}

		/// <summary>
		/// The free port.
		/// </summary>
		/// <param name="port">
		/// The port.
		/// </param>
		public void FreePort(int port) {
			lock (this._sync) {
				// Freeing a port that was never reserved does nothing.
				this.UsedPorts.Remove(port);
			}
		}

		#endregion
	}
}
