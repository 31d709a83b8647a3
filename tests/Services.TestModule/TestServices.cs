using System.ComponentModel.Composition;
using Configurator;
using D3Services;
using D3Services.Services;
using TORBEVIA.Core;

namespace Services.TestModule
{
    /// <summary> A root-level service as the service parts export theirs: it keeps the settings it is started with. </summary>
    public abstract class TestService : IRootLevelService
    {
        public ICreatureSettings Settings { get; set; }

        public void Dispose()
        {
        }
    }

    [Licence("Services.TestModule")]
    [Export(typeof(IRootLevelService))]
    [CreatureExportMetadata(typeof(LicensedTestService), typeof(CreatureSettingsBase), "Licensed test service")]
    public class LicensedTestService : TestService
    {
    }

    /// <summary> A service without a licence attribute (such parts are allowed). </summary>
    [Export(typeof(IRootLevelService))]
    [CreatureExportMetadata(typeof(AudioMeterTestService), typeof(CreatureSettingsBase), "Audio meter test service")]
    public class AudioMeterTestService : TestService
    {
    }
}
