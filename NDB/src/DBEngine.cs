/*
 * Reads and writes links between media item rows and the catalogue of link types, using SQL Server
 * through SqlClient. Each public method opens and disposes its own connection from
 * ConnectionString, so that string must be set before any call and is the only state the methods
 * share. Methods that change several rows do it inside one transaction on a single reused
 * SqlCommand, setting values through AddParamToCommand. When a row fails, the exception is wrapped
 * and the finally block rolls the whole batch back. Links sit in ph_to_ph (source ph_id, target
 * ph_link, link_type, order), and link types sit in ph_link_types, keyed by numeric id with a text
 * str_id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;

using NDBAPI;
using D3Model;

namespace NDB
{

    public class DBEngine : IMdbEngine, IMdbLinkTypeOperations
    {


        #region Public Members
        #region Public Members: properties

        /// <summary>
        /// Specify a connection to a SQL
        /// </summary>
        public string ConnectionString { get; set; }

        #endregion Public Members: properties

        #region Public Members: methods

        #region Public Members: methods03

        /// <summary>
        /// Returns the links that start at source_item as DbLink objects, each holding the target
        /// id, the order and the link type's str_id, sorted by order. An item with no links gives
        /// an empty array, not null. Any failure while reading is rethrown as a new Exception that
        /// keeps the original as InnerException.
        /// </summary>
        public IDbLink[] GetLinkedMediaItems(IDbItem source_item)
        {
            var linkInfos = new List<IDbLink>();
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = connection.CreateCommand();
                    // The join with ph_link_types keeps only links whose link type row still
                    // exists, and the link type is read back as its str_id.
                    command.CommandText =
                        "SELECT ph_link, link_type, [order], str_id, name " +
                        "FROM ph_to_ph, ph_link_types " +
                        "WHERE ph_id=@ph_id AND ph_to_ph.link_type=ph_link_types.id";

                    // The unsigned item id is passed as int, the same way every other method here
                    // passes item ids.
                    AddParamToCommand(command, "@ph_id", (int)source_item.DbIdentity);
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var linkInfo = new DbLink();
                            // The DbLink parameterless constructor has already created LinkedItem,
                            // so its id can be set in place.
                            linkInfo.LinkedItem.DbIdentity = Convert.ToUInt32(reader["ph_link"]);
                            linkInfo.Order = Convert.ToInt32(reader["order"]);
                            linkInfo.LinkType = Convert.ToString(reader["str_id"]);
                            linkInfos.Add(linkInfo);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("GetLinkedMediaItems error", ex);
                }

            }
            //Sort
            linkInfos.Sort((x, y) => x.Order - y.Order);
            // The sort runs after the connection is closed. Orders 3, 1, 2 come back as 1, 2, 3.
            // List.Sort is not stable, so links that share an order may come back in either
            // sequence.
            return linkInfos.ToArray();
        }

        #endregion Public Members: methods03

        #region Public Members: methods04

        /// <summary>
        /// Deletes, in one transaction, the link from source_item to each item in linked_items. If
        /// any DELETE affects no row, the method throws and every delete in the batch is rolled
        /// back, so the listed links are removed together or not at all.
        /// </summary>
        public void RemoveLinkedMediaItems(IDbItem source_item, IEnumerable<IDbItem> linked_items)
        {
            bool successfully = false;
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlTransaction transaction = null;
                try
                {
                    connection.Open();
                    transaction = connection.BeginTransaction();

                    SqlCommand command = connection.CreateCommand();
                    command.Transaction = transaction;

                    // The source id is the same for every row, so it is set once before the loop.
                    // @ph_link and @id are overwritten on each pass.
                    AddParamToCommand(command, "@ph_id", (int)source_item.DbIdentity);

                    foreach (IDbItem item in linked_items)
                    {
                        // The text is reset on each pass because the previous pass left the DELETE
                        // statement in place.
                        command.CommandText =
                        "SELECT id FROM ph_to_ph WHERE ph_id=@ph_id AND ph_link=@ph_link";
                        AddParamToCommand(command, "@ph_link", (int)item.DbIdentity);
                        // ExecuteScalar returns null when no link row matches, so the DELETE is
                        // only prepared when a matching link id is found.
                        object id = command.ExecuteScalar();
                        if (id != null)
                        {
                            //If item is in DB already
                            int link_id = Convert.ToInt32(id);
                            command.CommandText = "DELETE FROM ph_to_ph WHERE id=@id";
                            AddParamToCommand(command, "@id", link_id);
                        }
                        int row_count = command.ExecuteNonQuery();
                        if (row_count == 0)
                        {
                            throw new Exception("delete error");
                        }
                    }
                    // The flag tells the finally block whether to roll back. It is set only after
                    // every item has been handled.
                    successfully = true;

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // The original error stays as InnerException. The rollback itself happens in
                    // the finally block below.
                    throw new Exception("RemoveLinkedMediaItems error", ex);
                }
                finally
                {
                    if (!successfully)
                    {
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                    }
                }
            }
        }

        #endregion Public Members: methods04

        /// <summary>
        /// Counts the links from any of source_ids whose target still has a row in ph, because of
        /// the inner join. Null or empty input returns 0 without opening a connection. Ids are
        /// rendered into the IN list, so items 4, 7 and 9 give "WHERE ph_id in (4,7,9)". Errors are
        /// not wrapped here, unlike the readers above.
        /// </summary>
        public int GetCountRelatedMediaItems(IEnumerable<IDbItem> source_ids)
        {
            int result = 0;
            if (source_ids == null || !source_ids.Any())
            {
                return result;
            }
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();

                // DbIdentity is a uint, so each value renders as plain digits separated by commas.
                string ids = String.Join(",", from i in source_ids select i.DbIdentity);

                string strCommand =
                    String.Format(
                                                   @"SELECT COUNT(*)
                                               FROM [ph_to_ph] AS pl 
                                               INNER JOIN ph ON pl.ph_link = ph.id 
                                               WHERE ph_id in ({0})",
                                            ids
                                                   );

                using (SqlCommand command = new SqlCommand(strCommand, connection))
                {
                    // The cast expects COUNT(*) to come back as an int.
                    result = (int)command.ExecuteScalar();
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the media items linked from any of source_ids, each carrying the target id and
        /// its FileName from ph. Rows are ordered by link order across all sources together, not
        /// grouped by source. The method returns null, not an empty list, both for null or empty
        /// input and when no row matches.
        /// </summary>
        public IEnumerable<IMediaItem> GetRelatedMediaItems(IEnumerable<IDbItem> source_ids)
        {
            List<IMediaItem> result = null;
            if (source_ids == null || !source_ids.Any())
            {
                return result;
            }
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                try
                {
                    connection.Open();

                    string ids = String.Join(",", from i in source_ids select i.DbIdentity);

                    string strCommand =
                        String.Format(
                                                       @"SELECT pl.[ph_link], ph.[FileName] 
                                                   FROM [ph_to_ph] AS pl 
                                                   INNER JOIN ph ON pl.ph_link = ph.id 
                                                   WHERE ph_id in ({0})
                                                   ORDER BY [pl].[order]",
                                                ids
                                                       );

                    using (SqlCommand command = new SqlCommand(strCommand, connection))
                    {
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            if (reader.HasRows)
                            {
                                // The list is created only when rows exist, which is why no match
                                // yields null.
                                result = new List<IMediaItem>();
                            }
                            while (reader.Read())
                            {
                                MediaItem mi = new MediaItem();
                                // GetInt32 expects an int column. The value is then cast to the
                                // uint that DbIdentity holds.
                                mi.DbItem.DbIdentity = (uint)reader.GetInt32(0);
                                mi.Location.LocationPath = reader.GetString(1);
                                result.Add(mi);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("GetMediaItems error", ex);
                }
            }
            return result;
        }

        /// <summary>
        /// Loads media items by ph.id, building each one through the internal MediaItem
        /// constructor. The ids {5, 12} become "in (5,12)". Ids with no row are simply absent from
        /// the result. There is no ORDER BY, so rows come in whatever order the server returns
        /// them. Null or empty input, or no match, yields null. Errors are not wrapped.
        /// </summary>
        public IEnumerable<IMediaItem> GetMediaItems(int[] mediaItemIDs)
        {
            List<IMediaItem> result = null;
            if (mediaItemIDs == null || !mediaItemIDs.Any())
            {
                return result;
            }
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                string strCommand =
                    string.Format("SELECT ph.id, ph.filename FROM [ph] AS ph WHERE ph.id in ({0})",
                        string.Join(",", mediaItemIDs)
                    );
                using (SqlCommand command = new SqlCommand(strCommand, connection))
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        if (reader.HasRows)
                        {
                            result = new List<IMediaItem>();
                        }
                        while (reader.Read())
                        {
                            int id = reader.GetInt32(0);
                            string path = reader.GetString(1);
                            result.Add(new MediaItem(id, path));
                        }
                    }
                }
            }
            return result;
        }

        #endregion Public Members: methods


        #endregion Public Members

        #region Private Members

        #region Private Members: methods

        #region Private Members: methods01

        /// <summary>
        /// Lets one SqlCommand be reused across loop passes. The first call for a name adds the
        /// parameter through AddWithValue, which takes its SQL type from that first value. Later
        /// calls only replace Value, so the command never holds two parameters with the same name.
        /// </summary>
        private void AddParamToCommand(SqlCommand command, string Name, object Value)
        {
            int i = command.Parameters.IndexOf(Name);
            if (i < 0)
            {
                command.Parameters.AddWithValue(Name, Value);
            }
            else
            {
                command.Parameters[Name].Value = Value;
            }
        } 
        #endregion Private Members: methods01

        #endregion Private Members: methods

        #endregion Private Members

        #region Implementation of IMdbLinkOperations

        /// <summary>
        /// Adds or updates links from source_item. For each link, it looks up the ph_link_types id
        /// for the link's LinkType text. It then updates order and type on an existing (ph_id,
        /// ph_link) row, or inserts a new row. Links not listed are left untouched. An unknown link
        /// type throws, and the whole batch is rolled back.
        /// </summary>
        public void UpdateLinkedMediaItems(IDbItem source_item, IEnumerable<IDbLink> linked_items)
        {
            bool successfully = false;
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlTransaction transaction = null;
                try
                {
                    connection.Open();
                    transaction = connection.BeginTransaction();

                    SqlCommand command = connection.CreateCommand();
                    command.Transaction = transaction;

                    foreach (IDbLink item in linked_items)
                    {
                        // All values are set first, because the three statements below share this
                        // one parameter collection.
                        AddParamToCommand(command, "@ph_id", (int)source_item.DbIdentity);
                        AddParamToCommand(command, "@ph_link", (int)item.LinkedItem.DbIdentity);
                        AddParamToCommand(command, "@order", item.Order);
                        AddParamToCommand(command, "@str_id", item.LinkType);

                        {
                            // The type is looked up once per link, so links in one call may carry
                            // different types.
                            command.CommandText = "SELECT id FROM ph_link_types WHERE str_id=@str_id";
                            object id = command.ExecuteScalar();
                            if (id == null)
                            {
                                throw new Exception("Unknown link type");
                            }

                            int link_type_id = Convert.ToInt32(id);
                            // This value is used by whichever statement follows, the UPDATE or the
                            // INSERT.
                            AddParamToCommand(command, "@link_type", link_type_id);
                        }

                        command.CommandText =
                        "SELECT id FROM ph_to_ph WHERE ph_id=@ph_id AND ph_link=@ph_link";
                        object x = command.ExecuteScalar();
                        if (x != null)
                        {
                            //If item is in DB already
                            int link_id = Convert.ToInt32(x);
                            command.CommandText =
                                "UPDATE ph_to_ph SET [order]=@order, [link_type]=@link_type WHERE id=@id";
                            AddParamToCommand(command, "@id", link_id);
                        }
                        else
                        {
                            // No link from this source to this target exists yet, so a new row is
                            // added.
                            command.CommandText =
                                "INSERT ph_to_ph(ph_id, ph_link, link_type, [order]) VALUES (@ph_id, @ph_link, @link_type, @order)";
                        }
                        command.ExecuteNonQuery();
                    }
                    successfully = true;

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    throw new Exception("UpdateLinkedMediaItems error", ex);
                }
                finally
                {
                    if (!successfully)
                    {
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                    }
                }
            }
        }

        #endregion // Implementation of IMdbLinkOperations


        #region Implementation of ILinkTypeOperations

        /// <summary>
        /// Returns every row of ph_link_types as a LinkTypeItem holding its id, str_id and name. An
        /// empty table gives an empty array.
        /// </summary>
        public ILinkTypeItem[] GetLinkTypeItems()
        {
            var result = new List<ILinkTypeItem>();
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = connection.CreateCommand();
                    command.CommandText = "SELECT id, str_id, name FROM [ph_link_types]";

                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            uint id = Convert.ToUInt32(reader["id"]);
                            string str_id = Convert.ToString(reader["str_id"]);
                            string name = Convert.ToString(reader["name"]);

                            var item = new LinkTypeItem(id, str_id, name);
                            result.Add(item);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("GetMediaItems error", ex);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Uses 0 from GetLinkTypeItemID as its not-found value.
        /// </summary>
        public bool ExistLinkTypeItem(string str_id)
        {
            return (this.GetLinkTypeItemID(str_id) != 0);
        }

        /// <summary>
        /// Looks up the id of a link type by its str_id on a separate connection. The method
        /// returns 0 when no row matches.
        /// </summary>
        public uint GetLinkTypeItemID(string str_id)
        {
            using (var connection = new SqlConnection(ConnectionString))
            {
                try
                {
                    connection.Open();
                    var command = connection.CreateCommand();
                    command.CommandText = "SELECT id FROM [ph_link_types] WHERE str_id=@str_id";
                    AddParamToCommand(command, "@str_id", str_id);
                    object id = command.ExecuteScalar();
                    if (id != null)
                    {
                        uint result = Convert.ToUInt32(id);
                        return result;
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("GetLinkTypeID error", ex);
                }
            }
            return 0;
        }

        /// <summary>
        /// Saves link types in one transaction. An item with DbIdentity above 0 updates the row
        /// with that id. An item with id 0 is inserted, the INSERT names no id, and the new id is
        /// not written back into the item. The method returns true after a commit; on a failure it
        /// throws instead of returning false.
        /// </summary>
        public bool UpdateLinkTypeItems(ILinkTypeItem[] linkTypeItems)
        {
            bool successfully = false;
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlTransaction transaction = null;
                try
                {
                    connection.Open();
                    transaction = connection.BeginTransaction();

                    SqlCommand command = connection.CreateCommand();
                    command.Transaction = transaction;

                    foreach (ILinkTypeItem item in linkTypeItems)
                    {
                        // @id is set even on insert passes; the INSERT text does not reference it.
                        AddParamToCommand(command, "@id", (int)item.DbItem.DbIdentity);
                        AddParamToCommand(command, "@str_id", item.Str_id);
                        AddParamToCommand(command, "@name", item.Name);

                        //Update
                        if (item.DbItem.DbIdentity > 0)
                        {
                            command.CommandText =
                                "UPDATE ph_link_types SET [str_id]=@str_id, [name]=@name WHERE id=@id";
                            // The update must touch exactly one row. No matching id aborts the
                            // whole batch.
                            if (command.ExecuteNonQuery() != 1)
                            {
                                throw new Exception("Error after update");
                            }
                        }
                        else//Insert
                        {

                            command.CommandText =
                                "INSERT ph_link_types(str_id, [name]) VALUES (@str_id, @name)";
                            if (command.ExecuteNonQuery() == 0)
                            {
                                throw new Exception("Error after insert");
                            }
                        }
                    }
                    successfully = true;

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    throw new Exception("UpdateLinkTypeItems error", ex);
                }
                finally
                {
                    if (!successfully)
                    {
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                    }
                }
            }
            return successfully;
        }

        /// <summary>
        /// Deletes link types by id in one transaction. Any id that matches no row aborts the batch
        /// and rolls back every delete. The method returns true after a commit and throws on
        /// failure. Links in ph_to_ph that use a removed type are not deleted here, but
        /// GetLinkedMediaItems stops returning them because of its join.
        /// </summary>
        public bool RemoveLinkTypeItems(IDbItem[] items)
        {
            bool successfully = false;
            using (var connection = new SqlConnection(ConnectionString))
            {
                SqlTransaction transaction = null;
                try
                {
                    connection.Open();
                    transaction = connection.BeginTransaction();
                    var command = connection.CreateCommand();
                    command.Transaction = transaction;

                    foreach (var item in items)
                    {
                        command.CommandText = "DELETE FROM ph_link_types WHERE id=@id";
                        AddParamToCommand(command, "@id", (int)item.DbIdentity);

                        if (command.ExecuteNonQuery() == 0)
                        {
                            throw new Exception("delete error");
                        }
                    }
                    successfully = true;

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    throw new Exception("RemoveLinkedMediaItems error", ex);
                }
                finally
                {
                    if (!successfully)
                    {
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                    }
                }
            }
            return successfully;
        }
        #endregion
    }

}
