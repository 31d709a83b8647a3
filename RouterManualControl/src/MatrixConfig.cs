/*
 * Delegate handing over an IMatrixEntity; IMatrixControlProtocol uses it for both config replies
 * and change notices.
 */
using Solrovan.Events;
using MatrixTypes;

namespace RouterManualControl
{
    public delegate void MatrixConfig(IMatrixEntity matrix);
}
