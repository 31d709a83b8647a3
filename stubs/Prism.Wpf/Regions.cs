// Stand-in for the later Prism.Wpf (Prism.Wpf.dll, not served): TaskProgressIndication names
// the namespace Prism.Regions; it holds the region-lifetime contract here.
namespace Prism.Regions
{
    /// <summary>A view or view model that says whether its region keeps it once deactivated.</summary>
    public interface IRegionMemberLifetime
    {
        bool KeepAlive { get; }
    }
}
