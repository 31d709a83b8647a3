using System.ServiceModel;
using D3Services.Base.Interfaces;

namespace TORBEVIA.Settings.Base.Interfaces
{
    /// <summary>
    /// The central settings service: a subscriber gets the settings at once and again at each change,
    /// through ISettingsCallback.SetSettings.
    /// </summary>
    [ServiceContract(Namespace = "http://solrovan.ru", CallbackContract = typeof(ISettingsCallback), SessionMode = SessionMode.Required)]
    public interface ISettingsService : IServiceBase
    {
    }
}
