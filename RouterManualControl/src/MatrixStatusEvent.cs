/*
 * Delegate with the same signature as MatrixStatusChange, taking an IMatrixStatus.
 */
using Solrovan.Events;
using MatrixTypes;

namespace RouterManualControl
{
    public delegate void MatrixStatusEvent(IMatrixStatus status);
}
