/*
 * Two filter modes, Not and Equal, whose display names are looked up by key in the localized
 * Resources strings.
 */
using TORBEVIA.LogView.Helpers;
using NetHelpers.Localized;
using System.ComponentModel.DataAnnotations;

namespace TORBEVIA.LogView.Models
{
    public enum EventsFilterEnum
    {

        [LocalizedDisplayName("Not", typeof(Properties.Resources))]
        Not,

        [LocalizedDisplayName("Equal", typeof(Properties.Resources))]
        Equal,
    }
}
