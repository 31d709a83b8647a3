/*
 * Base for components that own a WCF ServiceHost: subclasses assign Host and call Start. Stop,
 * Dispose and the finalizer close the host and dispose its singleton instance. Start opens the
 * host and logs its endpoints, while Stop closes it and logs errors without rethrowing.
 * CreateChannelFactory builds a client proxy to the host's first endpoint by copying that
 * endpoint's binding limits into a fresh binding. It also returns an IDisposable that closes the
 * factory.
 */
using TORBEVIA.Core;
using System;
using System.Linq;
using System.ServiceModel;
using TORBEVIA.Diagnostics;
using System.Xml;
using System.ServiceModel.Description;

namespace D3Services
{
  public abstract class ServiceHostControlBase : IServiceHostControl
  {
    #region Const
    private const string _separator = ", ";
    private const string _startProp = "Start service";
    private const string _stopProp = "Stop service";
    private const string _exceptionProp = "Exception";
    #endregion

    #region Fields
    private string _typeName;
    /// <summary>
    /// Subclasses assign this before Start. Stop does not clear it, so after Stop it still refers
    /// to the closed host until it is replaced.
    /// </summary>
    protected ServiceHost Host;
    protected IDebugLogStream _debugLogStream;
    /// <summary>
    /// This is set at the start of Dispose, before any cleanup, so a second call or the finalizer
    /// returns early even if the cleanup threw.
    /// </summary>
    protected bool _isDisposed = false;
    #endregion

    #region .ctor
    protected ServiceHostControlBase(IDebugLog debugLog)
    {
      
      if (debugLog == null)
      {
        throw new ArgumentNullException();
      }

      _typeName = this.GetType().Name;
      _debugLogStream = debugLog.GetStream(_typeName);
    }
    #endregion

    #region Start/Stop/Dispose
    public virtual void Start()
    {
      // Starting without a host is treated as a caller error and thrown rather than logged.
      if (Host == null)
      {
        throw new NullReferenceException();
      }
      try
      {
        Host.Open();
      }
      catch (Exception e)
      {
        // Open failures are logged and then rethrown, so the caller still receives the original
        // exception.
        _debugLogStream.LogError(_exceptionProp, _debugLogStream.ExpandException(e));
        Debug.Fail(e);
        throw;
      }
      // The log text is the service type name followed by one indented line per endpoint. For
      // example, a host with one endpoint logs two lines: the type name, then that endpoint's
      // address and contract name.
      string uriString = "";
      uriString = string.Format("{0}", Host.Description.ServiceType.Name);
      foreach (var e in Host.Description.Endpoints)
      {
        uriString += string.Format("\n  {0} : {1}", e.Address, e.Contract.ContractType.Name);
      }

      _debugLogStream.LogInfo(_startProp, uriString);
    }
    public virtual void Stop()
    {
      if (Host == null)
      {
        return;
      }
      
      _debugLogStream.LogDebug(_stopProp, _typeName);
      try
      {
        // A Close failure is logged and swallowed, so the success message is skipped and callers
        // such as Run and Dispose carry on.
        Host.Close();
      }
      catch (Exception e)
      {
        _debugLogStream.LogError(_exceptionProp,_debugLogStream.ExpandException(e));
        return;
      }

      _debugLogStream.LogInfo(_stopProp, "Stoped successfully! BaseAddresses: {0}", string.Join(_separator, Host.BaseAddresses));
    }


    virtual public void Dispose()
    {
      if (_isDisposed)
      {
        return;
      }
      _isDisposed = true;
      try
      {
        Stop();
        if (Host != null)
        {
          // The singleton instance given to the host is disposed here, so the component and its
          // service object are torn down together.
          IDisposable host = Host.SingletonInstance as IDisposable;
          if (host != null)
          {
            host.Dispose();
          }
        }
      }
      finally
      {
        GC.SuppressFinalize(this);
      }
    }

    ~ServiceHostControlBase()
    {
      if (!_isDisposed)
      {
        Dispose();
        if (_debugLogStream != null)
        {
          _debugLogStream.Write(LogLevelEnum.Warning, String.Format("{0} was not disposed!", _typeName), "Finalize");
        }
      }
    }
    #endregion

    /// <summary>
    /// Returns a proxy of type TI connected to the host's first endpoint. It returns default(TI)
    /// when the service type does not implement TI or when any step inside the try fails; in that
    /// case the exception is swallowed, any created factory is closed and dispose_factory is left
    /// unchanged. Host must be set, because it is first read outside the try.
    /// </summary>
    public TI CreateChannelFactory<TI>(ref IDisposable dispose_factory, TimeSpan timeout)
    {
      ServiceDescription serviceDescr = Host.Description;
      ChannelFactory<TI> factory = null;
      TI proxy = default(TI);

      if (typeof(TI).IsAssignableFrom(serviceDescr.ServiceType))
      {
        try
        {
          ServiceEndpoint endpoint = serviceDescr.Endpoints.First();
          System.ServiceModel.Channels.Binding new_binding = null;
          // Each supported binding type is copied field by field into a new instance. The net.tcp
          // copy always uses SecurityMode.None, and ReaderQuotas are copied only when the source
          // has them.
          if (endpoint.Binding is NetTcpBinding)
          {
            NetTcpBinding old_binding = (NetTcpBinding)endpoint.Binding;

            NetTcpBinding tmp_binding = new NetTcpBinding(SecurityMode.None)
            {
              ReceiveTimeout = old_binding.ReceiveTimeout,
              MaxReceivedMessageSize = old_binding.MaxReceivedMessageSize,
              MaxBufferSize = old_binding.MaxBufferSize,
              MaxBufferPoolSize = old_binding.MaxBufferPoolSize
            };
            if (old_binding.ReaderQuotas != null)
            {
              tmp_binding.ReaderQuotas = new XmlDictionaryReaderQuotas()
              {
                MaxArrayLength = old_binding.ReaderQuotas.MaxArrayLength,
                MaxDepth = old_binding.ReaderQuotas.MaxDepth,
                MaxNameTableCharCount = old_binding.ReaderQuotas.MaxNameTableCharCount,
                MaxBytesPerRead = old_binding.ReaderQuotas.MaxBytesPerRead,
                MaxStringContentLength = old_binding.ReaderQuotas.MaxStringContentLength
              };
            }

            new_binding = tmp_binding;
          }
          else if (endpoint.Binding is BasicHttpsBinding)
          {
            BasicHttpsBinding old_binding = (BasicHttpsBinding)endpoint.Binding;
            BasicHttpsBinding tmp_binding = new BasicHttpsBinding
            {
              ReceiveTimeout = old_binding.ReceiveTimeout,
              MaxReceivedMessageSize = old_binding.MaxReceivedMessageSize,
              MaxBufferSize = old_binding.MaxBufferSize,
              MaxBufferPoolSize = old_binding.MaxBufferPoolSize
            };

            if (old_binding.ReaderQuotas != null)
            {
              tmp_binding.ReaderQuotas = new XmlDictionaryReaderQuotas()
              {
                MaxArrayLength = old_binding.ReaderQuotas.MaxArrayLength,
                MaxDepth = old_binding.ReaderQuotas.MaxDepth,
                MaxNameTableCharCount = old_binding.ReaderQuotas.MaxNameTableCharCount,
                MaxBytesPerRead = old_binding.ReaderQuotas.MaxBytesPerRead,
                MaxStringContentLength = old_binding.ReaderQuotas.MaxStringContentLength
              };
            }

            new_binding = tmp_binding;
          }
          else if (endpoint.Binding is BasicHttpBinding)
          {
            BasicHttpBinding old_binding = (BasicHttpBinding)endpoint.Binding;
            BasicHttpBinding tmp_binding = new BasicHttpBinding()
            {
              ReceiveTimeout = old_binding.ReceiveTimeout,
              MaxReceivedMessageSize = old_binding.MaxReceivedMessageSize,
              MaxBufferSize = old_binding.MaxBufferSize,
              MaxBufferPoolSize = old_binding.MaxBufferPoolSize
            };

            if (old_binding.ReaderQuotas != null)
            {
              tmp_binding.ReaderQuotas = new XmlDictionaryReaderQuotas()
              {
                MaxArrayLength = old_binding.ReaderQuotas.MaxArrayLength,
                MaxDepth = old_binding.ReaderQuotas.MaxDepth,
                MaxNameTableCharCount = old_binding.ReaderQuotas.MaxNameTableCharCount,
                MaxBytesPerRead = old_binding.ReaderQuotas.MaxBytesPerRead,
                MaxStringContentLength = old_binding.ReaderQuotas.MaxStringContentLength
              };
            }

            new_binding = tmp_binding;
          }
          else if (endpoint.Binding is WebHttpBinding)
          {
            WebHttpBinding old_binding = (WebHttpBinding)endpoint.Binding;
            WebHttpBinding tmp_binding = new WebHttpBinding()
            {
              ReceiveTimeout = old_binding.ReceiveTimeout,
              MaxReceivedMessageSize = old_binding.MaxReceivedMessageSize,
              MaxBufferSize = old_binding.MaxBufferSize,
              MaxBufferPoolSize = old_binding.MaxBufferPoolSize
            };

            if (old_binding.ReaderQuotas != null)
            {
              tmp_binding.ReaderQuotas = new XmlDictionaryReaderQuotas()
              {
                MaxArrayLength = old_binding.ReaderQuotas.MaxArrayLength,
                MaxDepth = old_binding.ReaderQuotas.MaxDepth,
                MaxNameTableCharCount = old_binding.ReaderQuotas.MaxNameTableCharCount,
                MaxBytesPerRead = old_binding.ReaderQuotas.MaxBytesPerRead,
                MaxStringContentLength = old_binding.ReaderQuotas.MaxStringContentLength
              };
            }

            new_binding = tmp_binding;
          }
          // An endpoint binding of any other type reaches this point; the exception is caught
          // below, so the caller just gets default(TI).
          if (new_binding == null)
          {
            throw new NullReferenceException("new_binding");
          }

          factory = new ChannelFactory<TI>(new_binding, endpoint.Address);
          if (new_binding is WebHttpBinding)
          {
            // WebHttpBinding needs WebHttpBehavior on the client endpoint to map calls to HTTP
            // requests.
            factory.Endpoint.Behaviors.Add(new WebHttpBehavior());
          }
          factory.Open(timeout);

          proxy = factory.CreateChannel();
          // The caller owns the factory through this wrapper and closes it by disposing the
          // wrapper.
          dispose_factory = new ChannelDisposer<TI>(factory, timeout);
        }
        catch (Exception)
        {
          if (factory != null)
          {
            factory.Close(timeout);
          }
        }
      }

      return proxy;
    }

    /// <summary>
    /// Closes the wrapped factory with the timeout given at creation. Clearing the field makes a
    /// second Dispose do nothing.
    /// </summary>
    class ChannelDisposer<T> : IDisposable
    {
      ChannelFactory<T> _factory;
      TimeSpan _timeout;

      public ChannelDisposer(ChannelFactory<T> factory, TimeSpan timeout)
      {
        _factory = factory;
        _timeout = timeout;
      }

      public void Dispose()
      {
        if (_factory != null)
        {
          _factory.Close(_timeout);
          _factory = null;
        }
      }
    }
  }
}
