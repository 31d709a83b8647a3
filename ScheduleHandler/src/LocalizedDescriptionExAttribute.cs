/*
 * Supplies a component description attribute whose text comes from one of two resource keys,
 * chosen by the same license check the action uses.
 */
using System;

namespace ScheduleHandler
{
    public class LocalizedDescriptionExAttribute : System.ComponentModel.DescriptionAttribute
    {
        NetHelpers.Localized.LocalizedResourceString resource;

        public LocalizedDescriptionExAttribute(string resourceKey1, string resourceKey2, Type resourceType)
        {

            // The check runs once, when the attribute is built, so the chosen text stays fixed
            // afterwards.
            if (Solrovan.Sys.Configuration.CheckLicense("component:ScheduleHandler.BlockHandlerPlugin") > 0)
            {
                resource = new NetHelpers.Localized.LocalizedResourceString(resourceKey1, resourceType, null);
            }
            else
            {
                resource = new NetHelpers.Localized.LocalizedResourceString(resourceKey2, resourceType, null);
            }
        }

        /// <summary>
        /// Gets the property description.
        /// </summary>
        /// <returns>The property description.</returns>
        public override string Description
        {
            get
            {
                return resource.Value;
            }
        }
    }
}
