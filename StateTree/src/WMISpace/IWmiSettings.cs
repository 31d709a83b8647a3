/*
 * WMI publishing settings: the dynamic and static root namespaces, log retention in days, and an
 * on/off flag.
 */
namespace StateTree.WMISpace
{
    public interface IWmiSettings
    {
        string RootDynamic { get; set; }
        bool UseStaticRoot { get; set; }
        string RootStatic { get; set; }
        int StaticStorageTime { get; set; }
        bool IsActive { get; set; }
    }
}
