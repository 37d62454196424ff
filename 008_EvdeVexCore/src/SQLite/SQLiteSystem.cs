/*
 * Saves and loads settings objects by mapping their simple properties to table columns. Each
 * public method names a table and an optional key column and passes the work to Select or Replace.
 * Both of these open a fresh connection through Open, which creates the table when it is absent,
 * and both run under locker, so these methods never overlap. Every row carries the
 * ApplicationType's name in the App column, which lets several application types share the file. A
 * save deletes the matching rows and inserts the new ones in one transaction, so it replaces
 * rather than updates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.Models;
using Microsoft.Data.Sqlite;

namespace EvdeVex.Connection.SQLite
{
    /// <summary>
    /// Local settings store: one SQLite file beside the program. Each model is kept in a table of
    /// its own name whose columns are the model's public properties, plus the application type
    /// (and the template ID for templates). Tables are created on first use.
    /// </summary>
    public static class SQLiteSystem
    {
        /// <summary>
        /// Every Open call reads this path, so changing it before the first call moves the whole
        /// store; tables are created in a new file as they are first used.
        /// </summary>
        public static string DatabasePath = Path.Combine(AppContext.BaseDirectory, "ApolloPro.db");

        /// <summary>
        /// Guards every Select and Replace; C# locks are re-entrant, so SaveCentralDevicePortInfos
        /// can hold the lock around its own Select and Replace on the same thread.
        /// </summary>
        private static readonly object locker = new object();

        #region Login settings

        public static List<UserInfo> GetUserInfos(ApplicationType type)
        {
            // Returns every stored user of this application type in insertion order.
            return Select<UserInfo>("UserInfo", type, null, null);
        }

        public static void SaveUserInfos(ApplicationType type, string username, string password, bool isRemeberPass, bool isAutologin)
        {
            UserInfo info = new UserInfo() { UserName = username, Password = password, IsRemeberPassword = isRemeberPass, IsAutoLogin = isAutologin };
            // Keyed on UserName, so saving a user again replaces that user's single row and leaves
            // other users' rows alone.
            Replace("UserInfo", type, "UserName", username, new[] { info });
        }

        public static LastLoginInfo GetLastLoginInfo(ApplicationType type)
        {
            // With no row yet, a LastLoginInfo with default values comes back, so callers never
            // get null.
            return Select<LastLoginInfo>("LastLoginInfo", type, null, null).FirstOrDefault() ?? new LastLoginInfo();
        }

        public static void SaveLastLoginInfo(ApplicationType type, string username, string host, string port, int language)
        {
            LastLoginInfo info = new LastLoginInfo() { UserName = username, Host = host, Port = port, Language = language };
            // With no key, all rows of this application type are deleted first, so the table keeps
            // at most one row per type.
            Replace("LastLoginInfo", type, null, null, new[] { info });
        }

        public static void SaveLastLanguageInfo(ApplicationType type, int language)
        {
            // This read-modify-write keeps the other stored fields and changes only the language.
            LastLoginInfo info = GetLastLoginInfo(type);
            info.Language = language;
            Replace("LastLoginInfo", type, null, null, new[] { info });
        }

        #endregion

        #region Central control card

        public static bool SaveInfraredFiles(ApplicationType type, CentralInfraredFile file)
        {
            // The file row is replaced first, then the key items are stored with FileID equal to
            // the file's ID. If the item type has no FileID property, Replace adds that column and
            // writes the value itself. The result returned is that of the second Replace.
            Replace("CentralInfraredFile", type, "ID", file.ID, new[] { file });
            return Replace("InfraredFileKeyItem", type, "FileID", file.ID, file.KeyIDKeyItemMapping.Values);
        }

        public static List<InfraredFileKeyItem> GetInfraredFileItems(ApplicationType type)
        {
            return Select<InfraredFileKeyItem>("InfraredFileKeyItem", type, null, null);
        }

        public static bool SaveCentralDeviceInfos(ApplicationType type, CentralDevice device)
        {
            // Ports are stored with the device's ID in the column ID, so all ports of one device
            // share that value and are told apart by PortID.
            Replace("CentralDevicePort", type, "ID", device.ID, device.PortIDPortItemMapping.Values);
            return Replace("CentralDevice", type, "ID", device.ID, new[] { device });
        }

        public static bool DeleteCentralDeviceInfos(ApplicationType type, CentralDevice device)
        {
            // Empty arrays make Replace only delete: first the device's ports, then its row, each
            // in its own transaction.
            Replace("CentralDevicePort", type, "ID", device.ID, new CentralDevicePort[0]);
            return Replace("CentralDevice", type, "ID", device.ID, new CentralDevice[0]);
        }

        public static List<CentralDevice> GetCentralDeviceInfosList(ApplicationType type)
        {
            List<CentralDevice> devices = Select<CentralDevice>("CentralDevice", type, null, null);
            // The port dictionary is not a stored column, since only string, int, bool, byte[] and
            // enum properties are. Each port the newly built device object holds is therefore
            // filled from the CentralDevicePort table.
            foreach (CentralDevice device in devices)
                foreach (CentralDevicePort port in device.PortIDPortItemMapping.Values)
                    GetCentralDevicePortInfos(type, port);
            return devices;
        }

        public static bool SaveCentralDevicePortInfos(ApplicationType type, CentralDevicePort port)
        {
            lock (locker)
            {
                // Reading, swapping and rewriting all ports of the device under one lock keeps
                // another thread's save of a different port from being lost in between. Stored
                // ports 1, 2, 3 and a save of port 2 leave rows 1, 3, 2.
                List<CentralDevicePort> ports = Select<CentralDevicePort>("CentralDevicePort", type, "ID", port.ID);
                ports.RemoveAll(p => p.PortID == port.PortID);
                ports.Add(port);
                return Replace("CentralDevicePort", type, "ID", port.ID, ports);
            }
        }

        /// <summary>
        /// Fills the port with its stored settings (matched by device ID and port ID).
        /// </summary>
        public static void GetCentralDevicePortInfos(ApplicationType type, CentralDevicePort port)
        {
            // Rows are matched by device ID in SQL and by PortID in memory.
            CentralDevicePort stored = Select<CentralDevicePort>("CentralDevicePort", type, "ID", port.ID).FirstOrDefault(p => p.PortID == port.PortID);
            // Without a stored row the port keeps its current values; otherwise every column
            // property is copied over, including ID and PortID, which already match.
            if (stored != null)
                foreach (PropertyInfo property in Columns(typeof(CentralDevicePort)))
                    property.SetValue(port, property.GetValue(stored));
        }

        public static List<CentralUIItem> GetCentralUIPageItemLists(ApplicationType type)
        {
            return Select<CentralUIItem>("CentralUIItem", type, null, null);
        }

        public static bool SaveCentralUIPageItemLists(ApplicationType type, List<CentralUIItem> lists)
        {
            // There is no key, so the whole page list of this application type is replaced; an
            // empty list clears it.
            return Replace("CentralUIItem", type, null, null, lists);
        }

        public static List<CentralUIItem> GetCentralUITempleteItemLists(ApplicationType type)
        {
            // Returns the items of all templates together; an item's template can only be read
            // back from it if the item type has its own TempleteID property.
            return Select<CentralUIItem>("CentralUITempleteItem", type, null, null);
        }

        public static bool SaveCentralUITempleteItemLists(ApplicationType type, int templeteID, List<CentralUIItem> lists)
        {
            // Only the rows of this template ID are replaced, so other templates stay as they are.
            return Replace("CentralUITempleteItem", type, "TempleteID", templeteID, lists);
        }

        public static bool DeleteCentralUITempleteItems(ApplicationType type, int templeteID)
        {
            return Replace("CentralUITempleteItem", type, "TempleteID", templeteID, new CentralUIItem[0]);
        }

        public static DeviceMacInfo GetLastMacValues(ApplicationType type)
        {
            // Rows come back in rowid order, so LastOrDefault picks the row with the highest
            // rowid, normally the one inserted last. An empty table gives a new DeviceMacInfo.
            return Select<DeviceMacInfo>("DeviceMacInfo", type, null, null).LastOrDefault() ?? new DeviceMacInfo();
        }

        public static bool SaveDeviceMacInfos(ApplicationType type, DeviceMacInfo macInfo)
        {
            // Keyed on ID, so each ID keeps a single row.
            return Replace("DeviceMacInfo", type, "ID", macInfo.ID, new[] { macInfo });
        }

        #endregion

        #region Central configuration

        public static List<CentralConfigUIItem> GetCentralConfigUIPageItemLists(ApplicationType type)
        {
            return Select<CentralConfigUIItem>("CentralConfigUIItem", type, null, null);
        }

        public static bool SaveCentralConfigUIPageItemLists(ApplicationType type, List<CentralConfigUIItem> lists)
        {
            return Replace("CentralConfigUIItem", type, null, null, lists);
        }

        public static List<CentralConfigUIItem> GetCentralConfigUITempleteItemLists(ApplicationType type)
        {
            return Select<CentralConfigUIItem>("CentralConfigUITempleteItem", type, null, null);
        }

        public static bool SaveCentralConfigUITempleteItemLists(ApplicationType type, int templeteID, List<CentralConfigUIItem> lists)
        {
            // Uses the same template-keyed replacement as the central control card templates, in a
            // separate table.
            return Replace("CentralConfigUITempleteItem", type, "TempleteID", templeteID, lists);
        }

        public static bool DeleteCentralConfigUITempleteItems(ApplicationType type, int templeteID)
        {
            return Replace("CentralConfigUITempleteItem", type, "TempleteID", templeteID, new CentralConfigUIItem[0]);
        }

        #endregion

        #region Storage

        private static List<PropertyInfo> Columns(Type model)
        {
            // Only readable and writable properties of these types are stored. Any other property,
            // such as a collection or a double, is neither written nor read back and keeps
            // whatever the constructor gives it.
            return model.GetProperties().Where(p => p.CanRead && p.CanWrite && (p.PropertyType == typeof(string) || p.PropertyType == typeof(int)
                || p.PropertyType == typeof(bool) || p.PropertyType == typeof(byte[]) || p.PropertyType.IsEnum)).ToList();
        }

        private static SqliteConnection Open(string table, Type model, string key)
        {
            // A new connection is made on each call; Select and Replace dispose it when they
            // finish.
            SqliteConnection connection = new SqliteConnection("Data Source=" + DatabasePath);
            connection.Open();
            IEnumerable<string> columns = new[] { "App" }.Concat(Columns(model).Select(p => p.Name));
            // A key that is not a model property still needs a column to filter on and store the
            // key value in.
            if (key != null && !columns.Contains(key))
                columns = columns.Append(key);
            SqliteCommand create = connection.CreateCommand();
            // Columns are declared without types, which SQLite accepts. IF NOT EXISTS makes this a
            // no-op once the table exists, so an existing table is left with the columns it was
            // created with.
            create.CommandText = string.Format("CREATE TABLE IF NOT EXISTS {0} ({1})", table, string.Join(", ", columns.Select(c => "\"" + c + "\"")));
            create.ExecuteNonQuery();
            return connection;
        }

        /// <summary>
        /// Reads the rows of the application type (and of the key value, if a key is given).
        /// </summary>
        private static List<T> Select<T>(string table, ApplicationType type, string key, object value) where T : new()
        {
            List<T> list = new List<T>();
            lock (locker)
            {
                using (SqliteConnection connection = Open(table, typeof(T), key))
                {
                    SqliteCommand command = connection.CreateCommand();
                    // ORDER BY rowid keeps insertion order, which GetLastMacValues and the
                    // first-row getters depend on.
                    command.CommandText = "SELECT * FROM " + table + " WHERE App = @app" + (key == null ? "" : " AND \"" + key + "\" = @key") + " ORDER BY rowid";
                    command.Parameters.AddWithValue("@app", type.ToString());
                    // This parameter is added even when the SQL has no @key; in that case it is
                    // simply unused.
                    command.Parameters.AddWithValue("@key", value ?? DBNull.Value);
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            T item = new T();
                            foreach (PropertyInfo property in Columns(typeof(T)))
                            {
                                object cell = reader[property.Name];
                                // A NULL cell, for example from a null string saved earlier,
                                // leaves the property at the value new T() gave it.
                                if (cell == DBNull.Value)
                                    continue;
                                Type target = property.PropertyType.IsEnum ? Enum.GetUnderlyingType(property.PropertyType) : property.PropertyType;
                                // SQLite returns integers as long, so ChangeType narrows them, and
                                // stored 0 or 1 becomes false or true for bools. An enum saved as
                                // 2 reads back as long 2, becomes int 2, and then becomes the enum
                                // member with value 2.
                                object converted = target == typeof(byte[]) ? cell : Convert.ChangeType(cell, target);
                                property.SetValue(item, property.PropertyType.IsEnum ? Enum.ToObject(property.PropertyType, converted) : converted);
                            }
                            list.Add(item);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Replaces the rows of the application type (and of the key value, if a key is given)
        /// with the items, in one transaction.
        /// </summary>
        private static bool Replace<T>(string table, ApplicationType type, string key, object value, IEnumerable<T> items)
        {
            lock (locker)
            {
                using (SqliteConnection connection = Open(table, typeof(T), key))
                using (SqliteTransaction transaction = connection.BeginTransaction())
                {
                    SqliteCommand delete = connection.CreateCommand();
                    // Deleting first makes each call a full replacement of the matching rows; with
                    // no items it only deletes.
                    delete.CommandText = "DELETE FROM " + table + " WHERE App = @app" + (key == null ? "" : " AND \"" + key + "\" = @key");
                    delete.Parameters.AddWithValue("@app", type.ToString());
                    delete.Parameters.AddWithValue("@key", value ?? DBNull.Value);
                    delete.ExecuteNonQuery();
                    List<PropertyInfo> columns = Columns(typeof(T));
                    // True when there is no key or the key is one of the model's own columns;
                    // otherwise the key value is added to each row as an extra column.
                    bool keyIsColumn = key == null || columns.Any(p => p.Name == key);
                    foreach (T item in items)
                    {
                        SqliteCommand insert = connection.CreateCommand();
                        List<string> names = new List<string>() { "App" };
                        // Parameters are numbered in step with names, so names[i] always pairs
                        // with @p{i}: App is @p0, and two columns get @p1 and @p2.
                        insert.Parameters.AddWithValue("@p0", type.ToString());
                        foreach (PropertyInfo property in columns)
                        {
                            names.Add(property.Name);
                            object cell = property.GetValue(item);
                            if (cell != null && property.PropertyType.IsEnum)
                                cell = Convert.ChangeType(cell, Enum.GetUnderlyingType(property.PropertyType));
                            insert.Parameters.AddWithValue("@p" + (names.Count - 1), cell ?? DBNull.Value);
                        }
                        if (!keyIsColumn)
                        {
                            names.Add(key);
                            insert.Parameters.AddWithValue("@p" + (names.Count - 1), value);
                        }
                        insert.CommandText = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", table,
                            string.Join(", ", names.Select(n => "\"" + n + "\"")), string.Join(", ", names.Select((n, i) => "@p" + i)));
                        insert.ExecuteNonQuery();
                    }
                    // Nothing is visible until this commit; if an insert throws, the transaction
                    // is disposed uncommitted and the delete is rolled back with it.
                    transaction.Commit();
                }
            }
            // Every path that does not throw returns true, so failures reach the caller as
            // exceptions, never as false.
            return true;
        }

        #endregion
    }
}
