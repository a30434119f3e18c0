/*
 * Loads active stores from a Firebird database and attaches their remote-access entries and notes
 * to them, all through one shared connection. GetStores opens the connection and runs three
 * queries in a fixed order: stores first, then remote entries, then notes. Each child row is
 * matched to an already loaded store by its store ID, so the store query must come first. The
 * connection is closed in the finally block, and whatever list was built up to that point is
 * returned. GetStoresAsync runs the same load as a task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using FirebirdSql.Data.FirebirdClient;
using VelveDor.Models;

namespace VelveDor
{
    public class DbService
    {
        /// <summary>
        /// Created once in the constructor; GetStores opens it at the start of each call and closes
        /// it at the end.
        /// </summary>
        FbConnection _connection;
        public DbService(string ConnectionString)
        {
            _connection = new FbConnection(ConnectionString);
        }
        public List<Store> GetStores()
        {
            var rValue = new List<Store>();
            try
            {
                _connection.Open();
                // Only rows whose isactive is true become stores, so child rows that belong to
                // inactive stores find no match later and are dropped.
                FbCommand cmd = new FbCommand(@"SELECT * FROM katasthma where isactive = True", _connection);
                FbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    var item = new Store();
                    item.ID = Convert.ToInt32(reader[reader.GetOrdinal("ID")]);
                    if (!reader.IsDBNull(reader.GetOrdinal("NAME"))) { item.Name = reader.GetString(reader.GetOrdinal("NAME")); }
                    // The phone number is appended to Name after a "\n\r" separator, so NAME "A"
                    // and THLEFONO "123" give "A\n\r123"; if NAME is null, Name becomes just the
                    // separator and the number.
                    if (!reader.IsDBNull(reader.GetOrdinal("THLEFONO"))) { item.Name += "\n\r" + reader.GetString(reader.GetOrdinal("THLEFONO")); }
                    if (!reader.IsDBNull(reader.GetOrdinal("TAGS"))) { item.Tags = reader.GetString(reader.GetOrdinal("TAGS")); }
                    
                    rValue.Add(item);

                }
                // Runs only after every store is in rValue, because each remote entry is attached
                // by looking up its store there.
                cmd = new FbCommand(@"SELECT * FROM ridb where isactive = true", _connection);
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    var item = new Remote();
                    item.ID = Convert.ToInt32(reader[reader.GetOrdinal("ID")]);
                    if (!reader.IsDBNull(reader.GetOrdinal("NAME"))) { item.Name = reader.GetString(reader.GetOrdinal("NAME")); }
                    if (!reader.IsDBNull(reader.GetOrdinal("AMMYID"))) { item.AmmyyID = reader.GetString(reader.GetOrdinal("AMMYID")); }
                    if (!reader.IsDBNull(reader.GetOrdinal("ADID"))) { item.AnydeskID = reader.GetString(reader.GetOrdinal("ADID")); }
                    if (!reader.IsDBNull(reader.GetOrdinal("TVID"))) { item.TeamviewerID = reader.GetString(reader.GetOrdinal("TVID")); }
                    if (!reader.IsDBNull(reader.GetOrdinal("AMPASS"))) { item.AmmyyPassword = reader.GetString(reader.GetOrdinal("AMPASS")); }
                    if (!reader.IsDBNull(reader.GetOrdinal("ADPASS"))) { item.AnydeskPassword = reader.GetString(reader.GetOrdinal("ADPASS")); }
                    if (!reader.IsDBNull(reader.GetOrdinal("TVPASS"))) { item.TeamviewerPassword = reader.GetString(reader.GetOrdinal("TVPASS")); }
                   

                    // If KAT_ID is null, StoreID keeps the default value Remote gives it, and the
                    // entry is attached only if some store has that ID.
                    if (!reader.IsDBNull(reader.GetOrdinal("KAT_ID"))) { item.StoreID = reader.GetInt32(reader.GetOrdinal("KAT_ID")); }

                    // Linear search per row; the first store with a matching ID gets the entry,
                    // and rows with no matching store are discarded. Add needs the store's Remotes
                    // list to exist.
                    var store = rValue.Where(a => a.ID.Equals(item.StoreID)).FirstOrDefault();
                    if(store != null)
                    {
                        store.Remotes.Add(item); 
                    }
                    
                }
                // Reads every note with no active filter; only notes whose KATASTHMA_ID matches a
                // loaded store are kept.
                cmd = new FbCommand(@"SELECT * FROM shmeiwseis", _connection);
                reader = cmd.ExecuteReader();
                while (reader.Read())                 
                {
                    var item = new Note();
                    item.ID = Convert.ToInt32(reader[reader.GetOrdinal("ID")]);
                    if (!reader.IsDBNull(reader.GetOrdinal("SHM"))) { item.Value = reader.GetString(reader.GetOrdinal("SHM")); }
                    if (!reader.IsDBNull(reader.GetOrdinal("DATETIME"))) { item.Created = reader.GetDateTime(reader.GetOrdinal("DATETIME")); }
                    if (!reader.IsDBNull(reader.GetOrdinal("TITLE"))) { item.Title = reader.GetString(reader.GetOrdinal("TITLE")); }
                    if (!reader.IsDBNull(reader.GetOrdinal("KATASTHMA_ID"))) { item.StoreID = reader.GetInt32(reader.GetOrdinal("KATASTHMA_ID")); }


                    var store = rValue.Where(a => a.ID.Equals(item.StoreID)).FirstOrDefault();
                    if (store != null)
                    {
                        store.Notes.Add(item);
                    }

                }
            }
            catch (Exception)
            {

            }
            finally
            {
                // Checks the state first, so a call where Open failed leaves nothing to close.
                if (_connection.State !=System.Data.ConnectionState.Closed)
                {
                    _connection.Close();
                }                
            }           
            // Holds every store read before any exception, which is an empty list if Open or the
            // first query fails.
            return rValue;
        }
        public async Task<List<Store>> GetStoresAsync()
        {
             // Awaits the load on a pool thread, so the caller's thread is free while it runs.
             return await Task.Factory.StartNew(GetStores);
           
        } 
    }
}
