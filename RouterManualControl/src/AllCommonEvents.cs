/*
 * Delegate signatures shared across the router control: matrix control, status and configuration
 * notices, errors keyed by a request id, and reply or update callbacks that carry either one item
 * or a list of items.
 */
using Solrovan;
using MatrixTypes;
using System.Collections.Generic;

namespace RouterManualControl
{
    public delegate void MatrixSettingsChange(IMatrixControl matrixCtrl);
    public delegate void MatrixConfigChange(IMatrixControl matrixCtrl);
    /// <summary>
    /// Carries the mix arguments of one connect request together with its outcome as a ReplyState.
    /// </summary>
    public delegate void MatrixConnectSetEvent(IMatrixControl matrixCtrl, List<MatrixMixArgs> mixArgsItems, ReplyState state);
    public delegate void MatrixEvent();
    public delegate void MatrixChanged(ICustomItemEntity itemEntity);
    public delegate void MatrixStatusChange(IMatrixStatus status);
    public delegate void MatrixError(string reqId, IReplyError error);

    public delegate void ReplyEvent(ICustomItem item);
    public delegate void ReplyEvents(List<ICustomItem> items);

    public delegate void UpdateCustomEvent(ICustomItem item);
    public delegate void UpdateCustomEvents(List<ICustomItem> items);

    public delegate void SettingsUpdateEvent();
}
