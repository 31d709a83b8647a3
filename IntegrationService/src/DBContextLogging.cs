/*
 * Records an operation's state and result text in OperationsLog through the context, stamped with
 * the current time. A null or zero id adds a new entry; any other id updates the existing entry
 * with that id.
 */
using DBApi;
using System;
using System.Linq;

namespace IntegrationService
{
    public static class DBContextLogging
    {
        public static OperationsLog UpdateLogState(this DBEntities db_context, int state, string result, int? log_id)
        {
            if (log_id == 0 || log_id == null)
            {
                var log = db_context.OperationsLog.Create();
                log.Time = DateTime.Now;
                log.State = state;
                log.ResultText = result;
                log = db_context.OperationsLog.Add(log);
                return log;
            }
            else
            {
                // First throws if no entry has this id.
                var log = db_context.OperationsLog.First(x => x.Id == log_id);
                log.Time = DateTime.Now;
                log.State = state;
                log.ResultText = result;

                // An update returns null, so only a newly added entry reaches the caller.
                return null;
            }
        }
    }
}
