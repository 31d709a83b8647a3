/*
 * Callback signature that receives a TitrationAction to be checked.
 */
using Solrovan.ManCamSystem.Objects;

namespace Solrovan.ManCamSystem.CaptionManager
{
    public delegate void CheckAction(TitrationAction action);
}
