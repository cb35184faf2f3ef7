/*
 * Opens the app's SQLite database at a fixed file name in the device storage folder, using the
 * configured key, and creates its tables. It also logs SQL exceptions, apart from one known
 * message.
 */
using BraroNix.Database;
using BraroNix.Logging;
using BraroNix.SystemInfo;
using FENVOVEL.Constants;
using FENVOVEL.Models.Database;
using FENVOVEL.Services.Interfaces;
using SQLite;
using System;
using System.IO;

namespace FENVOVEL.Services;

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

        // The tables are created while holding the connection lock, after the base class has
        // created its own tables.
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

        // This is the message LINQ gives when an empty sequence has no first element, so an empty
        // query result does not get logged as an error.
        if (exception.Message != "Sequence contains no elements")
        {
            Logging.Log(LogLevel.Error, $"SQL exception occured: {exception.Message}");
        }
    }
}
