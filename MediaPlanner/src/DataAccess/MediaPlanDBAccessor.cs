/*
 * Reads and writes accounts together with their media-plan links and additional services, and
 * builds DataTable views of accounts for lists. Loading an account through RowToAccount pulls in
 * its covenantee, organization and media-plan links by further queries, so one account read costs
 * several round trips. The view builders join accounts to media plans and fold the
 * one-row-per-link result back to one row per account. They then add payment totals and
 * organization names by per-row lookups. Writes go parent first so child rows can carry the new
 * account id, and OwnersSave replaces a media plan's owner set in one delete-then-insert batch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using MediaPlanner.Collections;
using MediaPlanner.ObjectModel;
using Utils;
using DateTime = System.DateTime;

namespace MediaPlanner.DataAccess
{
    public partial class MediaPlanDBAccessor : IDisposable
    {
        /// <summary>
        /// Table names spliced into the SQL text built throughout this class, so each must be a
        /// literal table name.
        /// </summary>
        private const string AccountsTable = "mp_accounts";
        private const string AccountMediaplansTable = "mp_account_mediaplans";
        private const string AccountServiceTable = "mp_account_services";
        private const string COVENANTEES_TABLE = "mp_covenantees";
        private const string PARAMETERS_TABLE = "PARAMETERS";
        private const string DAYPART_TABLE = @"mp_dayparts";
        /// <summary>
        /// Format template for a single-row read: {0} takes a table name and {1} an id, e.g.
        /// DAYPART_TABLE and 7 give "SELECT * FROM mp_dayparts WHERE id = 7".
        /// </summary>
        private const string SELECT_BY_ID = "SELECT * FROM {0} WHERE id = {1}";
        private const string DISCOUNT_TYPES_TABLE = @"mp_discount_types";
        private const string DISCOUNT_VALUES_TABLE = @"mp_discount_values";
        private const string OrganizationAttributesTable = @"mp_organization_attributes";
        private const string PaymentsTable = @"mp_payments";
        private const string PhonogramsTable = @"mp_phonograms";
        private const string ReplacementPhTable = @"mp_replacement";
        private const string ScheduleTariffScaleTable = @"mp_schedule_tariff_scale";
        private const string USED_DISCOUNTS_TABLE = @"mp_used_discounts";
        private const string BaseCostsTable = @"mp_base_costs";
        private const string GridBlockPositionsTable = @"grid_clock_pos";
        private const string MediaPlansTable = @"mp_mediaplans";
        private const string OrganizationsTable = @"mp_organizations";
        private const string ReportsTable = @"mp_reports";
        private const string PHTable = "ph";
        private const string PositionsTable = "mp_positions";
        private const string PositionReplacementTable = @"mp_position_replacement";
        private const string SchedulesTable = @"schedules";
        private const string SettingsTable = @"mp_settings";
        private const string TariffScalesTable = @"mp_tariff_scales";
        private const string StepTariffingTable = @"mp_step_tariffing_values";
        private const string AttributesTable = @"ATTRIBS";
        private const string UsersTable = @"users";
        private const string ClosedDaysTable = @"mp_closed_days";
        private const string GridsListTable = @"NETWORKS";
        private const string PaymentTypesTable = @"mp_payment_types";
        private const string MediaplanSchedulesTable = @"mp_mediaplan_scheds";
        private const string SpotTypesTable = @"mp_spot_types";
        private const string DbVersions = @"components";
        private const string OwnersMediaplansTable = @"mp_owners_mediaplans";
        private const string RunningAppTable = @"mp_running_app";
        private const string SyncEventsTable = @"mp_sync_events";
        /// <summary>
        /// Supplies the settings that the covenantee-filtered accounts view reads to decide whether
        /// to add and fill the VAT column.
        /// </summary>
        private IMediaPlannerComponent component;

        internal Account GetAccount(int id)
        {
            // Rows[0] assumes the id exists; with no matching row the indexer throws instead of
            // returning null.
            DataTable tbl = Select("SELECT * FROM " + AccountsTable + " WHERE id = " + id);
            return RowToAccount(tbl.Rows[0]);
        }

        public List<Account> GetAccounts(MediaPlan mediaPlan)
        {
            // The media plan id sits in the inner join condition, so only accounts linked to that
            // plan come back, one result per matching link row.
            string q = string.Format("select acc.* from mp_accounts as acc inner join mp_account_mediaplans as acc_mp on acc.id = acc_mp.account_id and acc_mp.mediaplan_id={0}",
                mediaPlan.Id);
            DataTable tbl = Select(q);
            var list = new List<Account>();
            foreach (DataRow row in tbl.Rows)
            {
                list.Add(RowToAccount(row));
            }
            return list;
        }



        public List<Account> GetAccounts(Covenantee covenantee)
        {
            return GetAccounts(covenantee, null);
        }
        public List<Account> GetAccounts(Covenantee covenantee, Organization organization)
        {
            // The organization filter is appended only when an organization is given, so the
            // one-argument overload returns every account of the covenantee whatever its
            // organization.
            return GetAllRows(AccountsTable, RowToAccount,
                "covenantee_id = " + covenantee.Id +
                (organization != null ? " and organization_id = " + organization.Id : ""));
        }

        /// <summary>
        /// Maps one mp_accounts row to a fully loaded Account; it calls GetCovenantee,
        /// GetOrganization and GetAccountMediaplans, so each mapped row triggers further queries.
        /// </summary>
        private Account RowToAccount(DataRow row)
        {
            var id = (int)row["id"];
            var account = new Account(id);
            account.Covenantee = GetCovenantee((int)row["covenantee_id"]);
            // DBNull in organization_id, date, price or amount becomes null on the account instead
            // of failing the cast.
            account.Organization = (row["organization_id"] == DBNull.Value) ? null : GetOrganization((int)row["organization_id"]);
            account.Date = (row["date"] != DBNull.Value) ? (DateTime?)row["date"] : default(DateTime?);
            account.Price = (row["price"] != DBNull.Value) ? (decimal?)row["price"] : default(decimal?);
            account.SpotsCount = (row["amount"] != DBNull.Value) ? (int?)row["amount"] : default(int?);
            account.Number = (string)row["number"];
            // A NULL barter value reads as false.
            account.Barter = (!row.IsNull("barter") && (bool)row["barter"]);
            // Links are loaded after the Account is constructed with its id, because
            // GetAccountMediaplans filters by account.Id and stores this account as each link's
            // owner.
            account.AccountMediaplans = GetAccountMediaplans(account);

            // edit_type is unboxed straight into the enum, so the column must hold the enum's
            // underlying integer type or the cast throws.
            account.EditType = (AccountEditType) row["edit_type"];
            return account;
        }

        private List<AccountMediaPlan> GetAccountMediaplans(Account account)
        {
            // Each link row becomes an AccountMediaPlan pointing back at the given account; a NULL
            // mediaplan_id leaves MediaPlan unset, otherwise the plan is loaded with GetMediaPlan.
            string q = string.Format("select *from mp_account_mediaplans where account_id={0}", account.Id);
            DataTable tbl = Select(q);
            var list = new List<AccountMediaPlan>();
            AccountMediaPlan amp;
            foreach (DataRow row in tbl.Rows)
            {
                amp = new AccountMediaPlan();
                amp.Id = (int) row["id"];
                amp.Account = account;
                if (!row.IsNull("mediaplan_id"))
                {
                    amp.MediaPlan = GetMediaPlan((int)row["mediaplan_id"], true);
                }
                list.Add(amp);
            }
            return list;
        }

        /// <summary>
        /// Builds an AccountService from id, name and nullable cost; the Account back-reference is
        /// not set here, which is why GetAccountServices assigns it afterwards.
        /// </summary>
        private AccountService RowToAccountService(DataRow row)
        {
            var id = (int)row["id"];
            var accountService = new AccountService(id);
            accountService.ServiceName = (string)row["service_name"];
            accountService.ServiceCost = (row["service_cost"] != DBNull.Value) ? (decimal?)row["service_cost"] : default(decimal?);
            return accountService;
        }

        internal int AddAccount(Account account)
        {
            // The account row goes in first so its id, returned by the insert, is already set when
            // the child parameter builders read Account.Id for links and services that point at
            // this account.
            account.Id = ExecuteInsertQuery(AccountsTable, GetAccountParams(account));
            foreach (AccountMediaPlan accMp in account.AccountMediaplans)
            {
                accMp.Id = ExecuteInsertQuery(AccountMediaplansTable, GetAccountMediaplanParams(accMp));
            }
            foreach (AccountService accService in account.AdditionServices)
            {
                accService.Id = ExecuteInsertQuery(AccountServiceTable, GetAccountServiceParams(accService));
            }

            return account.Id;
        }

        /// <summary>
        /// Column map shared by AddAccount and UpdateAccount; optional fields are written as DBNull
        /// when unset, matching how RowToAccount reads them back as null.
        /// </summary>
        private Dictionary<string, object> GetAccountParams(Account account)
        {
            return new Dictionary<string, object>
                {
                    { "covenantee_id", account.Covenantee.Id },
                    { "organization_id", account.Organization != null ? (object)account.Organization.Id : DBNull.Value },
                    { "number", account.Number },
                    { "date", (account.Date) != null ? (object)account.Date.Value : DBNull.Value },
                    { "price", (account.Price != null) ? (object)account.Price.Value : DBNull.Value},
                    { "amount", (account.SpotsCount != null) ? (object)account.SpotsCount.Value : DBNull.Value },
                    { "barter", account.Barter },
                    { "edit_type", (int) account.EditType },
                };
        }

        /// <summary>
        /// Updates the account row, then inserts the links and services that IsNew reports as new
        /// and updates the rest; children dropped from the lists are not deleted here, that is done
        /// by DeleteAccountMediaplan and DeleteAccountService.
        /// </summary>
        internal void UpdateAccount(Account account)
        {
            ExecuteUpdateQuery(AccountsTable, "id = " + account.Id, GetAccountParams(account));
            foreach (AccountMediaPlan accMp in account.AccountMediaplans)
            {
                if (accMp.IsNew())
                {
                    accMp.Id = ExecuteInsertQuery(AccountMediaplansTable, GetAccountMediaplanParams(accMp));
                }
                else
                {
                    ExecuteUpdateQuery(AccountMediaplansTable, "id = " + accMp.Id, GetAccountMediaplanParams(accMp));
                }
            }
            foreach (AccountService accService in account.AdditionServices)
            {
                if (accService.IsNew())
                {
                    accService.Id = ExecuteInsertQuery(AccountServiceTable, GetAccountServiceParams(accService));
                }
                else
                {
                    ExecuteUpdateQuery(AccountServiceTable, "id = " + accService.Id, GetAccountServiceParams(accService));
                }
            }
        }

        /// <summary>
        /// Lists all accounts; the left joins keep accounts with no media plan and yield one row
        /// per link, which GroupAccountItems folds before modifyView adds totals.
        /// </summary>
        internal DataTable CreateAccountsTableView()
        {
            string q = @"select mp_accounts.id as id,
                         mp_accounts.number,
                         mp_accounts.date,
						 mp_accounts.organization_id,
                         mp_accounts.price AS Total,
                         mp_account_mediaplans.mediaplan_id as mediaplan_id,
	                     mp_mediaplans.name as mediaplanName
						 from mp_accounts left join mp_account_mediaplans on mp_accounts.id = mp_account_mediaplans.account_id
						 left join mp_mediaplans on mp_account_mediaplans.mediaplan_id = mp_mediaplans.id";
            DataTable table = Select(q);
            GroupAccountItems(table);
            return modifyView(table);
        }

        /// <summary>
        /// Collapses rows sharing an account id into the first such row, whose mediaplanName
        /// becomes the comma-joined names of all of them: an account linked to plans "A" and "B"
        /// arrives as two rows and leaves as one row reading "A,B".
        /// </summary>
        private void GroupAccountItems(DataTable table)
        {
            // Rows are gathered first and removed afterwards, since removing from table.Rows while
            // enumerating it would break the loop.
            var dataRows = new Dictionary<int, List<DataRow>>();
            foreach (DataRow row in table.Rows)
            {
                var id = (int) row["id"];
                if (!dataRows.ContainsKey(id))
                {
                    dataRows.Add(id, new List<DataRow>());
                }
                dataRows[id].Add(row);
            }
            foreach (KeyValuePair<int, List<DataRow>> pair in dataRows)
            {
                // The kept row keeps the mediaplan_id of the first link only; just mediaplanName
                // is merged.
                DataRow row = pair.Value[0];
                // DBNull names convert to empty strings, so an account with no linked plan gets an
                // empty mediaplanName.
                row["mediaplanName"] = string.Join(",", JoinFielsToList(pair.Value, "mediaplanName"));
                for (int i = 1; i < pair.Value.Count; i++)
                {
                    table.Rows.Remove(pair.Value[i]);
                }
            }
        }

        /// <summary>
        /// Reads one field from every row as a string, in row order, for the join in
        /// GroupAccountItems.
        /// </summary>
        private List<string> JoinFielsToList(List<DataRow> items, string fieldName)
        {
            var res = new List<string>();
            foreach (var row in items)
            {
                res.Add(Convert.ToString(row[fieldName]));
            }
            return res;
        }

        /// <summary>
        /// Accounts linked to the given media plan; the WHERE on mp_mediaplans.id drops accounts
        /// without a link, and the rows go to modifyView without grouping.
        /// </summary>
        internal DataTable CreateAccountsTableView(MediaPlan mp)
        {
            string q = @"select mp_accounts.id,
                         mp_accounts.number,
                         mp_accounts.date,
						 mp_accounts.organization_id,
                         mp_accounts.price  AS Total,
                         mp_account_mediaplans.mediaplan_id as mediaplan_id,
	                     mp_mediaplans.name as mediaplanName
						 from mp_accounts left join mp_account_mediaplans on mp_accounts.id = mp_account_mediaplans.account_id
						 left join mp_mediaplans on mp_account_mediaplans.mediaplan_id = mp_mediaplans.id
                         where mp_mediaplans.id = " + mp.Id;

            DataTable table = Select(q);
            return modifyView(table);
        }

        /// <summary>
        /// mp_account_services column map; it reads accountService.Account.Id, so the
        /// back-reference must be set before the service is written.
        /// </summary>
        private Dictionary<string, object> GetAccountServiceParams(AccountService accountService)
        {
            return new Dictionary<string, object>
                {
                    { "account_id", accountService.Account.Id },
                    { "service_name", accountService.ServiceName },
                    { "service_cost", (accountService.ServiceCost != null) ? (object)accountService.ServiceCost.Value : DBNull.Value },
                };
        }

        public List<AccountService> GetAccountServices(Account account)
        {
            var l = GetAllRows(AccountServiceTable, RowToAccountService, "account_id = " + account.Id);
            // RowToAccountService leaves Account unset, so the owner is attached here.
            foreach (AccountService accountService in l)
            {
                accountService.Account = account;
            }
            return l;
        }

        private Dictionary<string, object> GetAccountMediaplanParams(AccountMediaPlan accMp)
        {
            // mediaplan_id is added only when a plan is attached; otherwise the key is absent from
            // the map rather than set to DBNull.
            var res = new Dictionary<string, object>();
            res.Add("account_id", accMp.Account.Id);
            if (accMp.MediaPlan != null)
            {
                res.Add("mediaplan_id", accMp.MediaPlan.Id);
            }

            return res;
        }

        /// <summary>
        /// Appends PaymentsSum and organizationName columns and fills them per row; the columns are
        /// added before the loop because the loop writes into them.
        /// </summary>
        private DataTable modifyView(DataTable table)
        {
            var payCol = new DataColumn("PaymentsSum", typeof (decimal));
            table.Columns.Add(payCol);

            var organizationname = new DataColumn("organizationName", typeof(string));
            table.Columns.Add(organizationname);

            foreach (DataRow row in table.Rows)
            {
                decimal sum = new decimal(0);
                // Each row reloads its full account through GetAccount, covenantee and links
                // included, to fetch its payments, so cost grows with the number of rows; the
                // payment prices are summed, e.g. 100 and 50 give 150.
                List<Payment> payments = GetPayments(GetAccount((int)row["id"]));
                foreach (Payment payment in payments)
                {
                    sum += payment.Price;
                }

                // organizationName starts empty and stays empty when organization_id is NULL or
                // the lookup throws, since the empty catch swallows any error, including a missing
                // row at Rows[0].
                row["organizationName"] = "";
                if (row["organization_id"] != System.DBNull.Value)
                {
                    try
                    {
                        DataTable org_tbl = Select("SELECT * FROM " + OrganizationsTable + " WHERE id = " + (int)row["organization_id"]);
                        row["organizationName"] = org_tbl.Rows[0]["name"];
                    }
                    catch
                    { }
                }

               
                row["PaymentsSum"] = sum;

            }

            return table;

        }

        /// <summary>
        /// Same view as the unfiltered list but restricted to one covenantee; it repeats the column
        /// adding of modifyView inline so it can also add an AmountWithVat column when VAT is
        /// enabled.
        /// </summary>
        internal DataTable CreateAccountsTableView(long covenanteeId)
        {
            string q =
                @"select mp_accounts.id,
                         mp_accounts.number,
                         mp_accounts.date,
						 mp_accounts.organization_id,
                         mp_accounts.price AS Total,
                         mp_account_mediaplans.mediaplan_id as mediaplan_id,
	                     mp_mediaplans.name as mediaplanName
						 from mp_accounts 
						 left join mp_account_mediaplans on mp_accounts.id = mp_account_mediaplans.account_id
						 left join mp_mediaplans on mp_account_mediaplans.mediaplan_id = mp_mediaplans.id
                         where mp_accounts.covenantee_id = " + covenanteeId;

            DataTable table = Select(q);
            GroupAccountItems(table);
            var payCol = new DataColumn();
            payCol.ColumnName = "PaymentsSum";
            payCol.DataType = typeof(decimal);
            table.Columns.Add(payCol);

            var organizationname = new DataColumn();
            organizationname.ColumnName = "organizationName";
            organizationname.DataType = typeof(string);
            table.Columns.Add(organizationname);

            if (component.Settings.VatEnabled)
            {
                var colVat = new DataColumn();
                colVat.ColumnName = "AmountWithVat";
                colVat.DataType = typeof(decimal);
                table.Columns.Add(colVat);
            }


            foreach (DataRow row in table.Rows)
            {
                decimal sum = new decimal(0);
                List<Payment> payments = GetPayments(GetAccount((int)row["id"]));
                foreach (Payment payment in payments)
                {
                    sum += payment.Price;
                }

                row["organizationName"] = "";
                if (row["organization_id"] != System.DBNull.Value)
                {
                    try
                    {
                        DataTable org_tbl = Select("SELECT * FROM " + OrganizationsTable + " WHERE id = " + (int)row["organization_id"]);
                        row["organizationName"] = org_tbl.Rows[0]["name"];
                    }
                    catch
                    { }
                }

                row["PaymentsSum"] = sum;
                if (component.Settings.VatEnabled)
                {
                    // VAT is applied to the payments sum, not to Total: with VatCoeff 0.2 and
                    // payments of 150, AmountWithVat is 150 * 1.2 = 180.
                    var amountWithVat = sum*(component.Settings.VatCoeff + 1);
                    row["AmountWithVat"] = amountWithVat;
                }
            }

            return table;
        }

        internal void DeleteAccount(Account account)
        {
            // Only the mp_accounts row is targeted by this call.
            ExecuteDeleteQuery(AccountsTable, "id = " + account.Id);
        }

        internal void DeleteAccountService(AccountService accountService)
        {
            ExecuteDeleteQuery(AccountServiceTable, "id = " + accountService.Id);
        }

        internal void DeleteAccountMediaplan(AccountMediaPlan accountMediaplan)
        {
            ExecuteDeleteQuery(AccountMediaplansTable, "id = " + accountMediaplan.Id);
        }

        /// <summary>
        /// Users owning the given media plan, found through the owners link table joined to USERS
        /// and mapped by RowToUser.
        /// </summary>
        internal List<User> OwnersGet(int id_mediaplan)
        {
            var query = new StringBuilder();
            query.AppendLine("Select");
            query.AppendLine("u.*");
            query.AppendLine(string.Format("from {0} mp", OwnersMediaplansTable));
            query.AppendLine("JOIN USERS u ON mp.id_user = u.id");
            query.AppendLine(string.Format("where mp.id_mediaplan = {0}", id_mediaplan));

            var tbl = Select(query.ToString());
            var list = ConvertRows(tbl, RowToUser);
            return list;
        }
        /// <summary>
        /// Replaces a media plan's owners: the batch first deletes every existing link for the
        /// plan, then, if any owners are given, inserts one row per owner in a single multi-row
        /// INSERT.
        /// </summary>
        internal void OwnersSave(int id_mediaplan, IEnumerable<User> _ownersOfMediaplan)
        {
            var query = new StringBuilder();
            query.AppendLine(string.Format("delete from {0} where id_mediaplan = {1};", OwnersMediaplansTable, id_mediaplan));

            // The enumerable is materialised once so Count and the loop see the same items.
            var owners = _ownersOfMediaplan.ToList();
            if (owners.Count > 0)
            {
                query.AppendLine(string.Format("INSERT INTO {0} (id_mediaplan, id_user) VALUES", OwnersMediaplansTable));
                foreach (var owner in owners)
                {
                    // Each tuple ends with a comma, so owners 7 and 9 for plan 1 leave the text
                    // ending "(1, 7),(1, 9),".
                    query.AppendFormat("({0}, {1}),", id_mediaplan, owner.Id);
                }
            }
            // Trim strips that trailing comma; with no owners the text ends after the DELETE
            // statement, and running it clears all owners of the plan.
            string q = query.ToString().Trim(new char[] { ',' });
            Query(q);
        }
    }
}
