/*
 * Opens the app's SQLite database file in the device storage folder, passing a key from the
 * constants, and creates the cached item, favorite country, notification country and setting
 * tables after the base class creates its own. SQL exceptions go to the base handler first, and
 * most are then logged as errors.
 */
using System;
using System.IO;
using BraroNix.Database;
using BraroNix.Logging;
using BraroNix.SystemInfo;
using FENVOVEL.Constants;
using FENVOVEL.Models.Database;
using SQLite;

namespace FENVOVEL.Services
{
    public class DatabaseService : BaseDatabase, IDatabaseService
    {
        public DatabaseService()
        {
            var databasePath = Path.Combine(SystemInfo.StorageFolderPath, AppSettingsConstants.DatabaseFileName);
            Initialize(databasePath, AppSettingsConstants.DatabaseEncryptionKey);
        }

        protected override void CreateTables(SQLiteConnectionWithLock sqliteConnectionWithLock)
        {
            base.CreateTables(sqliteConnectionWithLock);

            // The table creations run while holding the connection lock.
            using (sqliteConnectionWithLock.Lock())
            {
                sqliteConnectionWithLock.CreateTable<CachedItem>();
                sqliteConnectionWithLock.CreateTable<FavoriteCountry>();
                sqliteConnectionWithLock.CreateTable<NotificationEnabledCountry>();
                sqliteConnectionWithLock.CreateTable<Setting>();
            }
        }

        protected override void HandleSQLException(Exception exception)
        {
            base.HandleSQLException(exception);

            // Exceptions with this message, which LINQ First or Single throw when a query returns
            // no rows, are not logged; every other message is.
            if (exception.Message != "Sequence contains no elements")
            {
                Logging.Log(LogLevel.Error, "SQL exception occured: " + exception.Message);
            }
        }
    }
}
