/*
 * Declares a parseable, cloneable setting item and a delegate that updates one.
 */
namespace D3API.Generic {
    public delegate void UpdateItemMethod(ISettingItem item);

    public interface ISettingItem {
        void Parse(string line);
        ISettingItem Clone();
        bool FromVid { get; set; }
    }

}
