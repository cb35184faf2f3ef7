using System.Linq.Expressions;
using BraroNix.Exceptions;
using BraroNix.Logging;
using SQLite;

namespace BraroNix.Database
{
    /// <summary>
    /// Contains general database functionality, see <see cref="IBaseDatabase"/> for more information
    /// Child classes should override the 'DatabaseVersion' property to return the correct version 
    /// number (e.g: An returned value of '2' would mean database version 2.0)
    /// Child classes should additionally override the following methods to custom define their 
    /// migration paths and to construct new tables when the database is initiated:
    /// CreateTables()
    /// UpgradeFromVersion()
    /// </summary> 
    public abstract class BaseDatabase : IBaseDatabase
    {
        /// <summary>
        /// Null until OpenConnection runs and again after CloseConnection; members read it through
        /// AsyncConnection, which throws while it is null.
        /// </summary>
        private SQLiteAsyncConnection? _asyncConnection;
        /// <summary>
        /// Set once by Dispose(bool), so Dispose followed by the finalizer closes the connection
        /// only once.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Database connection that can be used for transactions and operations
        /// Prefer the use of the 'OpenConnection' and 'CloseConnection' methods
        /// rather than using it directly
        /// </summary>
        protected SQLiteAsyncConnection AsyncConnection
        {
            // Every CRUD method reads this inside its try block, so calling one before Initialize
            // or after Dispose goes to HandleSQLException and returns that method's failure value.
            get => _asyncConnection ?? throw new NotInitializedException("Database connection is not open.");

            set => _asyncConnection = value;
        }

        /// <summary>
        /// Defines the version number of the database schema
        /// The database layer will automatically migrate the database if 
        /// necessary, so when integrating this layer into an app this 
        /// value can only be increased
        /// In production, the first version of a database should always 
        /// start at 1 and never lower
        /// </summary>
        protected virtual int DatabaseVersion { get; private set; } = 1;  // Start at 1

        /// <inheritdoc />
        public virtual void Initialize(string databasePath, string encryptionKey)
        {
            // This overload deletes a database that fails validation; pass false to get
            // SqlCipherDecryptionException instead.
            this.Initialize(databasePath, encryptionKey, true);
        }

        /// <inheritdoc />
        public virtual void Initialize(string databasePath, string encryptionKey, bool wipeInvalidDatabase)
        {
            // A version of 0 or less would match the 0 that UpgradeIfNeeded uses for a missing
            // version row, so a file with no row would be treated as current.
            if (this.DatabaseVersion < 1)  // Start at 1
            {
                throw new InvalidOperationException("Database version should be at least 1 or higher!");
            }

            // Read before CreateConnection, because building the connection opens the file and
            // creates it if absent.
            var existingDatabase = File.Exists(databasePath);
            var sqliteConnectionWithLock = this.CreateConnection(databasePath, encryptionKey, wipeInvalidDatabase);

            using (sqliteConnectionWithLock.Lock())
            {
                // Must exist before UpgradeIfNeeded reads it; CreateTable leaves an existing table
                // and its rows in place.
                sqliteConnectionWithLock.CreateTable<DbVersion>();
            }

            // If we are trying to update an existing database, do an upgrade
            // If we fail, run the code to handle this - which throws by default
            if (existingDatabase && !this.UpgradeIfNeeded(sqliteConnectionWithLock))
            {
                // The default throws DatabaseFailedUpgradeException; if an override returns, the
                // tables are created and the async connection is opened as below.
                this.HandleFailedUpgrade();
            }

            // A new file starts at the current schema, so record its version now
            if (!existingDatabase)
            {
                using (sqliteConnectionWithLock.Lock())
                {
                    sqliteConnectionWithLock.InsertOrReplace(new DbVersion
                    {
                        Id = 1,
                        Version = this.DatabaseVersion,
                    });
                }
            }

            // Always allow the child to set up their own tables
            this.CreateTables(sqliteConnectionWithLock);

            // CreateTables above runs on every open, after any upgrade, so child implementations
            // must accept tables that already exist. The locked connection is used only for setup;
            // all later work goes through the async connection opened next, with the same path and
            // key.
            sqliteConnectionWithLock.Close();

            // Re-open the connection using async methods
            this.OpenConnection(databasePath, encryptionKey);
        }

        /// <summary>
        /// Create the database connection
        /// </summary>
        /// <param name="databasePath"></param>
        /// <param name="encryptionKey"></param>
        /// <returns></returns>
        protected virtual SQLiteConnectionWithLock CreateConnection(string databasePath, string encryptionKey) => this.CreateConnection(databasePath, encryptionKey, true);

        /// <summary>
        /// Create the database connection
        /// </summary>
        /// <param name="databasePath"></param>
        /// <param name="encryptionKey"></param>
        /// <param name="wipeInvalidDatabase"></param>
        /// <returns></returns>
        protected virtual SQLiteConnectionWithLock CreateConnection(string databasePath, string encryptionKey, bool wipeInvalidDatabase)
        {
            // Validation, cipher migration and the optional wipe all happen in
            // Database.CreateConnection before the connection is built.
            var sqliteConnection = Database.CreateConnection(databasePath, encryptionKey, wipeInvalidDatabase);

            return sqliteConnection;
        }

        /// <summary>
        /// Create a database connection
        /// </summary>
        /// <param name="databasePath"></param>
        /// <param name="encryptionKey"></param>
        /// <returns></returns>
        protected virtual SQLiteAsyncConnection CreateAsyncConnection(string databasePath, string encryptionKey) => Database.CreateAsyncConnection(databasePath, encryptionKey);

        /// <summary>
        /// Determines whether a database upgrade is necessary
        /// It reads the latest version from the dbVersion table, if this version 
        /// number is lower than the current version then it performs the upgrade process
        /// </summary>
        /// <param name="sqliteConnectionWithLock"></param> 
        /// <returns>bool that represents the success of the request</returns>
        protected virtual bool UpgradeIfNeeded(SQLiteConnectionWithLock sqliteConnectionWithLock)
        {
            // 0 stands for a file without a version row, so any DatabaseVersion of 1 or more sends
            // such a file through the upgrade path.
            var dbVersion = 0; // Start at 0

            using (sqliteConnectionWithLock.Lock())
            {
                // Read the stored version, if the table holds a row yet
                var dbVersionTable = sqliteConnectionWithLock.Table<DbVersion>().FirstOrDefault();
                if (dbVersionTable != null)
                {
                    dbVersion = dbVersionTable.Version;
                }
            }

            // The existing database is ahead of the latest version defined in this code
            if (dbVersion > this.DatabaseVersion)
            {
                // No downgrade is attempted: a file written by newer code always throws here.
                throw new InvalidOperationException("Database version found is is higher than the latest version.");
            }

            // No upgrade needed
            if (dbVersion == this.DatabaseVersion)
            {
                return true;
            }

            // Run the upgrade path for the child
            if (dbVersion < this.DatabaseVersion)
            {
                // The child gets the stored version once and must step through every version up to
                // DatabaseVersion itself. For example, stored 1 with DatabaseVersion 3 calls
                // UpgradeFromVersion(connection, 1) once, which must cover 1 to 2 and 2 to 3.
                if (!this.UpgradeFromVersion(sqliteConnectionWithLock, dbVersion))
                {
                    // The stored version is left unchanged, so the next open starts again from the
                    // same version.
                    return false;
                }
            }

            using (sqliteConnectionWithLock.Lock())
            {
                // Fixed Id 1 keeps the table at a single row that InsertOrReplace overwrites. It
                // is written only after UpgradeFromVersion succeeded.
                sqliteConnectionWithLock.InsertOrReplace(new DbVersion
                {
                    Id = 1,
                    Version = this.DatabaseVersion,
                });
            }

            return true;
        }

        /// <summary>
        /// This method should be implemented if the database version is increased, 
        /// and the existing database is need to be upgraded
        /// The existing database version will be provided as the 'existingVersion' parameter
        /// </summary>
        /// <param name="sqliteConnectionWithLock"></param>
        /// <param name="existingVersion"></param>
        /// <returns>bool that represents the success of the request</returns>
        protected virtual bool UpgradeFromVersion(SQLiteConnectionWithLock sqliteConnectionWithLock, int existingVersion)
        {
            // Reports success without changing anything, so raising DatabaseVersion without
            // overriding this only changes the stored number.
            return true;
        }

        /// <summary>
        /// If the database fails to upgrade, for example if the 
        /// 'UpgradeFromVersion' returns false, this method will be called
        /// The default behaviour here is to throw an exception as opposed 
        /// to deleting the database and allowing the next step to 
        /// recreate it (see <see cref="CreateTables"/> method)
        /// If you would like the upgrade to fail silently, you can override
        /// this method to do whatever behaviour is neccessary for your 
        /// database - such as wiping it or forcibly recreating it
        /// </summary>
        protected virtual void HandleFailedUpgrade()
        {
            throw new DatabaseFailedUpgradeException("Failed to upgrade the database.");
        }

        /// <summary>
        /// This method should be used to create any tables or establish the 
        /// database schema - this method is run after any prior database has 
        /// been potentially deleted, or its data migrated, if need be
        /// </summary>
        /// <param name="sqliteConnectionWithLock"></param>
        protected virtual void CreateTables(SQLiteConnectionWithLock sqliteConnectionWithLock)
        {
        }

        /// <inheritdoc />
        public virtual void OpenConnection(string databasePath, string encryptionKey)
        {
            // We are using the async API because I think we can reasonably expect a UI 
            // app/implementation and defaulting to async is good behaviour
            // The asyncConnection can be used directly for non async queries if needed
            this._asyncConnection = CreateAsyncConnection(databasePath, encryptionKey);
        }

        /// <inheritdoc />
        public virtual void CloseConnection()
        {
            // Waits until the close completes. A second call finds the field null and does
            // nothing.
            this._asyncConnection?.CloseAsync().Wait();
            // Later access through AsyncConnection now throws NotInitializedException.
            this._asyncConnection = null;
        }

        /* ---- CRUD Operations Start ---- */
        /* A. Read/Select Operations */
        /// <inheritdoc />
        public virtual T? GetItem<T>(object key) where T : new()
        {
            try
            {
                // The sync methods use the connection behind the async one; holding Lock keeps
                // each call from running at the same time as queued async calls on that
                // connection.
                var sqliteConnection = this.AsyncConnection.GetConnection();
                using (sqliteConnection.Lock())
                {
                    return sqliteConnection.Find<T>(key);
                }
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            // Reached only after an exception; Find itself returns default when no row has the
            // key.
            return default;
        }

        /// <inheritdoc />
        public virtual async Task<T?> GetItemAsync<T>(object key) where T : new()
        {
            try
            {
                return await this.AsyncConnection.FindAsync<T>(key);
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return default;
        }

        /// <inheritdoc />
        public virtual async Task<IList<T>> GetItemsAsync<T>(Expression<Func<T, bool>>? predExpr = null) where T : new()
        {
            try
            {
                // Table<T> only builds the query; nothing runs until ToListAsync.
                var query = this.AsyncConnection.Table<T>();

                // Apply predicate to query if there is one (i.e search params)
                if (predExpr != null)
                {
                    query = query.Where(predExpr);
                }

                var dataResult = await query.ToListAsync();

                // Send back the data result or an empty list
                return dataResult ?? new List<T>();
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            // Reads return an empty list, never null, on failure, so callers cannot tell an error
            // from a table with no matching rows.
            return new List<T>();
        }

        /// <inheritdoc />
        public virtual IList<T> GetItems<T>(Expression<Func<T, bool>>? predExpr = null) where T : new()
        {
            try
            {
                var sqliteConnection = this.AsyncConnection.GetConnection();
                using (sqliteConnection.Lock())
                {
                    var query = sqliteConnection.Table<T>();

                    // Apply predicate to query if there is one (i.e search params)
                    if (predExpr != null)
                    {
                        query = query.Where(predExpr);
                    }

                    var dataResult = query.ToList();

                    // Send back the data result or an empty list
                    return dataResult ?? new List<T>();
                }
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return new List<T>();
        }

        /* B. Write Operations */
        /// <inheritdoc />
        public virtual async Task<bool> InsertAsync(object item)
        {
            try
            {
                // True when a row was written; a constraint violation throws and ends as false.
                return await this.AsyncConnection.InsertAsync(item) > 0;
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return false;
        }

        /// <inheritdoc />
        public virtual bool Insert(object item)
        {
            try
            {
                var sqliteConnection = this.AsyncConnection.GetConnection();
                using (sqliteConnection.Lock())
                {
                    return sqliteConnection.Insert(item) > 0;
                }
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return false;
        }

        /// <inheritdoc />
        public virtual async Task<bool> InsertAllAsync<T>(IList<T> items) where T : new()
        {
            try
            {
                // Compared with items.Count, so an empty list counts as success (0 == 0), while a
                // null list throws inside the try and returns false.
                return await this.AsyncConnection.InsertAllAsync(items) == items.Count;
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return false;
        }

        /// <inheritdoc />
        public virtual bool InsertAll<T>(IList<T> items) where T : new()
        {
            try
            {
                var sqliteConnection = this.AsyncConnection.GetConnection();
                using (sqliteConnection.Lock())
                {
                    return sqliteConnection.InsertAll(items) == items.Count;
                }
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return false;
        }

        /// <inheritdoc />
        public virtual async Task<bool> InsertOrReplaceAsync(object item)
        {
            try
            {
                return await this.AsyncConnection.InsertOrReplaceAsync(item) > 0;
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return false;
        }

        /// <inheritdoc />
        public virtual bool InsertOrReplace(object item)
        {
            try
            {
                var sqliteConnection = this.AsyncConnection.GetConnection();
                using (sqliteConnection.Lock())
                {
                    return sqliteConnection.InsertOrReplace(item) > 0;
                }
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return false;
        }

        /// <inheritdoc />
        public virtual async Task<bool> InsertOrReplaceAllAsync<T>(IList<T> items) where T : new()
        {
            var success = true;
            try
            {
                foreach (var item in items)
                {
                    // && short-circuits: after the first item that writes no row, the remaining
                    // items are not written, and rows already written stay. An empty list returns
                    // true.
                    success = success && await this.AsyncConnection.InsertOrReplaceAsync(item) > 0;
                }
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
                success = false;
            }

            return success;
        }

        /// <inheritdoc />
        public virtual bool InsertOrReplaceAll<T>(IList<T> items) where T : new()
        {
            var success = true;
            try
            {
                var sqliteConnection = this.AsyncConnection.GetConnection();
                using (sqliteConnection.Lock())
                {
                    foreach (var item in items)
                    {
                        // Same short-circuit rule as InsertOrReplaceAllAsync, with the whole loop
                        // under one lock.
                        success = success && sqliteConnection.InsertOrReplace(item) > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
                success = false;
            }

            return success;
        }

        /// <inheritdoc />
        public virtual async Task<bool> UpdateAsync(object item)
        {
            try
            {
                // False when no row has the item's primary key; Update never inserts.
                return await this.AsyncConnection.UpdateAsync(item) > 0;
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return false;
        }

        /// <inheritdoc />
        public virtual bool Update(object item)
        {
            try
            {
                var sqliteConnection = this.AsyncConnection.GetConnection();
                using (sqliteConnection.Lock())
                {
                    return sqliteConnection.Update(item) > 0;
                }
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return false;
        }

        /// <inheritdoc />
        public virtual async Task<bool> UpdateAllAync<T>(IList<T> items) where T : new()
        {
            try
            {
                // Compared with items.Count, so one item without a matching row makes the whole
                // call false even when the others were updated.
                return await this.AsyncConnection.UpdateAllAsync(items) == items.Count;
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return false;
        }

        /// <inheritdoc />
        public virtual bool UpdateAll<T>(IList<T> items) where T : new()
        {
            try
            {
                var sqliteConnection = this.AsyncConnection.GetConnection();
                using (sqliteConnection.Lock())
                {
                    return sqliteConnection.UpdateAll(items) == items.Count;
                }
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return false;
        }

        /* C. Delete Operations */
        /// <inheritdoc />
        public virtual async Task<bool> DeleteAsync(object item)
        {
            try
            {
                return await this.AsyncConnection.DeleteAsync(item) > 0;
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return false;
        }

        /// <inheritdoc />
        public virtual bool Delete(object item)
        {
            try
            {
                var sqliteConnection = this.AsyncConnection.GetConnection();
                using (sqliteConnection.Lock())
                {
                    return sqliteConnection.Delete(item) > 0;
                }
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return false;
        }

        /// <inheritdoc />
        public virtual async Task<bool> DeleteAsync<T>(object key) where T : new()
        {
            try
            {
                return await this.AsyncConnection.DeleteAsync<T>(key) > 0;
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return false;
        }

        /// <inheritdoc />
        public virtual bool Delete<T>(object key) where T : new()
        {
            try
            {
                var sqliteConnection = this.AsyncConnection.GetConnection();
                using (sqliteConnection.Lock())
                {
                    return sqliteConnection.Delete<T>(key) > 0;
                }
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return false;
        }

        /// <inheritdoc />
        public virtual async Task<bool> DeleteAllAsync<T>(IList<T> items) where T : new()
        {
            var success = true;
            try
            {
                foreach (var item in items)
                {
                    // Same short-circuit as InsertOrReplaceAllAsync: deletion stops after the
                    // first item that removes no row.
                    success = success && await this.AsyncConnection.DeleteAsync(item) > 0;
                }
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
                success = false;
            }

            return success;
        }

        /// <inheritdoc />
        public virtual bool DeleteAll<T>(IList<T> items) where T : new()
        {
            var success = true;
            try
            {
                var sqliteConnection = this.AsyncConnection.GetConnection();
                using (sqliteConnection.Lock())
                {
                    foreach (var item in items)
                    {
                        success = success && sqliteConnection.Delete(item) > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
                success = false;
            }

            return success;
        }

        /// <inheritdoc />
        public virtual async Task<bool> ClearTableAsync<T>() where T : new()
        {
            try
            {
                // False for a table that was already empty, since no rows were deleted.
                return await this.AsyncConnection.DeleteAllAsync<T>() > 0;
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return false;
        }

        /// <inheritdoc />
        public bool ClearTable<T>() where T : new()
        {
            try
            {
                var sqliteConnection = this.AsyncConnection.GetConnection();
                using (sqliteConnection.Lock())
                {
                    return sqliteConnection.DeleteAll<T>() > 0;
                }
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return false;
        }

        /* D. Custom or Flexible Operations */
        /// <inheritdoc />
        public virtual async Task<IList<T>> QueryAsync<T>(string query, object[] parameters) where T : new()
        {
            try
            {
                // Parameters bind in order to ? placeholders in query instead of being spliced
                // into the SQL text.
                var dataResult = await this.AsyncConnection.QueryAsync<T>(query, parameters);

                return dataResult ?? new List<T>();
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return new List<T>();
        }

        /// <inheritdoc />
        public virtual IList<T> Query<T>(string query, object[] parameters) where T : new()
        {
            try
            {
                var sqliteConnection = this.AsyncConnection.GetConnection();
                using (sqliteConnection.Lock())
                {
                    var dataResult = sqliteConnection.Query<T>(query, parameters);

                    return dataResult ?? new List<T>();
                }
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return new List<T>();
        }

        /// <inheritdoc />
        public virtual async Task<bool> ExecuteAsync(string query, object[] parameters)
        {
            try
            {
                // True only when rows changed, so an UPDATE or DELETE that matches nothing reports
                // false.
                return await this.AsyncConnection.ExecuteAsync(query, parameters) > 0;
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return false;
        }

        /// <inheritdoc />
        public virtual bool Execute(string query, object[] parameters)
        {
            try
            {
                var sqliteConnection = this.AsyncConnection.GetConnection();
                using (sqliteConnection.Lock())
                {
                    return sqliteConnection.Execute(query, parameters) > 0;
                }
            }
            catch (Exception ex)
            {
                this.HandleSQLException(ex);
            }

            return false;
        }
        /* ---- CRUD Operations End ---- */

        /// <summary>
        /// Handle SQLException: to use this, override the method in subclass
        /// </summary>
        /// <param name="exception"></param>
        protected virtual void HandleSQLException(Exception? exception)
        {
            // Ignore is this database if closed in another execution before reaching this
            if (exception?.GetType() == typeof(InvalidOperationException))
            {
                // Exact type match: subclasses of InvalidOperationException are logged, not
                // ignored.
                return;
            }

            // Only the message is logged; the stack trace and any inner exception are dropped.
            Logging.Logging.Log(LogLevel.Error, $"SQL Exception occurred: {exception?.Message}");
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Once disposed, the finalizer would only repeat the work, so it is suppressed.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose pattern
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // If already disposed, return
            if (this.disposed)
            {
                return;
            }

            // Close connection
            this.CloseConnection();

            // Set disposed flag
            this.disposed = true;
        }

        /// <summary>
        /// Destructor 
        /// </summary>
        ~BaseDatabase()
        {
            this.Dispose(false);
        }
    }
}
