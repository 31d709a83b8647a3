/*
 * Keeps the list of connected client channels for one callback type and broadcasts calls to them.
 * Each access to the list goes through a DbgLock on it, and readers get copies instead of the
 * shared list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using TORBEVIA.Core;


namespace D3Services
{
  public class ServiceChannelManager<T>
  {
    private readonly List<ServiceChannel<T>> channels = new List<ServiceChannel<T>>();
    private IDebugLogStream _debugLogStream;

    public ServiceChannelManager(IDebugLog debugLog)
    {
      if (debugLog == null)
      {
        throw new ArgumentNullException();
      }
      this._debugLogStream = debugLog.GetStream("ServiceChannelManager<T>");
    }

    public IEnumerable<ServiceChannel<T>> Channels
    {
      get
      {
        using (new DbgLock(this.channels))
        {
          return this.channels.ToArray();
        }
      }
    }

    public void AddChannel(ServiceChannel<T> channel)
    {
      using (new DbgLock(this.channels))
      {
        this.channels.Add(channel);
      }
    }

    public void RemoveChannel(ServiceChannel<T> channel)
    {
      using (new DbgLock(this.channels))
      {
        this.channels.Remove(channel);
        // This overload also disposes the wrapper, which closes or aborts its channel. The
        // IContextChannel overload below only drops matching wrappers and does not dispose them.
        channel.Dispose();
      }
    }

    public void RemoveChannel(IContextChannel channel)
    {
      using (new DbgLock(this.channels))
      {
        // Matches by reference and removes every wrapper over that channel.
        this.channels.RemoveAll(q => q.Channel == channel);
      }
    }

    public void SendEventToChannels(Action<ServiceChannel<T>> func)
    {
      List<ServiceChannel<T>> localChannels = null;
      using (new DbgLock(this.channels))
      {
        localChannels = this.channels.ToList();
      }
      // The copy is enumerated while the same DbgLock used by AddChannel and RemoveChannel is held
      // again. An exception from one call is logged and skipped, so one failing client does not
      // stop delivery to the others.
      using (new DbgLock(this.channels))
      {
        foreach (var channel in localChannels)
        {
          try
          {
            func(channel);
          }
          catch (Exception e)
          {
            this._debugLogStream.WriteException(e, null, "SendEventToChannels");
          }
        }
      }
    }
  }
}
