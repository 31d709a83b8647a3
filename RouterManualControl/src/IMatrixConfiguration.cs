using MatrixTypes;

namespace RouterManualControl
{
    /// <summary>
    /// The matrix configuration node that the matrix sends on get_settings and stores on
    /// set_settings.
    /// </summary>
    public interface IMatrixConfiguration : ICustomItem, ICommonValue, IDefaultItemLoadEvent, IDefaultItemSaveEvent
    {
    }
}
