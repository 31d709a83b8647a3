/*
 * Reads and saves the list of allowed layout group ids as strings.
 */
using System.Collections.Generic;

namespace BriraVik.NewDesign.Layout.ConfigProvider
{
    public interface ILayoutConfigProvider
    {
        List<string> GetAllowedLayoutGroupIds();
        void SaveAllowedLayoutGroupIds(List<string> group_ids);
    }
}
