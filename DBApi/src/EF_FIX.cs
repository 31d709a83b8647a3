/*
 * Helpers for Entity Framework 6 setup: one touches the SQL Server provider singleton, and the
 * other is an extension method that probes a context's connection and reports the result through
 * an out message.
 */
namespace DBApi
{
    using System;
    using System.Data;
    using System.Data.Entity;
    using System.Data.Entity.SqlServer;

    public static class EF_FIX
    {
        /// <summary>
        /// Forces a reference to the SQL Server provider so that its assembly is loaded.
        /// </summary>
        public static void FixEfProviderServicesProblem()
        {
            // Only the reference to SqlProviderServices matters here, not the value that is read.
            var instance = SqlProviderServices.Instance;
        }

        /// <summary>
        /// Opens and closes the connection of the context, then disposes the context.
        /// </summary>
        public static bool TestConnectionEF(this DbContext db, out string msg)
        {
            if (db == null)
            {
                msg = "DbContext db is null";
                return false;
            }

            // The context is disposed on every path past the null check, so a caller must not
            // reuse it afterwards.
            using (db)
            {
                try
                {
                    db.Database.Connection.Open();
                    // Success requires the state to read Open after Open() returns; the message
                    // then lists the connection string, database, data source, server version and
                    // timeout, and the connection is closed before true is returned.
                    if (db.Database.Connection.State == ConnectionState.Open)
                    {
                        msg = "INFO: ConnectionString: " + db.Database.Connection.ConnectionString
                            + "\n DataBase: " + db.Database.Connection.Database
                            + "\n DataSource: " + db.Database.Connection.DataSource
                            + "\n ServerVersion: " + db.Database.Connection.ServerVersion
                            + "\n TimeOut: " + db.Database.Connection.ConnectionTimeout;
                        db.Database.Connection.Close();
                        return true;
                    }

                    msg = "Connection state is not open";
                    return false;
                }
                catch (Exception e)
                {
                    // Any exception raised while opening or reading the connection becomes false,
                    // with the exception message in msg.
                    msg = e.Message;
                    return false;
                }
            }
        }
    }
}
