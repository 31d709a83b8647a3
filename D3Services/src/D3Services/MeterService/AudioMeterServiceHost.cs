/*
 * Hosts a WCF service; the constructor that takes an instance hosts that single object for every
 * call and rejects a null instance.
 */
using TORBEVIA.Media;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace D3Services.MeterService
{
  class AudioMeterServiceHost : ServiceHost
 {
   private IAudioMeterService _instance;

    /// <summary>
    /// Создает экземпляр класса ServiceHost
    /// </summary>
    /// <param name="type">Тип сервиса</param>
    /// <param name="baseAddresses">Адреса</param>
    public AudioMeterServiceHost(Type type, params Uri[] baseAddresses) : base(type, baseAddresses) { }
   public AudioMeterServiceHost(IAudioMeterService sigletonInstance, params Uri[] baseAddresses) : base(sigletonInstance, baseAddresses)
   {
     if ((_instance = sigletonInstance) == null)
     {
       throw new ArgumentNullException();
     }
   }
 }

}
