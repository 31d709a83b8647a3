/*
 * A settable string Id declared with new, hiding IUnique's Id for code typed against this
 * interface.
 */
using CommonAttributes.PropertyEditor;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types.Properties;

namespace TORBEVIA.Schedule.Types
{
    public interface IMediaBlockBase : IUnique
    {
        [PropertyItem("Identity", typeof(Resources))]
        new string Id { get; set; }
    }
}
