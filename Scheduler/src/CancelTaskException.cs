/*
 * Exception that reports a Cancelled result with the localized cancelled-by-user text.
 */
namespace Scheduler {
  public class CancelTaskException : Solrovan.ActionResultException {

    public CancelTaskException()
      : base ( Solrovan.ActionResult.Cancelled, Properties.Scheduler.txt_Cancelled_by_user, null){}

  }

}
