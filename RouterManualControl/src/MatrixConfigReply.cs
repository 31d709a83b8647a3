using System.Collections.Generic;
using MatrixTypes;

namespace RouterManualControl
{
    /// <summary>
    /// Делегат ответа конфигурации от активного матричного интерфейса
    /// </summary>
    public delegate void MatrixConfigReply(IMatrixControl matrixCtrl, List<MatrixPin> matrixPinItems);
}
