/*
 * Wraps one client connection of a duplex WCF service: the channel and typed callback taken from
 * an OperationContext, plus an OnChannelDisconnected event raised when that channel closes or
 * faults. Dispose detaches those handlers and ends the channel.
 */
using System;
using System.ServiceModel;
using TORBEVIA.Core;
using TORBEVIA.Diagnostics;


namespace D3Services
{
  public class ServiceChannel<T>
  {
    private readonly IContextChannel channel;
    private readonly T callback;

    public event ChannelDisconnected<T> OnChannelDisconnected;

    private bool _isDisposed;


    public ServiceChannel(OperationContext context)
    {
      this.channel = context.Channel;
      this.callback = context.GetCallbackChannel<T>();
      // The handlers are attached to OperationContext.Current, not to context, so construct this
      // inside a service call whose current context is the one passed in.
      OperationContext.Current.Channel.Closed += this.ClientIsDisconnected;
      OperationContext.Current.Channel.Faulted += this.ClientIsDisconnected;
    }

    public T Callback
    {
      get
      {
        return this.callback;
      }
    }

    public IContextChannel Channel
    {
      get
      {
        return this.channel;
      }
    }

    private void ClientIsDisconnected(object sender, EventArgs args)
    {
      if (this.OnChannelDisconnected != null)
      {
        this.OnChannelDisconnected(this);
      }
    }

    public void Dispose()
    {
      if (_isDisposed)
      {
        return;
      }
      _isDisposed = true;
      this.Channel.Closed -= this.ClientIsDisconnected;
      this.Channel.Faulted -= this.ClientIsDisconnected;
      var state = this.Channel.State;
      // A faulted channel can only be aborted; any other state is closed normally.
      if (state == CommunicationState.Faulted)
      {
        this.Channel.Abort();
      }
      else
      {
        this.Channel.Close();
      }
      GC.SuppressFinalize(this);
    }

    #region Finalizer
    /// <summary>
    /// Dispose suppresses finalization, so reaching this point means Dispose was never called.
    /// </summary>
    ~ServiceChannel()
    {
      if (_isDisposed)
      {
        Dispose();
      }
      Debug.Assert(false, "ServiceChannel was not disposed");
    }
    #endregion
  }
}
